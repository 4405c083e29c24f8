using UnityEngine;
using UnityEngine.UI;

/// <summary> The old local versus game-over panel: the winner, and restart and quit for the current mode. </summary>
public class LocalVersusGameModeGameOverUI : MonoBehaviour
{
	public Text winner_text;

	public void setWinnerText( string new_text )
	{
		this.winner_text.text = new_text;
	}

	public void restart_Button()
	{
		GameManager.game_mode.restartGameMode();
	}

	public void quit_Button()
	{
		GameManager.game_mode.quitGameMode();
	}
}
