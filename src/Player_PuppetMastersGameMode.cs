/// <summary> The old puppet masters mode's player puppet: its death loses the game. </summary>
public class Player_PuppetMastersGameMode : BaseCharacter
{
	protected override void onDeath()
	{
		GameManager.game_mode.playerLose();
	}
}
