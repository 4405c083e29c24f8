/*
 * Switches the music to this scene's track when the object wakes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RussiaScene : GameModeScene {
	[SerializeField]
	private AudioClip music_track;
	private void Awake() {
		AudioManager.instance.changeMusic (music_track);
	}
}
