/*
 * Plays the start-screen music through a low-pass filter and loads the NewMainMenu scene once
 * touch 0 goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartScreenScene : MonoBehaviour {
	protected const float MUFFLED_LOW_PASS = 800f;
	[SerializeField]
	protected AudioClip music_track;
	protected ObscuredBool is_loading_main_menu;
	private void Awake() {
		AudioManager.instance.changeMusic(music_track);
		// Applies MUFFLED_LOW_PASS (800) to the Music sound type only.
		AudioManager.instance.setLowpass(MUFFLED_LOW_PASS, AudioManager.SoundType.Music);
	}
	private void Start() {
		is_loading_main_menu = false;
	}
	private void Update() {
		if (MobileInput.getTouchDown(0)) {
			is_loading_main_menu = true;
			HQHQSceneManager.LoadScene("NewMainMenu");
		}
	}
}
