/*
 * Runs a two-player local versus match on one device, scoring rounds until a player reaches
 * score_target. Each level, setUpLevel clears the per-round flags and counts a round.
 * gameModeUpdate watches both weapons' ammo and, once a player is out, checks for a dead character
 * or a stalemate. Points and draws go through endRound, which either declares a winner or loads
 * the next level. The shared is_round_over flag lets only the first point or draw of a round
 * count, and game_is_over stops playerWin and playerLose from running twice.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalVersusGameMode : VersusGameMode
{
	protected Player_LocalVersusGameMode left_player_script;
	protected Player_LocalVersusGameMode right_player_script;
	protected VersusModeStartIndicator versus_mode_start_indicator;
	protected GameObject setup_canvas_prefab;
	protected GameObject setup_canvas;
	protected ObscuredString SETUP_UI_PREFAB_NAME = "LocalVersusGameModeSetupUI";
	/// <summary>
	/// Points needed to win; endRound compares both scores against it with &gt;=, so a target of 3
	/// is reached on the third point.
	/// </summary>
	public ObscuredInt score_target;
	/// <summary>
	/// Set to 0 by initializeGameMode and restartGameMode; setUpLevel adds one per level, so the
	/// first round is 1.
	/// </summary>
	public ObscuredInt current_round;
	/// <summary>
	/// Set by endRound and gameIsADraw; while true, further points and draws in the same round are
	/// ignored until setUpLevel clears it.
	/// </summary>
	public ObscuredBool is_round_over;
	public ObscuredBool should_show_setup_canvas;
	public ObscuredBool left_player_is_out_of_ammo;
	public ObscuredBool right_player_is_out_of_ammo;
	
	protected override void setUpLevel()
	{
		base.setUpLevel();

		left_player_is_out_of_ammo = false;
		right_player_is_out_of_ammo = false;
		is_round_over = false;
		game_is_over = false;

		overlay_canvas.GetComponent<LocalVersusGameModeOverlayUI>().setBothScoresText(left_player_score, right_player_score);

		current_round++;
		
		GameManager.clearActions();
	}

	protected override void cleanUpLevel(ObscuredBool should_quit_game_mode_after_cleanup)
	{
		base.cleanUpLevel(should_quit_game_mode_after_cleanup);
	}

	protected override void loadUI()
	{
		// The setup canvas is created hidden before the base UI loads; enableOverlayUI reveals it
		// once per match.
		setup_canvas_prefab = Resources.Load(SETUP_UI_PREFAB_NAME) as GameObject;
		setup_canvas = Instantiate(setup_canvas_prefab);
		setup_canvas.SetActive(false);

		base.loadUI();
	}

	protected override void destroyUI()
	{
		base.destroyUI();
		
		Destroy(setup_canvas);
	}
	
	protected override void spawnCharacters()
	{
		// Spawning Left Player Character
		GameObject left_character_object = Instantiate(CharacterInventory.current_owned_character_prefab);
		
		// Spawning right Player Character
		GameObject right_character_object = Instantiate(CharacterInventory.current_owned_character_prefab);
		
		// Both characters are copies of the owned character prefab; list order makes index 0 the
		// left player and 1 the right, and the AI list stays empty.
		player_scripts = new System.Collections.Generic.List<BaseCharacter>();
		ai_scripts = new System.Collections.Generic.List<BaseCharacter>();

		player_scripts.Add(left_character_object.GetComponent<Player_LocalVersusGameMode>());
		player_scripts[0].is_player = true;

		player_scripts.Add(right_character_object.GetComponent<Player_LocalVersusGameMode>());
		player_scripts[1].is_player = true;

		// DestroyImmediate removes the other game modes' scripts within this call instead of at
		// frame end, so they are gone before the objects are toggled below.
		DestroyImmediate(left_character_object.GetComponent<Player_SurvivalGameMode>());
		DestroyImmediate(left_character_object.GetComponent<AI_SurvivalGameMode>());
		DestroyImmediate(left_character_object.GetComponent<Player_PuppetMastersGameMode>());
		DestroyImmediate(left_character_object.GetComponent<AI_PuppetMastersGameMode>());
		DestroyImmediate(left_character_object.GetComponent<Player_JunkShootingGameMode>());
		DestroyImmediate(left_character_object.GetComponent<Player_TutorialGameMode>());
		DestroyImmediate(left_character_object.GetComponent<AI_TutorialGameMode>());

		left_character_object.transform.position = GameObject.Find("LeftCharacterSpawnPoint").transform.position;

		DestroyImmediate(right_character_object.GetComponent<Player_SurvivalGameMode>());
		DestroyImmediate(right_character_object.GetComponent<AI_SurvivalGameMode>());
		DestroyImmediate(right_character_object.GetComponent<Player_PuppetMastersGameMode>());
		DestroyImmediate(right_character_object.GetComponent<AI_PuppetMastersGameMode>());
		DestroyImmediate(right_character_object.GetComponent<Player_JunkShootingGameMode>());
		DestroyImmediate(right_character_object.GetComponent<Player_TutorialGameMode>());
		DestroyImmediate(right_character_object.GetComponent<AI_TutorialGameMode>());
		
		right_character_object.transform.position = GameObject.Find("RightCharacterSpawnPoint").transform.position;
		
		character_scripts = new System.Collections.Generic.List<BaseCharacter>(player_scripts);
		
		left_character_object.GetComponent<Player_LocalVersusGameMode>().enabled = true;
		right_character_object.GetComponent<Player_LocalVersusGameMode>().enabled = true;

		left_player_script = left_character_object.GetComponent<Player_LocalVersusGameMode>();
		right_player_script = right_character_object.GetComponent<Player_LocalVersusGameMode>();

		left_player_script.player_position = Player_LocalVersusGameMode.PlayerPosition.Left;
		right_player_script.player_position = Player_LocalVersusGameMode.PlayerPosition.Right;

		versus_mode_start_indicator = FindObjectOfType<VersusModeStartIndicator>();
		
		// Deactivating and reactivating each character reruns its components' OnDisable and
		// OnEnable now that the extra scripts are gone and the side is set.
		player_scripts[0].gameObject.SetActive(false);
		player_scripts[0].gameObject.SetActive(true);

		player_scripts[1].gameObject.SetActive(false);
		player_scripts[1].gameObject.SetActive(true);
	}

	protected override void enableGameOverUI()
	{
		base.enableGameOverUI();

		// Equal scores name the right player; for languages other than these two no winner text is
		// set.
		if(Localizer.current_language_name == "US English")
		{
			if(left_player_score > right_player_score) game_over_canvas.GetComponent<LocalVersusGameModeGameOverUI>().setWinnerText("Left Player");
			else							           game_over_canvas.GetComponent<LocalVersusGameModeGameOverUI>().setWinnerText("Right Player");
		}
		else if(Localizer.current_language_name == "Russian")
		{
			if(left_player_score > right_player_score) game_over_canvas.GetComponent<LocalVersusGameModeGameOverUI>().setWinnerText("Игрок слева" );
			else						               game_over_canvas.GetComponent<LocalVersusGameModeGameOverUI>().setWinnerText("Игрок справа");
		}
	}

	protected override void disableGameOverUI()
	{
		base.disableGameOverUI();
	}

	public override void gameModeUpdate(ObscuredFloat time_since_last_frame)
	{
		base.gameModeUpdate(time_since_last_frame);

		// A player's out-of-ammo flag latches once their held weapon has fewer than one round
		// left, and stays set for the rest of the round.
		if(left_player_script &&
		   left_player_script.handheld_item.GetComponent<Weapon>() &&
		   left_player_script.handheld_item.GetComponent<Weapon>().current_ammo_count < 1)
		{
			left_player_is_out_of_ammo = true;
		}

		if(right_player_script &&
		   right_player_script.handheld_item.GetComponent<Weapon>() &&
		   right_player_script.handheld_item.GetComponent<Weapon>().current_ammo_count < 1)
		{
			right_player_is_out_of_ammo = true;
		}
		
		// Once a player is out of ammo, a dead opponent still scores, and if the other player is
		// also out of ammo or has a jammed weapon the round ends as a draw. When both blocks run
		// in one frame, the is_round_over guard makes the second pass do nothing.
		if(left_player_is_out_of_ammo)
		{
			checkForDeadCharacters();
			
			if(right_player_is_out_of_ammo ||
			   right_player_script.handheld_item_script.GetComponent<Weapon>().has_weapon_jammed)
			{
				gameIsADraw();
			}
		}

		if(right_player_is_out_of_ammo)
		{
			checkForDeadCharacters();
			
			if(left_player_is_out_of_ammo ||
			   left_player_script.handheld_item_script.GetComponent<Weapon>().has_weapon_jammed)
			{
				gameIsADraw();
			}
		}
	}

	public override void playerLose()
	{
		if(game_is_over) return;

		base.playerLose();
	}

	public override void playerWin()
	{
		// Same guard as playerLose; after the base win handling, time is slowed through
		// TimeManager and the winner screen is shown.
		if(game_is_over) return;

		base.playerWin();
		TimeManager.instance.ChangeTimeScale(0.1f, 3.0f, 50.0f, 25.0f, ToString() + " character death slow motion event");
		enableGameOverUI();
	}
	
	public void gameIsADraw()
	{
		if(is_round_over) return;

		is_round_over = true;
		endRound();
	}
	
	public override void initializeGameMode()
	{
		// These settings are assigned before base.initializeGameMode runs, so the base call
		// already sees them.
		GAME_MODE_TYPE = GameModeType.LocalVersus;
		OVERLAY_UI_PREFAB_NAME = "LocalVersusGameModeOverlayUI";
		GAME_OVER_UI_PREFAB_NAME = "LocalVersusGameModeGameOverUI";
		SHOULD_SAVE_AFTER_LEVEL = false;
		current_round = 0;
		is_round_over = false;
		should_show_setup_canvas = true;
		
		base.initializeGameMode();
	}

	public override void cleanUpGameMode()
	{
		base.cleanUpGameMode();
	}

	public override void restartGameMode()
	{
		// A restart begins a new match from round 0 with the setup canvas shown again, then loads
		// the first level with a delay of 0.0.
		current_round = 0;
		is_round_over = false;
		should_show_setup_canvas = true;

		base.restartGameMode();
		loadNextLevel(0.0f);
	}

	public override void quitGameMode()
	{
		base.quitGameMode();
		
		UIManager.disablePauseUI();
	}

	public override void retryGameMode(float delay = 0.0f)
	{
		base.retryGameMode(delay);
	}

	public override void startGameMode()
	{
		base.startGameMode();

		enableVersusModeStartIndicator();
		overlay_canvas.GetComponent<LocalVersusGameModeOverlayUI>().setTargetScoreText(score_target);
	}

	protected override void enableOverlayUI()
	{
		base.enableOverlayUI();

		// The flag is cleared before showing, so the setup canvas appears only on the first
		// overlay enable of a match.
		if(should_show_setup_canvas)
		{
			should_show_setup_canvas = false;
			setup_canvas.SetActive(true);
		}
	}

	/// <summary>
	/// Public wrapper that lets other objects call the protected enableOverlayUI, including its
	/// one-time setup canvas.
	/// </summary>
	public void enableOverlayUI_HACK()
	{
		enableOverlayUI();
	}

	protected override void disableOverlayUI()
	{
		base.disableOverlayUI();
	}

	public void disableOverlayUI_HACK()
	{
		disableOverlayUI();
	}

	/// <summary>
	/// A point counts only while the round is open. Example: with score_target 3 and left at 2,
	/// this makes 3 and endRound calls playerWin.
	/// </summary>
	public void pointLeftPlayer()
	{
		if(is_round_over) return;

		left_player_score++;
		endRound();
	}

	public void pointRightPlayer()
	{
		if(is_round_over) return;

		right_player_score++;
		endRound();
	}

	public void checkForDeadCharacters()
	{
		// The left player is checked first, so if both are dead in the same frame only the right
		// player scores.
		if(left_player_script.is_dead)
		{
			pointRightPlayer();
		}
		else if(right_player_script.is_dead)
		{
			pointLeftPlayer();
		}
	}

	private void endRound()
	{
		overlay_canvas.GetComponent<LocalVersusGameModeOverlayUI>().setBothScoresText(left_player_score, right_player_score);

		is_round_over = true;

		if(right_player_score >= score_target || left_player_score >= score_target)
		{
			playerWin();
		}
		else
		{
			nextRound();
		}
	}

	private void nextRound()
	{
		// Passes a delay of 3.0, against 0.0 on restart, and flags the start indicator as started
		// again.
		loadNextLevel(3.0f);
		versus_mode_start_indicator.game_is_started = true;
	}

	private void enableVersusModeStartIndicator()
	{
		versus_mode_start_indicator.game_is_started = true;
	}
}
