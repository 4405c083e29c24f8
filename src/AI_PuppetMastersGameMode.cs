/// <summary> The old puppet masters mode's computer puppet: its death wins the game. </summary>
public class AI_PuppetMastersGameMode : BaseCharacter
{
	protected override void onDeath()
	{
		GameManager.game_mode.playerWin();
	}
}
