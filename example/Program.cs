// The host: does the engine's part. It says what each scene holds, loads the first scene and runs frames;
// with a game mode's name as argument it starts that mode as the main menu would, with an old mode's level
// name it loads that level. There is no physics here,
// so the host itself tells a character when a projectile reaches it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The time step handed to every Engine.Frame and Engine.Run call, so each simulated second
	/// here is 30 frames.
	/// </summary>
	const float FRAME = 1f / 30f;

	public static int Main(string[] args)
	{
		Engine.Reset();
		// Every scene must be registered before the first LoadScene, because loading looks up a
		// scene by the names in Scenes.all.
		Scenes.register();
		// The handler is subscribed before the first load so that the start screen's own load is
		// printed too.
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== Scene loaded: " + scene.name);
		SceneManager.LoadScene("StartScreen");
		Engine.Run(1f, FRAME);
		// The Music entry in lowpass_cutoffs must have been set by setLowpass during that first
		// second, because the dictionary indexer throws KeyNotFoundException for a key that was
		// never added.
		Console.WriteLine("Music: " + AudioManager.instance.getAudioMixer(AudioManager.SoundType.Music).clip.name
			+ ", low-pass " + AudioManager.instance.lowpass_cutoffs[AudioManager.SoundType.Music] + " Hz; camera turned "
			+ Camera.main.transform.eulerAngles.z.ToString("F1") + " degrees");
		Console.WriteLine("Touch");
		// A single touch with pointer 0 at the middle of the screen, followed by one frame to
		// process it.
		Engine.Touch(0, new Vector2(Screen.width / 2, Screen.height / 2));
		Engine.Frame(FRAME);
		// With no argument, only the start screen runs.
		if (args.Length == 0) return 0;
		// Level names are checked first, because Enum.Parse throws ArgumentException for a name
		// that is not a GameModeType, such as "LocalVersusLevel".
		if (Scenes.all.ContainsKey(args[0]))
		{
			playLevel(args[0]);
			return 0;
		}

		NewGameMode.GameModeType type = (NewGameMode.GameModeType)Enum.Parse(typeof(NewGameMode.GameModeType), args[0]);
		Console.WriteLine("Main menu: play " + type);
		// For PuppetMasters, LocalVersus and Tutorial this creates that mode's NewGameMode object,
		// and None drops it.
		GameManager.changeGameModeType(type);
		switch (type)
		{
			case NewGameMode.GameModeType.PuppetMasters: playPuppetMasters(); break;
			case NewGameMode.GameModeType.LocalVersus: playLocalVersus(); break;
			// Other modes just run for two seconds, which is 60 frames.
			default: Engine.Run(2f, FRAME); break;
		}
		Console.WriteLine("Game mode: " + GameManager.game_mode_type);
		return 0;
	}

	/// <summary>
	/// GameObject.Find returns null when no object has that name, so both helpers need the object
	/// to exist. click calls the button's onClick directly, without any pointer input.
	/// </summary>
	static string text(string object_name) { return GameObject.Find(object_name).GetComponent<Text>().text; }
	static void click(string object_name) { GameObject.Find(object_name).GetComponent<Button>().onClick.Invoke(); }

	static void playLevel(string level)
	{
		HQHQSceneManager.LoadScene(level);
		// A start button is optional, because only some levels have one.
		if (GameObject.Find("StartButton") != null)
		{
			click("StartButton");
			Console.WriteLine("Start pressed");
		}
		// Nine seconds is 270 frames, enough for the level's GameMode to register itself in
		// GameManager.game_mode and set the level up.
		Engine.Run(9f, FRAME);
		Console.WriteLine("Game mode: " + GameManager.game_mode.GetType().Name + ", started " + GameManager.game_mode.isGameStarted());
		// Character scripts that are disabled are skipped.
		foreach (BaseCharacter character in GameObject.FindObjectsOfType<BaseCharacter>())
			if (character.enabled) Console.WriteLine("Character: " + character.name + " (" + character.GetType().Name + ") at " + character.transform.position);
	}

	static void playPuppetMasters()
	{
		Engine.Run(1f, FRAME);
		SliderJoint2D curtain = GameObject.Find("LeftCurtain").GetComponent<SliderJoint2D>();
		Console.WriteLine("Puppets: " + GameObject.FindObjectOfType<Player_PuppetType>().name + " vs " + GameObject.FindObjectOfType<AI_PuppetType>().name
			+ "; ropes: " + GameObject.FindObjectsOfType<RopeController>().Length + "; curtain motor " + curtain.motor.motorSpeed);
		// Another 4.5 seconds, which is 135 frames, before the curtain motor speed is read again.
		Engine.Run(4.5f, FRAME);
		Console.WriteLine("Curtains open: motor " + curtain.motor.motorSpeed + "; health " + text("LeftPlayerHealth") + " / " + text("RightPlayerHealth"));
		// The token count is saved so the game's reward can be printed as a difference.
		int tokens = Account.deul_tokens;
		Console.WriteLine("The computer's puppet falls to the ground");
		// Ground in the Theater scene carries a DamageInfo with damage 10000.
		GameObject.FindObjectOfType<AI_PuppetType>().gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Ground")));
		Console.WriteLine("Game over: \"" + text("TryAgainText") + "\", tokens +" + (Account.deul_tokens - tokens));
		// The extra half second, 15 frames, lets quitting and the load that follows run.
		click("QuitButton");
		Engine.Run(0.5f, FRAME);
	}

	static void playLocalVersus()
	{
		Engine.Run(1f, FRAME);
		click("ConfirmButton");
		Console.WriteLine("Score limit confirmed");
		New_BaseCharacter left = CharacterManager.new_player_characters[0];
		New_BaseCharacter right = CharacterManager.new_player_characters[1];
		// At most 20 shots, and no more once the right player is dead.
		for (int shots = 0; shots < 20 && !right.is_dead; shots++)
		{
			Engine.Touch(0, new Vector2(100, 100));
			// Each shot waits up to 60 frames, two seconds, for its bullet to come within reach.
			for (int frame = 0; frame < 60; frame++)
			{
				Engine.Frame(FRAME);
				GameObject bullet = GameObject.Find("Bullet(Clone)");
				// Only horizontal distance counts. For example, a bullet at x 4.5 and a player at
				// x 5 are 0.5 apart, which is below 0.7, so that is a hit.
				if (bullet != null && Math.Abs(bullet.transform.position.x - right.transform.position.x) < 0.7f)
				{
					// Both sides get the collision: the player takes the bullet's damage, and the
					// bullet handles having hit the player.
					right.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(bullet));
					bullet.SendMessage("OnCollisionEnter2D", new Collision2D(right.gameObject));
					// Nothing slows a body here, so the host stops the knocked-back player where it stands.
					right.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					Console.WriteLine("Hit: the right player's health is " + right.health);
					break;
				}
			}
		}
		Console.WriteLine("Scores " + text("LeftPlayerScoreText") + " : " + text("RightPlayerScoreText"));
		Engine.Run(1f, FRAME);
		// Comparing references shows whether the round's reload replaced the player objects.
		Console.WriteLine("Next round: fresh players " + (CharacterManager.new_player_characters[0] != left));
		click("QuitButton");
		Engine.Run(0.5f, FRAME);
	}
}
