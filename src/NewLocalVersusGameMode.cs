/*
 * Runs a two-player local versus match in the Basement scene, one level per round. loadUI builds
 * hidden overlay, game-over and setup screens and wires their buttons to this mode; the setup
 * screen's confirm sets score_limit. Each scene load calls enableOverlayUI, which picks setup,
 * game over or the score overlay from score_limit and current_round. During a round, a death
 * scores a point for the other player and a second disarm ends the round with no point; both go
 * through prepareLevelLoad, and roundEnd counts the round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewLocalVersusGameMode : NewGameMode
{
	protected New_Player_ShootingType left_player;
	protected New_Player_ShootingType right_player;
	protected NewLocalVersusGameModeSetupUI setup_ui;
	protected NewLocalVersusGameModeOverlayUI overlay_ui;
	protected NewLocalVersusGameModeGameOverUI game_over_ui;
	/// <summary>
	/// Compared with current_round, not with a score: once that many rounds have ended, the next
	/// scene load shows the game-over screen.
	/// </summary>
	protected ObscuredInt score_limit;
	protected ObscuredInt current_round;
	protected ObscuredInt left_player_score;
	protected ObscuredInt right_player_score;
	/// <summary>
	/// Set by the first disarm in a round; a second disarm while it is set ends the round with no
	/// point.
	/// </summary>
	protected ObscuredBool should_draw;

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Update()
	{
		base.Update();
		if(!run_has_started) return;
		if(!round_has_started) return;
	}

	protected override void initializeGameMode()
	{
		base.initializeGameMode();
		game_mode_type = NewGameMode.GameModeType.LocalVersus;
	}

	protected override void loadUI()
	{
		base.loadUI();

		// All three screens start inactive; the handlers wired here let their buttons quit,
		// restart or confirm the score limit.
		overlay_ui_object = Instantiate(Resources.Load("NewLocalVersusGameModeOverlayUI") as GameObject);
		overlay_ui_object.SetActive(false);
		overlay_ui = overlay_ui_object.GetComponent<NewLocalVersusGameModeOverlayUI>();
		overlay_ui.onQuit += endGameMode;

		run_over_ui_object = Instantiate(Resources.Load("NewLocalVersusGameModeGameOverUI") as GameObject);
		run_over_ui_object.SetActive(false);
		game_over_ui = run_over_ui_object.GetComponent<NewLocalVersusGameModeGameOverUI>();
		game_over_ui.onQuit += endGameMode;
		game_over_ui.onRestart += restartGameMode;

		// The setup object is kept only through setup_ui, whose gameObject enableOverlayUI later
		// activates.
		GameObject setup_ui_object = Instantiate(Resources.Load("NewLocalVersusGameModeSetupUI") as GameObject);
		setup_ui_object.SetActive(false);
		setup_ui = setup_ui_object.GetComponent<NewLocalVersusGameModeSetupUI>();
		setup_ui.onConfirm += setScoreLimit;
	}

	protected void setScoreLimit(ObscuredInt limit)
	{
		score_limit = limit;
		overlay_ui_object.SetActive(true);
	}
	
	protected override void loadNextLevel()
	{
		base.loadNextLevel();

		HQHQSceneManager.LoadScene("Basement");
	}
	
	protected override void onSceneLoad(Scene scene, LoadSceneMode load_scene_mode)
	{
		base.onSceneLoad(scene, load_scene_mode);
		
		// Runs after each scene load so the matching screen appears for the new round.
		enableOverlayUI();
	}

	protected override void onSceneFinishedLoading(HQHQSceneManager.SceneLoad scene_load)
	{
		base.onSceneFinishedLoading(scene_load);
	}

	protected override void runStart()
	{
		base.runStart();
	}

	protected override void roundStart()
	{
		base.roundStart();
		// Each round needs two disarms of its own for a draw.
		should_draw = false;
	}

	protected override void prepareLevel()
	{
		base.prepareLevel();
	}

	protected override void grabSceneObjects()
	{
		base.grabSceneObjects();
	}

	protected override void spawnGameModeObjects()
	{
		base.spawnGameModeObjects();
	}
	
	protected override void spawnCharacters()
	{
		base.spawnCharacters();
		CharacterManager.clearCharacterScripts();
		
		// Both characters are copies of the owned character prefab, set up alike apart from their
		// death handler and spawn point; left is added to new_player_characters first, so it is
		// index 0 below.
		GameObject left_character_object = Instantiate(CharacterInventory.current_owned_character_prefab);
		GameObject right_character_object = Instantiate(CharacterInventory.current_owned_character_prefab);

		CharacterManager.clearAllScriptsFromCharacter(left_character_object);
		left_player = left_character_object.AddComponent<New_Player_ShootingType>();
		CharacterManager.new_player_characters.Add(left_player);
		// Each side's death scores for the other, while both share one disarm handler, so two
		// disarms from either player or one from each end the round.
		left_player.onDeath += onLeftPlayerDeath;
		left_player.onDisarmed += onPlayerDisarmed;
		left_player.IS_FOR_LOCAL_PLAY = true;
		left_player.instantiateHandheldItem(WeaponInventory.current_owned_weapon_prefab);
		left_player.setInfiniteAmmo();
		left_player.maxOutStats();
		left_character_object.AddComponent<VelocityTracker>();
		left_character_object.transform.position = GameObject.Find("LeftCharacterSpawnPoint").transform.position;
		
		CharacterManager.clearAllScriptsFromCharacter(right_character_object);
		right_player = right_character_object.AddComponent<New_Player_ShootingType>();
		CharacterManager.new_player_characters.Add(right_player);
		right_player.onDeath += onRightPlayerDeath;
		right_player.onDisarmed += onPlayerDisarmed;
		right_player.IS_FOR_LOCAL_PLAY = true;
		right_player.instantiateHandheldItem(WeaponInventory.current_owned_weapon_prefab);
		right_player.setInfiniteAmmo();
		right_player.maxOutStats();
		right_character_object.AddComponent<VelocityTracker>();
		right_character_object.transform.position = GameObject.Find("RightCharacterSpawnPoint").transform.position;
		
		left_player.enabled = true;
		right_player.enabled = true;
		
		// Toggling each character off and on reruns OnDisable and OnEnable on the scripts added
		// above.
		CharacterManager.new_player_characters[0].gameObject.SetActive(false);
		CharacterManager.new_player_characters[0].gameObject.SetActive(true);
		
		CharacterManager.new_player_characters[1].gameObject.SetActive(false);
		CharacterManager.new_player_characters[1].gameObject.SetActive(true);
	}

	protected void onLeftPlayerDeath(New_BaseCharacter.HealthModifyingInfo cause_of_modification)
	{
		// Pre-increment shows the new score: a right score of 1 becomes 2 and 2 is displayed.
		overlay_ui.setRightPlayerScoreText(++right_player_score);
		prepareLevelLoad();
	}

	protected void onRightPlayerDeath(New_BaseCharacter.HealthModifyingInfo cause_of_modification)
	{
		overlay_ui.setLeftPlayerScoreText(++left_player_score);
		prepareLevelLoad();
	}
	
	protected void onPlayerDisarmed(GameObject weapon)
	{
		// The first disarm of the round only sets the flag; the second ends the round without
		// changing either score.
		if(should_draw) prepareLevelLoad();
		else			should_draw = true;
	}

	protected override void enableOverlayUI()
	{
		// A limit of 0 means setup has not been confirmed yet, so the setup screen is shown.
		if(score_limit == 0)
		{
			setup_ui.gameObject.SetActive(true);
		}
		else if(current_round >= score_limit)
		{
			enableGameOverUI();
		}
		else
		{
			overlay_ui_object.SetActive(true);
		}
	}
	
	protected void enableGameOverUI()
	{
		run_over_ui_object.SetActive(true);
		// Equal scores name the right player; other languages leave the winner text unset.
		if(Localizer.current_language_name == "US English")
		{
			if(left_player_score > right_player_score) game_over_ui.GetComponent<NewLocalVersusGameModeGameOverUI>().setWinnerText("Left Player");
			else							           game_over_ui.GetComponent<NewLocalVersusGameModeGameOverUI>().setWinnerText("Right Player");
		}
		else if(Localizer.current_language_name == "Russian")
		{
			if(left_player_score > right_player_score) game_over_ui.GetComponent<NewLocalVersusGameModeGameOverUI>().setWinnerText("Игрок слева" );
			else						               game_over_ui.GetComponent<NewLocalVersusGameModeGameOverUI>().setWinnerText("Игрок справа");
		}
	}

	protected override void onFinishedFadingInUI()
	{
		base.onFinishedFadingInUI();
	}

	protected override void triggerContinue()
	{
		base.triggerContinue();
	}

	protected override void checkIfShouldShowInterstitial()
	{
		base.checkIfShouldShowInterstitial();
	}

	protected override void cleanUpLevel()
	{
		base.cleanUpLevel();
	}

	protected override void prepareLevelLoad()
	{
		// A knock-out ends one round: a second death or a disarm before the next round starts ends none.
		if(round_is_over) return;
		base.prepareLevelLoad();
	}
	
	protected override void roundEnd()
	{
		base.roundEnd();
		// Each ended round counts toward the limit.
		current_round++;
	}

	protected override void saveAllAccountData(ObscuredBool should_save_locally)
	{
		base.saveAllAccountData(should_save_locally);
	}

	protected override void letGoOfSceneObjects()
	{
		base.letGoOfSceneObjects();
	}

	protected override void runEnd()
	{
		base.runEnd();
	}

	protected override void restartGameMode()
	{
		base.restartGameMode();
		// A restart plays a new match: rounds and scores count from zero and setup asks for a limit again.
		current_round = 0;
		score_limit = 0;
		left_player_score = 0;
		right_player_score = 0;
		// The score texts are rewritten here, since otherwise they change only when a player dies.
		overlay_ui.setLeftPlayerScoreText(left_player_score);
		overlay_ui.setRightPlayerScoreText(right_player_score);
	}

	protected override void continueGameMode()
	{
		// These remaining overrides each just call the base method.
		base.continueGameMode();
	}

	public override void endGameMode()
	{
		base.endGameMode();
	}

	public override void quitGameMode()
	{
		base.quitGameMode();
	}

	protected override void cleanUpGameMode()
	{
		base.cleanUpGameMode();
	}
	
	protected override void onDeulTokenCollected(DeulToken.Earning the_earning)
	{
		base.onDeulTokenCollected(the_earning);
	}
}
