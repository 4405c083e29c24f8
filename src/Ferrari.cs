/*
 * Spawns a car facing a random way that, on a coin flip, either drives along x with its audio
 * started through AudioManager or stands at a random x; a moving car wraps at x = ±200.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Ferrari : MonoBehaviour {
	[SerializeField]
	private AudioClip ferrari_music;
	[SerializeField]
	private ObscuredFloat start_velocity = 150;
	private Rigidbody2D body;
	private ObscuredVector2 fixed_frame_velocity;
	private void Awake() {
		body = GetComponent<Rigidbody2D>();
		// Integer Range(0, 2) gives 0 or 1, so the factor is -1 or 1 and the sprite is mirrored
		// half the time.
		transform.localScale = new Vector3(transform.localScale.x * (UnityEngine.Random.Range(0, 2) * 2 - 1), transform.localScale.y, transform.localScale.z);
		if (UnityEngine.Random.Range(0, 2) == 0) {
			// The car drives against the sign of its x scale: scale.x 1 with the default
			// start_velocity gives velocity (-150, 0).
			if (transform.localScale.x > 0) {
				body.velocity = new Vector2(-start_velocity, 0);
			} else {
				body.velocity = new Vector2(start_velocity, 0);
			}
			AudioManager.instance.playSoundAfterPreviousOnePlayed(this.gameObject, ferrari_music, true, true);
		} else {
			// Standing case: one of two ranges meeting at 15 is picked, so x lands between -80 and
			// 80.
			ObscuredFloat x = 0;
			if (UnityEngine.Random.Range(0, 2) == 0) {
				x = UnityEngine.Random.Range(-80f, 15f);
			}
			else {
				x = UnityEngine.Random.Range(15f, 80f);
			}
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	}
	void LateUpdate() {
		// Crossing ±200 moves the car to the opposite edge; assigning a Vector2 also sets z to 0.
		if (transform.position.x < -200) {
			transform.position = new Vector2(200f, transform.position.y);
		}
		else if (transform.position.x > 200) {
			transform.position = new Vector2(-200f, transform.position.y);
		}
	}
}
