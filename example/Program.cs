// The host: does the engine's part. It says what each scene holds, loads the first scene and runs frames;
// with a game mode's name as argument it starts that mode as the main menu would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	const float FRAME = 1f / 30f;

	public static int Main(string[] args)
	{
		Engine.Reset();
		Scenes.register();
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== Scene loaded: " + scene.name);
		SceneManager.LoadScene("StartScreen");
		Engine.Run(1f, FRAME);
		Console.WriteLine("Start screen camera at " + Camera.main.transform.position + ", turned " + Camera.main.transform.eulerAngles.z.ToString("F1") + " degrees");
		Console.WriteLine("Touch");
		Engine.Touch(0, new Vector2(Screen.width / 2, Screen.height / 2));
		Engine.Frame(FRAME);
		if (args.Length == 0) return 0;

		NewGameMode.GameModeType type = (NewGameMode.GameModeType)Enum.Parse(typeof(NewGameMode.GameModeType), args[0]);
		Console.WriteLine("Main menu: play " + type);
		GameManager.changeGameModeType(type);
		switch (type)
		{
			case NewGameMode.GameModeType.PuppetMasters: playPuppetMasters(); break;
			case NewGameMode.GameModeType.LocalVersus: playLocalVersus(); break;
			default: Engine.Run(2f, FRAME); break;
		}
		return 0;
	}

	static void playPuppetMasters()
	{
		Engine.Run(1f, FRAME);
		SliderJoint2D curtain = GameObject.Find("LeftCurtain").GetComponent<SliderJoint2D>();
		Console.WriteLine("Puppets: " + GameObject.FindObjectOfType<Player_PuppetType>().name + " vs " + GameObject.FindObjectOfType<AI_PuppetType>().name
			+ "; ropes: " + GameObject.FindObjectsOfType<RopeController>().Length + "; curtain motor " + curtain.motor.motorSpeed);
		Engine.Run(4.5f, FRAME);
		Console.WriteLine("Curtains open: motor " + curtain.motor.motorSpeed + "; health shown "
			+ GameObject.Find("LeftPlayerHealth").GetComponent<UnityEngine.UI.Text>().text + " / " + GameObject.Find("RightPlayerHealth").GetComponent<UnityEngine.UI.Text>().text);
		int tokens = Account.deul_tokens;
		Console.WriteLine("The computer's puppet falls to the ground");
		GameObject.FindObjectOfType<AI_PuppetType>().gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Ground")));
		Console.WriteLine("Game over: \"" + GameObject.Find("TryAgainText").GetComponent<UnityEngine.UI.Text>().text + "\", tokens +" + (Account.deul_tokens - tokens));
		GameObject.Find("QuitButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Engine.Run(0.5f, FRAME);
		Console.WriteLine("Game mode now " + GameManager.game_mode_type);
	}

	static void playLocalVersus()
	{
		Engine.Run(1f, FRAME);
		GameObject.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Console.WriteLine("Score limit confirmed");
		Engine.Run(1f, FRAME);
		Console.WriteLine("The left player touches the screen");
		Engine.Touch(0, new Vector2(100, 100));
		Engine.Run(3f, FRAME);
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		Console.WriteLine(bullet != null ? "A bullet flies at " + bullet.transform.position : "No bullet in flight");
	}
}
