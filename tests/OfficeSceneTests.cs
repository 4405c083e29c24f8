using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OfficeSceneTests : GameTest
{
	GameObject loadOffice()
	{
		startGame();
		SceneManager.LoadScene("Office");
		Engine.Frame(FRAME);
		return GameObject.Find("Ferrari");
	}

	[Fact]
	public void OfficeChangesTheMusicAndItsFerrariEitherDrivesWithMusicOrParksSilently()
	{
		bool saw_absent = false, saw_driving = false, saw_parked = false;
		// Each load picks the Ferrari's state at random, so the scene is reloaded until all three
		// states are seen, giving up after 300 loads.
		for (int load = 0; load < 300 && !(saw_absent && saw_driving && saw_parked); load++)
		{
			GameObject ferrari = loadOffice();
			// The music switches on every load, whatever the Ferrari does.
			Assert.Equal("OfficeMusic", AudioManager.instance.getAudioMixer(AudioManager.SoundType.Music).clip.name);
			if (ferrari == null) { saw_absent = true; continue; }
			Rigidbody2D body = ferrari.GetComponent<Rigidbody2D>();
			AudioSource source = ferrari.GetComponent<AudioSource>();
			if (body.velocity.x != 0)
			{
				saw_driving = true;
				Assert.Equal(150f, Math.Abs(body.velocity.x));
				// A driving car moves at 150 against the sign of its x scale.
				Assert.True(Math.Sign(body.velocity.x) == -Math.Sign(ferrari.transform.localScale.x));
				Assert.Equal("FerrariMusic", source.clip.name);
				Assert.True(source.isPlaying);
			}
			else
			{
				saw_parked = true;
				Assert.InRange(ferrari.transform.position.x, -80f, 80f);
				Assert.True(source == null || !source.isPlaying);
			}
		}
		Assert.True(saw_absent && saw_driving && saw_parked);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADrivingFerrariReappearsAtTheOtherEdge()
	{
		GameObject ferrari = null;
		while (ferrari == null || ferrari.GetComponent<Rigidbody2D>().velocity.x == 0) ferrari = loadOffice();
		Rigidbody2D body = ferrari.GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(-150, 0);
		ferrari.transform.position = new Vector3(-199.9f, -3, 0);
		// Crossing ±200 wraps the car to the opposite edge. The next frame moves it 5 units, at
		// 150 per second.
		Engine.Frame(FRAME);
		Assert.Equal(200, ferrari.transform.position.x);
		body.velocity = new Vector2(150, 0);
		ferrari.transform.position = new Vector3(199.9f, -3, 0);
		Engine.Frame(FRAME);
		Assert.Equal(-200, ferrari.transform.position.x);
		Engine.Frame(FRAME);
		Assert.Equal(-195, ferrari.transform.position.x, 3);
	}

	[Fact]
	public void FerrariHitGivesTheAchievementOnceAndOneSlowMotion()
	{
		loadOffice();
		OfficeScene office = UnityEngine.Object.FindObjectOfType<OfficeScene>();
		office.hit_by_ferrari = true;
		// Slow motion holds at 0.1 for more than 1.9 s and ends by 2.2 s. The achievement is
		// granted only once.
		run(0.1f);
		Assert.Equal(0.1f, Time.timeScale, 3);
		Assert.Contains("Survival Dubai Ferrari Hit Character", AchievementInventory.acquired_achievements);
		Assert.Single(AchievementInventory.acquired_achievements);
		run(1.8f);
		Assert.Equal(0.1f, Time.timeScale, 3);
		run(0.3f);
		Assert.Equal(1f, Time.timeScale);
		run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Single(AchievementInventory.acquired_achievements);
	}

	[Fact]
	public void OfficeClockShowsWholeUnitsOrSweepsWhenAnalog()
	{
		loadOffice();
		OfficeClock clock = UnityEngine.Object.FindObjectOfType<OfficeClock>();
		DateTime now = DateTime.Now;
		Engine.Frame(FRAME);
		// If the minute ticked over between reading the time and drawing, read it again and
		// redraw.
		if (DateTime.Now.Minute != now.Minute) { now = DateTime.Now; Engine.Frame(FRAME); }
		// Quaternion == compares approximately, so an hour up to 23 at -30 degrees each still
		// matches the wrapped angle.
		Assert.True(clock.hours.localRotation == Quaternion.Euler(0, 0, now.Hour * -30f));
		Assert.True(clock.minutes.localRotation == Quaternion.Euler(0, 0, now.Minute * -6f));
		clock.analog = true;
		Engine.Frame(FRAME);
		// Analog mode uses fractional minutes, so the hand sweeps between marks.
		Assert.True(clock.minutes.localRotation == Quaternion.Euler(0, 0, (float)DateTime.Now.TimeOfDay.TotalMinutes * -6f));
	}

	[Fact]
	public void RussiaChangesTheMusic()
	{
		startGame();
		SceneManager.LoadScene("Russia");
		Assert.Equal("RussiaMusic", AudioManager.instance.getAudioMixer(AudioManager.SoundType.Music).clip.name);
	}
}
