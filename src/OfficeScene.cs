/*
 * Sets the office music, activates the ferrari object on a coin flip, and once hit_by_ferrari is
 * true grants an achievement and starts one slowed-time event.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class OfficeScene : GameModeScene {
	[SerializeField]
	private AudioClip music_track;
	[SerializeField]
	private GameObject ferrari;

	public ObscuredBool hit_by_ferrari;
	private ObscuredBool slow_motion_event_complete;
	private ObscuredFloat ferrari_hit_slow_motion_timer = 2;
	private void Awake() {
		AudioManager.instance.changeMusic (music_track);
		if (UnityEngine.Random.Range (0, 2) == 1) {
			ferrari.SetActive(true);
		}
	}
	private void Update() {
		// hit_by_ferrari is not set in this class; while it stays true the achievement call
		// repeats every frame.
		if (hit_by_ferrari) {
			AchievementInventory.acquireAchievement("Survival Dubai Ferrari Hit Character");
			// slow_motion_event_complete lets the time-scale change fire once, and the change
			// waits while no TimeManager exists.
			if (TimeManager.instance && !slow_motion_event_complete) {
				TimeManager.instance.ChangeTimeScale(.1f, 2f, 100, 50f, this.ToString() + " ferrari hit slow motion event");
				slow_motion_event_complete = true;
			}
		}
	}
}
