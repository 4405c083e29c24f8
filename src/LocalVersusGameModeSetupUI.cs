using UnityEngine;

/// <summary> The old local versus setup canvas: its start button starts the level's mode and closes the canvas. </summary>
public class LocalVersusGameModeSetupUI : MonoBehaviour
{
	void Awake()
	{
		// Kept alive across the level's reloads, until the mode destroys it.
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}

	public void start_Button()
	{
		GameManager.game_mode.startGameMode();
		this.gameObject.SetActive( false );
	}
}
