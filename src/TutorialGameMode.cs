/*
 * Sets up the tutorial level with one player character on the left and an AI character on the
 * right that is spawned but left inactive. spawnCharacters builds both from Resources prefabs,
 * removes other game modes' scripts and registers them. The other overrides defer to GameMode,
 * apart from the configuration in initializeGameMode and hiding the pause UI on quit.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialGameMode : GameMode
{
	public GameObject breakable_prefab;
	public GameObject tutorial_ui_prefab;
	public ObscuredString[] tutorial_messages;

	public TutorialGameMode()
		:base()
	{
	}

	protected override void setUpLevel()
	{
		base.setUpLevel();
	}

	protected override void cleanUpLevel(ObscuredBool should_quit_game_mode_after_cleanup)
	{
		base.cleanUpLevel(should_quit_game_mode_after_cleanup);
	}

	protected override void loadUI()
	{
		base.loadUI();
	}

	protected override void destroyUI()
	{
		base.destroyUI();
	}

	protected override void spawnCharacters()
	{
		player_scripts = new List<BaseCharacter>();
		ai_scripts = new List<BaseCharacter>();

		// Left Player
		GameObject left_player = Instantiate(Resources.Load("Pooli") as GameObject, GameObject.Find("LeftCharacterSpawnPoint").transform.position, Quaternion.identity);
		left_player.GetComponent<Player_TutorialGameMode>().enabled = true;
		DestroyImmediate(left_player.GetComponent<Player_SurvivalGameMode>());
		DestroyImmediate(left_player.GetComponent<AI_SurvivalGameMode>());
		DestroyImmediate(left_player.GetComponent<Player_PuppetMastersGameMode>());
		DestroyImmediate(left_player.GetComponent<AI_PuppetMastersGameMode>());
		DestroyImmediate(left_player.GetComponent<Player_LocalVersusGameMode>());
		DestroyImmediate(left_player.GetComponent<Player_JunkShootingGameMode>());

		// Right Player
		GameObject right_player = Instantiate(Resources.Load("Jessica") as GameObject, GameObject.Find("RightCharacterSpawnPoint").transform.position, Quaternion.identity);
		// Deactivated right away through the legacy active property; its AI_TutorialGameMode
		// component is the one registered below.
		right_player.active = false;
		DestroyImmediate(right_player.GetComponent<Player_SurvivalGameMode>());
		DestroyImmediate(right_player.GetComponent<AI_SurvivalGameMode>());
		DestroyImmediate(right_player.GetComponent<Player_PuppetMastersGameMode>());
		DestroyImmediate(right_player.GetComponent<AI_PuppetMastersGameMode>());
		DestroyImmediate(right_player.GetComponent<Player_LocalVersusGameMode>());
		DestroyImmediate(right_player.GetComponent<Player_JunkShootingGameMode>());

		player_scripts.Add(left_player.GetComponent<Player_TutorialGameMode>());
		player_scripts[0].is_player = true;
		ai_scripts.Add(right_player.GetComponent<AI_TutorialGameMode>());
		ai_scripts[0].is_player = false;

		// Players come before AI, so character index 0 is the player and 1 the AI.
		character_scripts = new List<BaseCharacter>();
		character_scripts.AddRange(player_scripts);
		character_scripts.AddRange(ai_scripts);

		left_player.SetActive(false);
		left_player.SetActive(true);

		// The right character is cycled on and off like the left but ends inactive.
		right_player.SetActive(false);
		right_player.SetActive(true);
		right_player.SetActive(false);
	}

	protected override void enableGameOverUI()
	{
		base.enableGameOverUI();
	}

	/// <summary>
	/// Public wrapper for the protected enableGameOverUI.
	/// </summary>
	public void enableGameOverUI_HACK()
	{
		enableGameOverUI();
	}

	protected override void disableGameOverUI()
	{
		base.disableGameOverUI();
	}

	public override void gameModeUpdate(ObscuredFloat time_since_last_frame)
	{
		base.gameModeUpdate(time_since_last_frame);
	}

	public override void initializeGameMode()
	{
		GAME_MODE_TYPE = GameModeType.Tutorial;
		OVERLAY_UI_PREFAB_NAME = "TutorialGameModeOverlayUI";
		SHOULD_SAVE_AFTER_LEVEL = false;
		// One character is required here; startGameMode runs before base.initializeGameMode, so
		// its work happens ahead of the base setup.
		number_of_required_characters = 1;
		startGameMode();

		base.initializeGameMode();
	}

	public override void cleanUpGameMode()
	{
		base.cleanUpGameMode();
	}

	public override void restartGameMode()
	{
		base.restartGameMode();
	}

	public override void quitGameMode()
	{
		base.quitGameMode();
		// The pause UI is hidden after the base quit.
		UIManager.disablePauseUI();
	}

	public override void retryGameMode(float delay = 0.0f)
	{
		base.retryGameMode(delay);
	}

	public override void startGameMode()
	{
		base.startGameMode();
	}
}
