/// <summary> The JunkShooting mode's player character script. </summary>
public class Player_JunkShootingGameMode : BaseCharacter
{
}
