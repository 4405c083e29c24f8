/*
 * Two-player game mode built on GameMode that adds a score and a reaction timer for each side.
 * Most overrides only forward to the base. The changes are: initializeGameMode asks for two
 * characters before base initialization, setUpLevel zeroes both timers, restartGameMode zeroes
 * both scores after the base restart, and playerLose and playerWin do nothing once the game is
 * over. spawnCharacters only logs an error, so each subclass must spawn its own characters.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class VersusGameMode : GameMode
{
	public ObscuredInt left_player_score;
	public ObscuredInt right_player_score;

	public ObscuredFloat left_player_reaction_timer;
	public ObscuredFloat right_player_reaction_timer;

	protected override void setUpLevel ()
	{
		base.setUpLevel ();

		// Timers are reset for every level, while the scores are reset only by restartGameMode.
		left_player_reaction_timer = 0f;
		right_player_reaction_timer = 0f;
	}

	protected override void cleanUpLevel (ObscuredBool should_quit_game_mode_after_cleanup)
	{
		base.cleanUpLevel (should_quit_game_mode_after_cleanup);
	}

	protected override void loadUI ()
	{
		base.loadUI ();
	}

	protected override void destroyUI ()
	{
		base.destroyUI ();
	}

	protected override void spawnCharacters ()
	{
		Debug.LogError ("Sub classed VersusGameMode is using base spawnCharacters. Please override it and don't use the base. (VersusGameMode:spawnCharacters)");
	}

	protected override void enableGameOverUI ()
	{
		base.enableGameOverUI ();
	}

	protected override void disableGameOverUI ()
	{
		base.disableGameOverUI ();
	}

	public override void playerLose ()
	{
		// A second lose or win report after the game has ended is dropped before it reaches the
		// base.
		if (game_is_over == true) {
			return;
		}

		base.playerLose ();
	}

	public override void playerWin ()
	{
		if (game_is_over == true) {
			return;
		}

		base.playerWin ();
	}

	public override void initializeGameMode ()
	{
		// Assigned before the base call, so the value is already 2 while base initialization runs.
		number_of_required_characters = 2;

		base.initializeGameMode ();
	}

	public override void cleanUpGameMode ()
	{
		base.cleanUpGameMode ();
	}

	public override void restartGameMode ()
	{
		base.restartGameMode ();
		
		left_player_score = 0;

		right_player_score = 0;
	}

	public override void quitGameMode ()
	{
		base.quitGameMode ();
	}

	public override void retryGameMode (float delay = 0f)
	{
		base.retryGameMode (delay);
	}

	public override void startGameMode ()
	{
		base.startGameMode ();
	}
}
