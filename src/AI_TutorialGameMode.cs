/// <summary> The Tutorial mode's computer character script. </summary>
public class AI_TutorialGameMode : BaseCharacter
{
}
