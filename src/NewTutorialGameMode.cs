/*
 * Sets the mode type to Tutorial after the base Awake; Update adds nothing beyond the base call.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class NewTutorialGameMode : NewGameMode
{
	public NewTutorialGameMode()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		game_mode_type = NewGameMode.GameModeType.Tutorial;
	}

	protected override void Update()
	{
		base.Update();
		if(!run_has_started) return;
		if(!round_has_started) return;
	}
}
