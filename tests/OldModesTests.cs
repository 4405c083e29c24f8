using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OldModesTests : GameTest
{
	/// <summary> Loads the host's level of an old mode after the start screen, as the game does. </summary>
	static T startLevel<T>(string level) where T : GameMode
	{
		startGame();
		HQHQSceneManager.LoadScene(level);
		return (T)GameManager.game_mode;
	}

	static Player_LocalVersusGameMode[] players()
	{
		List<Player_LocalVersusGameMode> found = new List<Player_LocalVersusGameMode>(Object.FindObjectsOfType<Player_LocalVersusGameMode>());
		// Sorted by x, so index 0 is always the left player.
		found.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		return found.ToArray();
	}

	/// <summary>
	/// In these tests a touch at screen x 100 fires for the left player and one at 1800 fires for
	/// the right.
	/// </summary>
	static void shoot(int finger, float screen_x) { Engine.Touch(finger, new Vector2(screen_x, 500)); Engine.Frame(FRAME); }
	static GameObject bullet() { return GameObject.Find("Bullet(Clone)"); }

	[Fact]
	public void LocalVersusMatchScoresSurvivorsCallsDrawsAndEndsAtTheTarget()
	{
		LocalVersusGameMode mode = startLevel<LocalVersusGameMode>("LocalVersusLevel");
		Assert.False(Object.FindObjectOfType<VersusModeStartIndicator>().game_is_started);
		Player_LocalVersusGameMode[] pair = players();
		Assert.Equal(find("LeftCharacterSpawnPoint").transform.position, pair[0].transform.position);
		Assert.Equal(find("RightCharacterSpawnPoint").transform.position, pair[1].transform.position);
		Assert.Single(pair[0].gameObject.GetComponents<BaseCharacter>());
		Assert.True(pair[0].enabled && pair[0].is_player);
		Assert.Equal(1, (int)mode.current_round);
		Assert.Equal("0", text("LeftScoreText"));
		click("StartButton");
		Assert.Null(find("LocalVersusGameModeSetupUI(Clone)"));
		Assert.True(mode.isGameStarted() && Object.FindObjectOfType<VersusModeStartIndicator>().game_is_started);
		Assert.Equal("2", text("TargetScoreText"));

		shoot(0, 100);
		// The left player starts with a single round.
		Assert.Equal(0, (int)pair[0].handheld_item_script.current_ammo_count);
		Assert.True(bullet().GetComponent<Rigidbody2D>().velocity.x > 0);
		// A miss scores nothing; only the hit gives the left player a point.
		run(0.5f);
		Assert.Equal("0", text("LeftScoreText"));
		hit(pair[1], bullet());
		Engine.Frame(FRAME);
		Assert.Equal("1", text("LeftScoreText"));
		mode.pointLeftPlayer();
		Assert.Equal(1, (int)mode.left_player_score);
		// The next round starts between 2.8 and 3.1 s later, with new player objects, round 2 and
		// the same mode.
		run(2.8f);
		Assert.Same(pair[0], players()[0]);
		run(0.3f);
		pair = players();
		Assert.Equal(2, (int)mode.current_round);
		Assert.False(mode.is_round_over);
		Assert.Single(Object.FindObjectsOfType<LocalVersusGameMode>());
		Assert.Null(find("LocalVersusGameModeSetupUI(Clone)"));

		// Both firing in the same frame ends the round as a draw, with the scores unchanged.
		shoot(0, 100);
		shoot(1, 1800);
		Engine.Frame(FRAME);
		Assert.True(mode.is_round_over);
		Assert.Equal("1", text("LeftScoreText"));
		Assert.Equal("0", text("RightScoreText"));
		run(3.1f);
		pair = players();
		Assert.Equal(3, (int)mode.current_round);
		// With the left weapon jammed, the right bullet travels left and spawns more than half a
		// unit clear of its shooter. The round still ends without adding a point.
		pair[0].handheld_item_script.has_weapon_jammed = true;
		shoot(1, 1800);
		Assert.True(bullet().GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(bullet().transform.position.x < pair[1].transform.position.x - 0.5f);
		Engine.Frame(FRAME);
		Assert.True(mode.is_round_over);
		Assert.Equal(1, (int)mode.left_player_score + (int)mode.right_player_score);
		run(3.1f);
		pair = players();

		shoot(1, 1800);
		shoot(0, 100);
		hit(pair[1], bullet());
		Engine.Frame(FRAME);
		Assert.Equal("2", text("LeftScoreText"));
		Assert.Equal("Left Player", text("WinnerText"));
		Engine.Frame(FRAME);
		// Reaching the target of 2 names the winner, and a frame later time slows to 0.1.
		Assert.Equal(0.1f, Time.timeScale, 3);
		// The winner text follows whichever score is set and the current language.
		mode.right_player_score = 2;
		call(mode, "enableGameOverUI");
		Assert.Equal("Right Player", text("WinnerText"));
		Localizer.current_language_name = "Russian";
		call(mode, "enableGameOverUI");
		Assert.Equal("Игрок справа", text("WinnerText"));

		// Restart clears the scores at once; the round count and the setup panel come back on the
		// next frame.
		click("RestartButton");
		Assert.Equal(0, (int)mode.left_player_score);
		Engine.Frame(FRAME);
		Assert.Equal(1, (int)mode.current_round);
		Assert.NotNull(find("LocalVersusGameModeSetupUI(Clone)"));
		Assert.Null(find("LocalVersusGameModeGameOverUI(Clone)"));

		UIManager.enablePauseUI();
		// Quitting from pause hides the pause UI and loads the menu. The mode object is destroyed
		// a frame later.
		mode.quitGameMode();
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
		Assert.False(UIManager.pause_ui.activeInHierarchy);
		Engine.Frame(FRAME);
		Assert.True(mode == null && GameManager.game_mode == null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StartIndicatorReadsWhetherTheCurrentModeIsAStartedLocalVersusGame()
	{
		LocalVersusGameMode mode = startLevel<LocalVersusGameMode>("LocalVersusLevel");
		// game_is_started is read when the level loads. It is true only while the current mode is
		// a started LocalVersus game; a started tutorial still reads false.
		SceneManager.LoadScene("LocalVersusLevel");
		Assert.False(Object.FindObjectOfType<VersusModeStartIndicator>().game_is_started);
		mode.startGameMode();
		SceneManager.LoadScene("LocalVersusLevel");
		Assert.True(Object.FindObjectOfType<VersusModeStartIndicator>().game_is_started);
		mode.quitGameMode();
		HQHQSceneManager.LoadScene("TutorialLevel");
		Assert.True(GameManager.game_mode.isGameStarted());
		SceneManager.LoadScene("LocalVersusLevel");
		Assert.False(Object.FindObjectOfType<VersusModeStartIndicator>().game_is_started);
	}

	[Fact]
	public void TutorialSpawnsPooliPlayingAndJessicaHiddenThenShowsGameOverAndQuits()
	{
		TutorialGameMode mode = startLevel<TutorialGameMode>("TutorialLevel");
		Assert.True(mode.isGameStarted());
		Player_TutorialGameMode pooli = Object.FindObjectOfType<Player_TutorialGameMode>();
		Assert.Equal("Pooli(Clone)", pooli.name);
		Assert.Equal(find("LeftCharacterSpawnPoint").transform.position, pooli.transform.position);
		Assert.True(pooli.enabled);
		// Pooli is driven by the player; its AI component is present but disabled.
		Assert.False(pooli.GetComponent<AI_TutorialGameMode>().enabled);
		Assert.Null(pooli.GetComponent<Player_LocalVersusGameMode>());
		Assert.Null(pooli.GetComponent<Player_PuppetMastersGameMode>());
		Assert.Null(find("Jessica(Clone)"));
		Assert.Single((List<BaseCharacter>)getField(mode, "player_scripts"));
		// Jessica exists only as an inactive AI character in ai_scripts, not as a player.
		BaseCharacter jessica = Assert.Single((List<BaseCharacter>)getField(mode, "ai_scripts"));
		Assert.False(jessica.is_player || jessica.gameObject.activeInHierarchy);
		Assert.Equal(find("RightCharacterSpawnPoint").transform.position, jessica.transform.position);
		Assert.NotNull(find("TutorialGameModeOverlayUI(Clone)"));
		Assert.Null(find("GameOverUI(Clone)"));
		mode.enableGameOverUI_HACK();
		Assert.NotNull(find("GameOverUI(Clone)"));
		UIManager.enablePauseUI();
		mode.quitGameMode();
		Assert.False(UIManager.pause_ui.activeInHierarchy);
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void OldPuppetMastersRopesFightsStartsWithTheCurtainsAndRetriesOrQuits()
	{
		PuppetMastersGameMode mode = startLevel<PuppetMastersGameMode>("PuppetMastersLevel");
		Player_PuppetMastersGameMode player = Object.FindObjectOfType<Player_PuppetMastersGameMode>();
		AI_PuppetMastersGameMode enemy = Object.FindObjectOfType<AI_PuppetMastersGameMode>();
		Assert.Single(player.gameObject.GetComponents<BaseCharacter>());
		Assert.Equal("Jessica(Clone)", enemy.name);
		Engine.Frame(FRAME);
		RopeController[] ropes = Object.FindObjectsOfType<RopeController>();
		Assert.Equal(10, ropes.Length);
		Assert.Contains(ropes, rope => rope.rope_end == enemy.front_ankle.transform);
		// Health text stays blank until the start message goes.
		Assert.Equal("", text("LeftPlayerHealth"));
		// The fight starts between 4.2 and 4.5 s, and both puppets are fighting within a further
		// second.
		run(4.2f);
		Assert.False(mode.isGameStarted() || player.is_fighting);
		run(0.3f);
		Assert.True(mode.isGameStarted());
		runUntil(() => player.is_fighting, 1f);
		Assert.True(enemy.is_fighting);
		Assert.Null(find("StartMessageText"));
		enemy.health = 70;
		Engine.Frame(FRAME);
		Assert.Equal("100", text("LeftPlayerHealth"));
		Assert.Equal("70", text("RightPlayerHealth"));

		// The enemy touching the ground ends the game. Retry keeps the same mode but spawns a new
		// enemy.
		hit(enemy, find("Ground"));
		Assert.NotNull(find("PuppetMastersGameModeGameOverUI(Clone)"));
		Engine.Frame(FRAME);
		click("RetryButton");
		Assert.Null(find("PuppetMastersGameModeGameOverUI(Clone)"));
		Engine.Frame(FRAME);
		Assert.NotSame(enemy, Object.FindObjectOfType<AI_PuppetMastersGameMode>());
		Assert.Same(mode, Assert.Single(Object.FindObjectsOfType<PuppetMastersGameMode>()));
		Assert.False(Object.FindObjectOfType<AI_PuppetMastersGameMode>().is_dead);
		hit(Object.FindObjectOfType<Player_PuppetMastersGameMode>(), find("Ground"));
		Assert.NotNull(find("PuppetMastersGameModeGameOverUI(Clone)"));
		click("QuitButton");
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
		Assert.Null(GameManager.game_mode);
		Assert.Empty(Engine.errors);
	}
}
