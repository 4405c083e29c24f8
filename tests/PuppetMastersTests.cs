/*
 * Drives whole Puppet Masters matches and their pieces through the engine harness. Each test
 * starts the game from the start screen, and most switch the game manager into the puppet mode,
 * then wait for the theatre scene and step simulated time. The tests then check cameras, curtains,
 * rewards, saving and cleanup. The last two tests load the theatre scene or the overlay and game
 * over panels directly, so those parts can be checked without a running match. Fields set by
 * startMatch are only valid inside the test that called it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PuppetMastersTests : GameTest
{
	NewPuppetMastersGameMode mode;
	Player_PuppetType player;
	AI_PuppetType enemy;

	/// <summary>
	/// Reads the mode's private UI references by name on each access, so a destroyed or replaced
	/// panel shows up in the assertions.
	/// </summary>
	GameObject overlay { get { return (GameObject)getField(mode, "overlay_ui_object"); } }
	GameObject game_over { get { return (GameObject)getField(mode, "run_over_ui_object"); } }

	/// <summary>
	/// Passing false stops as soon as the puppets exist, before the curtains open; the default also
	/// runs 4.6 simulated seconds, which is past the point where the theatre test sees the curtains
	/// finish opening (between 4.2 and 4.5 seconds).
	/// </summary>
	void startMatch(bool until_curtains_open = true)
	{
		startGame();
		GameManager.changeGameModeType(NewGameMode.GameModeType.PuppetMasters);
		mode = (NewPuppetMastersGameMode)GameManager.new_game_mode;
		// The mode loads the theatre through a scene change, so the puppets can only be looked up
		// once that scene is active.
		runUntil(() => SceneManager.GetActiveScene().name == "Theater");
		player = Object.FindObjectOfType<Player_PuppetType>();
		enemy = Object.FindObjectOfType<AI_PuppetType>();
		if (until_curtains_open) run(4.6f);
	}

	[Fact]
	public void MatchSetsUpTheTheatreFightsWhenTheCameraArrivesAndShowsHealthWhenTheCurtainsOpen()
	{
		startMatch(false);
		Assert.Equal(NewGameMode.GameModeType.PuppetMasters, mode.game_mode_type);
		Assert.True(overlay.activeInHierarchy);
		Assert.False(game_over.activeInHierarchy);
		// A motor speed of 2 means the curtains are still opening; the theatre test sees 0 once
		// they finish.
		Assert.Equal(2f, find("LeftCurtain").GetComponent<SliderJoint2D>().motor.motorSpeed);
		Assert.True((bool)(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool)getField(mode, "run_has_started"));
		Assert.True((bool)(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool)getField(mode, "round_has_started"));
		Assert.Equal("Pooli(Clone)", player.name);
		Assert.Contains(enemy.name.Replace("(Clone)", ""), new[] { "Pooli", "Jessica" });
		Assert.Equal("None", enemy.fashion_item_name);
		Assert.Equal(find("LeftCharacterSpawnPoint").transform.position, player.transform.position);
		Assert.Equal(find("RightCharacterSpawnPoint").transform.position, enemy.transform.position);
		// Both puppets are shrunk by a factor of 1.25, giving a local x scale of 0.8.
		Assert.Equal(1 / 1.25f, player.transform.localScale.x, 4);
		Assert.Equal(1 / 1.25f, enemy.transform.localScale.x, 4);
		Assert.Same(player, CharacterManager.new_player_characters[0]);
		Assert.Same(enemy, CharacterManager.new_ai_characters[0]);
		// Both puppets start with input disabled while the intro runs.
		Assert.True(player.input_disabled && enemy.input_disabled);

		Assert.Equal("Get Ready!", text("StartMessageText"));
		Assert.Equal("", text("LeftPlayerHealth"));
		// With the 4.5 seconds already stepped before the curtains, the curtain motor has stopped
		// and the start message has been removed, which reveals the health readouts.
		run(4.5f);
		Assert.Equal(0f, find("LeftCurtain").GetComponent<SliderJoint2D>().motor.motorSpeed);
		NewPuppetMastersGameModeOverlayUI ui = overlay.GetComponent<NewPuppetMastersGameModeOverlayUI>();
		Assert.Same(player, ui.left_player_script);
		Assert.Same(enemy, ui.right_player_script);
		Assert.Null(find("StartMessageText"));
		Assert.Equal("100", text("LeftPlayerHealth"));
		Assert.Equal("100", text("RightPlayerHealth"));
		// Input is still off right after the curtains open and is switched on within another
		// second.
		Assert.True(player.input_disabled);
		runUntil(() => !player.input_disabled, 1f);
		Assert.False(enemy.input_disabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HitsWinsAndLossesPayTheirEarningsAndShowTheLanguagesText()
	{
		startMatch();
		// The two hits against the player's body and head together pay 10 tokens and no
		// experience.
		hit(enemy, player.gameObject);
		hit(enemy, player.limbs[New_BaseCharacter.LimbType.Head]);
		Assert.Equal(10, (int)Account.deul_tokens);
		Assert.Equal(0, (int)Account.experience);
		// Hitting the ground kills the enemy, which ends the round as a win.
		hit(enemy, find("Ground"));
		Assert.True(enemy.is_dead);
		hit(enemy, player.gameObject);
		// From 10 the total reaches 110 tokens and 30 experience, so a win pays 100 and 30, which
		// matches what the retry test saves.
		Assert.Equal(110, (int)Account.deul_tokens);
		Assert.Equal(30, (int)Account.experience);
		Assert.True(game_over.activeInHierarchy);
		Assert.Equal("Well Done! Again?", text("TryAgainText"));

		// The language is switched before the loss so the game over text comes out in Russian.
		Localizer.current_language_name = "Russian";
		hit(player, find("Ground"));
		// A loss pays 50 tokens (110 to 160) and 15 experience (30 to 45).
		Assert.Equal(160, (int)Account.deul_tokens);
		Assert.Equal(45, (int)Account.experience);
		Assert.Equal("Еще раз?", text("TryAgainText"));
		Localizer.current_language_name = "US English";
		// The handlers are invoked directly with a null argument to check only how they pick and
		// localize the retry text.
		call(mode, "onPlayerLose", new object[] { null });
		Assert.Equal("Try Again?", text("TryAgainText"));
		Localizer.current_language_name = "Russian";
		call(mode, "onPlayerWin", new object[] { null });
		Assert.Equal("Победа! Еще разок?", text("TryAgainText"));
		Localizer.current_language_name = "French";
		call(mode, "onPlayerLose", new object[] { null });
		// With French selected, the text stays as the previous Russian win message.
		Assert.Equal("Победа! Еще разок?", text("TryAgainText"));
	}

	[Fact]
	public void RetrySavesTheRoundAndReloadsTheTheatreWithFreshPuppets()
	{
		startMatch();
		hit(enemy, find("Ground"));
		click("RetryButton");
		Assert.False(game_over.activeInHierarchy);
		// Retry writes the round's earnings to the local save file and does not send them to the
		// server.
		Assert.Contains("\"deul_tokens\":\"100\"", File.ReadAllText(PlayerDatabase.save_file_path));
		Assert.Contains("\"experience\":\"30\"", File.ReadAllText(PlayerDatabase.save_file_path));
		Assert.Null(GameServer.saved_account_data);
		// The fight restarts when the scene holds a different AI puppet than the one that died.
		runUntil(() => Object.FindObjectOfType<AI_PuppetType>() != enemy);
		AI_PuppetType fresh = Object.FindObjectOfType<AI_PuppetType>();
		Assert.False(fresh.is_dead);
		Assert.True((bool)(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool)getField(mode, "round_has_started"));
		// Exactly one player and one AI character exist after the reload.
		Assert.Equal(2, Object.FindObjectsOfType<New_BaseCharacter>().Length);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void QuitSavesToTheServerThenUnpausesCleansUpAndReturnsToTheMainMenu()
	{
		startMatch();
		hit(enemy, find("Ground"));
		bool saved_before_menu = false;
		// Records, at the moment the main menu finishes loading, whether the account was already
		// sent to the server and time was unpaused.
		HQHQSceneManager.onSceneFinishedLoading += load => saved_before_menu = GameServer.saved_account_data != null && Time.timeScale == 1f;
		GameObject old_overlay = overlay;
		Application.persistentDataPath = Path.GetTempFileName();
		click("QuitButton");
		// Quitting shows a message window with non-empty text.
		Assert.NotEmpty(GameManager.findGameObjectInChildrenAndSelf(find("MessageWindow(Clone)"), "MessageText", true).GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(saved_before_menu);
		Assert.Equal("100", GameServer.saved_account_data["deul_tokens"]);
		// The request UI has already been removed by the time the menu is active.
		Assert.False(find("RequestUI") != null);
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(NewGameMode.GameModeType.None, GameManager.game_mode_type);
		Assert.Null(GameManager.new_game_mode);
		// Unity destroys objects at the end of a frame, so one more frame is needed before the
		// mode and its overlay compare equal to null.
		Engine.Frame(FRAME);
		Assert.True(mode == null && old_overlay == null);
		// Each manager's private static event must be empty after quitting, which shows the mode
		// unsubscribed every handler it added.
		foreach ((System.Type type, string field) in new[] { (typeof(DeulTokenManager), "onDeulTokenCollected"), (typeof(ExperienceManager), "onExperienceEarned"), (typeof(Localizer), "onFinishedLocalizeAll") })
			Assert.Null(type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheatreOnItsOwnFollowsTheScreenZoomsRopesThePuppetsAndOpensTheCurtainsOnce()
	{
		// Loads the theatre without a game mode and builds the puppets by hand, stripping the
		// prefabs' scripts before adding the puppet components.
		startGame();
		SceneManager.LoadScene("Theater");
		TheatreScene theatre = find("TheatreSceneScript").GetComponent<TheatreScene>();
		int arrived = 0, opened = 0;
		theatre.onCameraFinishedLerping += () => arrived++;
		theatre.onCurtainsFinishedOpening += () => opened++;
		GameObject left = Object.Instantiate(Resources.Load("Pooli") as GameObject);
		CharacterManager.clearAllScriptsFromCharacter(left);
		Player_PuppetType puppet = left.AddComponent<Player_PuppetType>();
		GameObject right = Object.Instantiate(Resources.Load("Jessica") as GameObject);
		CharacterManager.clearAllScriptsFromCharacter(right);
		right.AddComponent<AI_PuppetType>();
		SliderJoint2D curtain = find("LeftCurtain").GetComponent<SliderJoint2D>();
		// moveCurtains toggles direction: the first call opens (speed 2), the second closes (speed
		// -2).
		theatre.moveCurtains();
		Assert.Equal(2f, curtain.motor.motorSpeed);
		theatre.moveCurtains();
		Assert.Equal(-2f, curtain.motor.motorSpeed);

		Engine.Frame(FRAME);
		Camera main = Camera.main;
		// The top border is placed at the world point of the screen's top center.
		Assert.Equal(main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0)), find("BorderTop").transform.position);
		Assert.True(find("BorderLeft").GetComponent<Rigidbody2D>().isKinematic);
		RopeController[] ropes = Object.FindObjectsOfType<RopeController>();
		// The two puppets together get 10 ropes.
		Assert.Equal(10, ropes.Length);
		RopeController head_rope = System.Array.Find(ropes, rope => rope.rope_end == puppet.limbs[New_BaseCharacter.LimbType.Head].transform);
		// Each rope hangs 15 units above the limb it holds and follows that limb's x position in
		// later frames.
		Assert.Equal(puppet.limbs[New_BaseCharacter.LimbType.Head].transform.position + new Vector3(0, 15, 0), head_rope.transform.position);
		puppet.limbs[New_BaseCharacter.LimbType.Head].transform.position += new Vector3(3, 0, 0);
		Engine.Frame(FRAME);
		Assert.Equal(puppet.limbs[New_BaseCharacter.LimbType.Head].transform.position.x, head_rope.transform.position.x);
		Assert.Equal(10, Object.FindObjectsOfType<RopeController>().Length);

		// The camera starts zoomed out, between 6 and 8, and lerps toward 6.
		Assert.InRange(main.orthographicSize, 6f, 8f - 1e-4f);
		run(4.2f);
		// Neither event has fired at 4.2 seconds; the curtains finish opening within the next 0.3
		// seconds.
		Assert.Equal((0, 0), (arrived, opened));
		run(0.3f);
		Assert.Equal(1, opened);
		Assert.Equal(0f, curtain.motor.motorSpeed);
		runUntil(() => arrived > 0, 1f);
		// The main camera and its child camera both end at size 6.
		Assert.Equal((6f, 6f), (main.orthographicSize, main.GetComponentsInChildren<Camera>()[1].orthographicSize));
		run(1f);
		// A further second passes without either event firing again.
		Assert.Equal((1, 1), (arrived, opened));
	}

	[Fact]
	public void PanelsBlankHealthUnderTheStartMessageAndRaiseTheirButtonsDelegates()
	{
		startGame();
		GameObject overlay_object = Object.Instantiate(Resources.Load("NewPuppetMastersGameModeOverlayUI") as GameObject);
		NewPuppetMastersGameModeOverlayUI ui = overlay_object.GetComponent<NewPuppetMastersGameModeOverlayUI>();
		// Bare puppet components on new objects are enough for the overlay to read health, which
		// starts at 100.
		ui.left_player_script = new GameObject("Left").AddComponent<Player_PuppetType>();
		ui.right_player_script = new GameObject("Right").AddComponent<AI_PuppetType>();
		ui.right_player_script.health = 40;
		Engine.Frame(FRAME);
		// Health stays blank while the start message is shown.
		Assert.Equal("", text("LeftPlayerHealth"));
		ui.deactivateStartMessageText();
		Assert.Equal("100", text("LeftPlayerHealth"));
		Assert.Equal("40", text("RightPlayerHealth"));
		ui.right_player_script.health = 30;
		Engine.Frame(FRAME);
		// The readout is refreshed on each frame, so a health change shows after one frame.
		Assert.Equal("30", text("RightPlayerHealth"));

		GameObject panel = Object.Instantiate(Resources.Load("NewPuppetMastersGameModeGameOverUI") as GameObject);
		// These clicks come before any handler is attached.
		click("RetryButton");
		click("QuitButton");
		int retries = 0, quits = 0;
		NewPuppetMastersGameModeGameOverUI game_over_ui = panel.GetComponent<NewPuppetMastersGameModeGameOverUI>();
		game_over_ui.onRestartTriggered += () => retries++;
		game_over_ui.onQuitTriggered += () => quits++;
		click("RetryButton");
		Assert.Equal((1, 0), (retries, quits));
		click("QuitButton");
		Assert.Equal((1, 1), (retries, quits));
	}
}
