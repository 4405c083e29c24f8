/*
 * Runs the start screen from boot and checks its music, the wandering camera and the touch that
 * opens the main menu. The scene load handler is added before startGame so it captures the first
 * load it finishes.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
	[Fact]
	public void StartScreenPlaysMuffledMusicTurnsTheCameraAndATouchLoadsTheMainMenu()
	{
		HQHQSceneManager.SceneLoad finished = null;
		HQHQSceneManager.onSceneFinishedLoading += load => finished = load;
		startGame();
		Assert.Equal("StartScreenMusic", AudioManager.instance.getAudioMixer(AudioManager.SoundType.Music).clip.name);
		// The music plays through a low-pass cutoff of 800.
		Assert.Equal(800f, AudioManager.instance.lowpass_cutoffs[AudioManager.SoundType.Music]);

		StartScreenCamera start_camera = Object.FindObjectOfType<StartScreenCamera>();
		Vector3 chosen = (ObscuredVector3)getField(start_camera, "chosen_position");
		// The camera picks a position within 10 units of x 2 and 5 units of y 1, always at z -10.
		Assert.InRange(chosen.x, 2 - 10, 2 + 10);
		Assert.InRange(chosen.y, 1 - 5, 1 + 5);
		Assert.Equal(-10, chosen.z);

		// The first frame steps to the first entry; the camera turns toward it until the timer runs out.
		List<Quaternion>.Enumerator entries = (List<Quaternion>.Enumerator)getField(start_camera, "rotations_enumerator");
		Assert.True(entries.Current == Quaternion.Euler(0, 0, 5));
		run(1f);
		float turned = Camera.main.transform.eulerAngles.z;
		Assert.InRange(turned, 0.5f, 5f);
		List<Quaternion> seen = new List<Quaternion>();
		for (int step = 0; step < 4; step++)
		{
			run(1.5f);
			// The enumerator is a struct, so it is read fresh each time to see where it has
			// reached.
			seen.Add(((List<Quaternion>.Enumerator)getField(start_camera, "rotations_enumerator")).Current);
		}
		// Every 1.5 seconds the entry advances through -5, 0, 5 and -5 degrees, so the cycle
		// repeats.
		Assert.True(seen[0] == Quaternion.Euler(0, 0, -5) && seen[1] == Quaternion.identity && seen[2] == Quaternion.Euler(0, 0, 5) && seen[3] == Quaternion.Euler(0, 0, -5));

		// Touch index 1 is ignored; only index 0 loads the menu.
		Engine.Touch(1, new Vector2(10, 10));
		Engine.Frame(FRAME);
		Assert.Null(finished);
		Engine.Touch(0, new Vector2(10, 10));
		Engine.Frame(FRAME);
		Assert.Equal("NewMainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal("NewMainMenu", (string)finished.scene_name);
		// The recorded load has the menu's scene name, its start time does not come after its end
		// time, and it is kept as the last scene load.
		Assert.True(finished.start_time <= finished.end_time);
		Assert.Same(finished, HQHQSceneManager.last_scene_load);
		Assert.Empty(Engine.errors);
	}
}
