/// <summary> The Survival mode's player character script. </summary>
public class Player_SurvivalGameMode : BaseCharacter
{
}
