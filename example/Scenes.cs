// What each scene of the game holds. Engine scenes are not part of the scripts, so the host says what the
// first scene, the menus and the levels hold, in the prefab format (see stubs/UnityEngine/Resources.cs).
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string START_SCREEN = @"
GameObject GameManager
	GameManager
GameObject StartScreenScene
	StartScreenScene
		music_track = StartScreenMusic 60
GameObject MainCamera tag=MainCamera
	Transform
		local_position = (0, 0, -10)
	Camera
	StartScreenCamera
		bounds_game_object = @Bounds
		rotations = [(0, 0, 5), (0, 0, -5), (0, 0, 0)]
		rotation_speed = 2
		rotation_timer_reset = 1.5
GameObject Bounds
	Transform
		local_position = (2, 1, 0)
	SpriteRenderer
		size = (20, 10)
";

	/// <summary>
	/// Five description texts exist, so CustomizeUI.setDescriptionFields, which takes eight
	/// strings, fills only the first five.
	/// </summary>
	public const string MAIN_MENU = @"
GameObject MainCamera tag=MainCamera
	Camera
GameObject MainMenu
	MainMenuUIManager
		login_ui = @LoginUI
		ui_elements = [@LoginUI, @CustomizeUI]
	GameObject LoginUI inactive
		LoginUI
			login_tab = @LoginTab
			registration_tab = @RegistrationTab
		GameObject LoginTab
		GameObject RegistrationTab
	GameObject WelcomeMessageUI
		WelcomeMessageUI
			message_title = @MessageTitle:Text
			message_text = @MessageText:Text
		GameObject MessageTitle
			Text
		GameObject MessageText
			Text
		GameObject BottomButton
			Button
				onClick = @WelcomeMessageUI:WelcomeMessageUI.bottom_Button
		GameObject CloseButton
			Button
				onClick = @WelcomeMessageUI:WelcomeMessageUI.close_Button
	GameObject CustomizeUI inactive
		CustomizeUI
			description_texts = [@Description0:Text, @Description1:Text, @Description2:Text, @Description3:Text, @Description4:Text]
		GameObject Description0
			Text
		GameObject Description1
			Text
		GameObject Description2
			Text
		GameObject Description3
			Text
		GameObject Description4
			Text
		GameObject NewSkillsUI inactive
			NewSkillsUI
	GameObject SkillsUI inactive
		SkillsUI
";

	/// <summary>
	/// With BaseCharacter's starting health of 100, one touch of this Ground leaves Mathf.Max(0,
	/// 100 - 10000) = 0 health, and the character dies.
	/// </summary>
	public const string THEATER = @"
GameObject TheatreSceneScript
	TheatreScene
		music = TheatreMusic 90
		camera_lerp_position = (0, 2, -10)
		camera_zoom = 6
GameObject LeftCharacterSpawnPoint
	Transform
		local_position = (-4, 0, 0)
GameObject RightCharacterSpawnPoint
	Transform
		local_position = (4, 0, 0)
GameObject MainCamera tag=MainCamera
	Transform
		local_position = (0, 0, -10)
	Camera
		orthographicSize = 8
	CameraStateMachine
	GameObject ForegroundCamera
		Camera
			orthographicSize = 8
GameObject LeftCurtain
	Transform
		local_position = (-5, 0, 0)
	SliderJoint2D
GameObject RightCurtain
	Transform
		local_position = (5, 0, 0)
	SliderJoint2D
GameObject Ground tag=Ground
	Transform
		local_position = (0, -5, 0)
	BoxCollider2D
		size = (40, 1)
	DamageInfo
		cause = Environment
		damage = 10000
";

	/// <summary>
	/// These shared spawn points, at ±5, are prefixed by concatenation to Basement and to the old
	/// versus and tutorial levels. The Theater scene places its own at ±4.
	/// </summary>
	public const string SPAWN_POINTS = @"
GameObject LeftCharacterSpawnPoint
	Transform
		local_position = (-5, 0, 0)
GameObject RightCharacterSpawnPoint
	Transform
		local_position = (5, 0, 0)
";

	public const string BASEMENT = SPAWN_POINTS + @"
GameObject MainCamera tag=MainCamera
	Transform
		local_position = (0, 0, -10)
	Camera
	CameraStateMachine
GameObject Ground tag=Ground
	Transform
		local_position = (0, -5, 0)
	BoxCollider2D
		size = (40, 1)
";

	/// <summary>
	/// Ferrari starts inactive, but OfficeScene still reaches it through its ferrari field.
	/// </summary>
	public const string OFFICE = @"
GameObject OfficeScene
	OfficeScene
		music_track = OfficeMusic 120
		ferrari = @Ferrari
GameObject Ferrari inactive
	Transform
		local_position = (0, -3, 0)
	Rigidbody2D
	Ferrari
		ferrari_music = FerrariMusic 30
GameObject OfficeClock
	OfficeClock
		hours = @HourHand
		minutes = @MinuteHand
	GameObject HourHand
	GameObject MinuteHand
";

	public const string RUSSIA = @"
GameObject RussiaScene
	RussiaScene
		music_track = RussiaMusic 120
";

	// The old game modes' levels: each holds its mode, which reloads the level every round.
	public const string LOCAL_VERSUS_LEVEL = SPAWN_POINTS + @"
GameObject VersusModeStartIndicator
	VersusModeStartIndicator
GameObject LocalVersusGameMode
	LocalVersusGameMode
		score_target = 2
";

	public const string TUTORIAL_LEVEL = SPAWN_POINTS + @"
GameObject TutorialGameMode
	TutorialGameMode
";

	/// <summary>
	/// The puppet masters level is the whole Theater plus its mode. The mode's Awake records the
	/// active scene's name, so its reloads come back to this scene.
	/// </summary>
	public const string PUPPET_MASTERS_LEVEL = THEATER + @"
GameObject PuppetMastersGameMode
	PuppetMastersGameMode
";

	/// <summary> The scenes by name. </summary>
	public static readonly Dictionary<string, string> all = new Dictionary<string, string>()
	{
		{ "StartScreen", START_SCREEN },
		{ "NewMainMenu", MAIN_MENU },
		{ "Theater", THEATER },
		{ "Basement", BASEMENT },
		{ "Office", OFFICE },
		{ "Russia", RUSSIA },
		{ "LocalVersusLevel", LOCAL_VERSUS_LEVEL },
		{ "TutorialLevel", TUTORIAL_LEVEL },
		{ "PuppetMastersLevel", PUPPET_MASTERS_LEVEL }
	};

	/// <summary> Tells the engine what every scene holds. </summary>
	public static void register()
	{
		foreach (KeyValuePair<string, string> scene in all)
		{
			// The lambda captures this iteration's scene text. Prefab.Build runs only when the
			// engine calls the builder, and not at registration.
			string contents = scene.Value;
			// The keys are the names that LoadScene and Program's argument check use.
			Engine.RegisterScene(scene.Key, () => Prefab.Build(contents));
		}
	}
}
