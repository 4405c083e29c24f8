/// <summary> The Tutorial mode's player character script. </summary>
public class Player_TutorialGameMode : BaseCharacter
{
}
