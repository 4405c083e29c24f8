using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base of the old game modes. The mode is an object of its level scene: it registers itself as the
/// GameManager's mode, lives across loads and starts. Every load of its level sets the level up: characters
/// spawned, overlay shown. Subclasses fill in the hooks and call base.
/// </summary>
public class GameMode : MonoBehaviour
{
	public enum GameModeType
	{
		PuppetMasters,
		Tutorial,
		LocalVersus
	}

	//================================== Instance Variables ==================================//
	protected GameModeType GAME_MODE_TYPE;
	protected ObscuredString OVERLAY_UI_PREFAB_NAME;
	protected ObscuredString GAME_OVER_UI_PREFAB_NAME = "GameOverUI";
	protected ObscuredBool SHOULD_SAVE_AFTER_LEVEL;
	protected ObscuredInt number_of_required_characters;
	protected ObscuredBool game_is_over;
	protected ObscuredBool game_is_started;
	protected ObscuredString level_scene_name;
	protected GameObject overlay_canvas;
	protected GameObject game_over_canvas;
	protected List<BaseCharacter> player_scripts = new List<BaseCharacter>();
	protected List<BaseCharacter> ai_scripts = new List<BaseCharacter>();
	protected List<BaseCharacter> character_scripts = new List<BaseCharacter>();


	//================================== Engine Functions ==================================//
	protected virtual void Awake()
	{
		// Each round reloads the level, and with it the level's mode object: the mode already running stays.
		if( GameManager.game_mode != null )
		{
			Destroy( this.gameObject );
			return;
		}
		GameManager.game_mode = this;
		DontDestroyOnLoad( this.gameObject );
		initializeGameMode();
	}


	void Update()
	{
		if( !game_is_over )
		{
			gameModeUpdate( Time.deltaTime );
		}
	}


	//================================== Level ==================================//
	/// <summary> Spawns the characters and shows the overlay. </summary>
	protected virtual void setUpLevel()
	{
		spawnCharacters();
		enableOverlayUI();
	}


	/// <summary> Removes the level's characters, then quits the mode if asked to. </summary>
	protected virtual void cleanUpLevel( ObscuredBool should_quit_game_mode_after_cleanup )
	{
		foreach( BaseCharacter character in character_scripts )
		{
			if( character != null )
			{
				Destroy( character.gameObject );
			}
		}
		player_scripts.Clear();
		ai_scripts.Clear();
		character_scripts.Clear();
		if( should_quit_game_mode_after_cleanup )
		{
			quitGameMode();
		}
	}


	protected virtual void spawnCharacters()
	{
	}


	/// <summary> Reloads the level scene once the delay has passed. </summary>
	protected void loadNextLevel( float delay )
	{
		if( SHOULD_SAVE_AFTER_LEVEL )
		{
			PlayerDatabase.saveAllAccountData( ( errors, actions ) => { }, true );
		}
		GameManager.addAction( delay, () => HQHQSceneManager.LoadScene( level_scene_name ) );
	}


	protected void onLevelLoaded( Scene scene, LoadSceneMode mode )
	{
		if( scene.name == level_scene_name )
		{
			setUpLevel();
		}
	}


	//================================== UI ==================================//
	/// <summary> Makes the overlay and game-over canvases, hidden and kept across loads. </summary>
	protected virtual void loadUI()
	{
		overlay_canvas = Instantiate( Resources.Load( OVERLAY_UI_PREFAB_NAME ) as GameObject );
		overlay_canvas.SetActive( false );
		DontDestroyOnLoad( overlay_canvas );
		game_over_canvas = Instantiate( Resources.Load( GAME_OVER_UI_PREFAB_NAME ) as GameObject );
		game_over_canvas.SetActive( false );
		DontDestroyOnLoad( game_over_canvas );
	}


	protected virtual void destroyUI()
	{
		Destroy( overlay_canvas );
		Destroy( game_over_canvas );
	}


	protected virtual void enableGameOverUI()
	{
		game_over_canvas.SetActive( true );
	}


	protected virtual void disableGameOverUI()
	{
		game_over_canvas.SetActive( false );
	}


	protected virtual void enableOverlayUI()
	{
		overlay_canvas.SetActive( true );
	}


	protected virtual void disableOverlayUI()
	{
		overlay_canvas.SetActive( false );
	}


	//================================== Game Methods ==================================//
	/// <summary> Runs every frame while the game is not over. </summary>
	public virtual void gameModeUpdate( ObscuredFloat time_since_last_frame )
	{
	}


	public virtual void playerLose()
	{
		game_is_over = true;
		enableGameOverUI();
	}


	public virtual void playerWin()
	{
		game_is_over = true;
		enableGameOverUI();
	}


	/// <summary> Loads the UI; the level loading now, and every reload of it, is set up once its load ends. </summary>
	public virtual void initializeGameMode()
	{
		loadUI();
		level_scene_name = SceneManager.GetActiveScene().name;
		SceneManager.sceneLoaded += onLevelLoaded;
	}


	public virtual void cleanUpGameMode()
	{
		SceneManager.sceneLoaded -= onLevelLoaded;
		destroyUI();
		cleanUpLevel( false );
		if( GameManager.game_mode == this )
		{
			GameManager.game_mode = null;
		}
		Destroy( this.gameObject );
	}


	/// <summary> Clears the game's result and hides the game-over UI. </summary>
	public virtual void restartGameMode()
	{
		game_is_over = false;
		game_is_started = false;
		disableGameOverUI();
	}


	public virtual void quitGameMode()
	{
		cleanUpGameMode();
		HQHQSceneManager.goToMainMenu();
	}


	/// <summary> Restarts and reloads the level after the delay. </summary>
	public virtual void retryGameMode( float delay = 0f )
	{
		restartGameMode();
		loadNextLevel( delay );
	}


	public virtual void startGameMode()
	{
		game_is_started = true;
	}


	public bool isGameStarted()
	{
		return game_is_started;
	}
}
