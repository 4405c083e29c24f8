/*
 * Records in Awake whether the current game mode is a LocalVersusGameMode that has already
 * started; any other mode, or none, leaves game_is_started false.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class VersusModeStartIndicator : MonoBehaviour
{
	public ObscuredBool game_is_started = false;

	protected LocalVersusGameMode local_versus_game_mode_script;
	
	void Awake ()
	{
		local_versus_game_mode_script = GameManager.game_mode as LocalVersusGameMode;

		if (local_versus_game_mode_script != null && local_versus_game_mode_script.isGameStarted() == true) {
			game_is_started = true;
		} else {
			game_is_started = false;
		}
	}
}
