/// <summary> The Survival mode's computer character script. </summary>
public class AI_SurvivalGameMode : BaseCharacter
{
}
