/*
 * Cycles the main camera's rotation through a list of quaternions, easing toward each for
 * rotation_timer_reset seconds, moving to the next and starting over after the last. At start it
 * also picks a random point inside a sprite's bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartScreenCamera : MonoBehaviour {
	[SerializeField]
	protected GameObject bounds_game_object;
	protected Bounds bounds;
	[SerializeField]
	protected ObscuredFloat smooth_time = 0.5f;
	protected ObscuredFloat max_moving_speed;
	[SerializeField]
	protected ObscuredFloat moving_speed = 5;

	protected Vector3 velocity;
	protected ObscuredVector3 chosen_position;

	[SerializeField]
	protected List<Quaternion> rotations;
	protected List<Quaternion>.Enumerator rotations_enumerator;
	[SerializeField]
	protected ObscuredFloat rotation_speed;
	protected ObscuredFloat rotation_timer;
	[SerializeField]
	protected ObscuredFloat rotation_timer_reset;
	private void Awake() {
		SuperLogger.Log("StartScreenCamera Awake");
		// Until the first MoveNext the enumerator's Current is the default quaternion; Update
		// makes that call the first time rotation_timer runs out.
		rotations_enumerator = rotations.GetEnumerator();
	}
	private void Start() {
		SuperLogger.Log("StartScreenCamera Start");
		chosen_position = getRandomPointInBounds();
	}
	private void Update() {
		rotation_timer -= Time.deltaTime;
		if (rotation_timer > 0) {
			// Lerping from the current rotation by deltaTime * rotation_speed closes a fraction of
			// the gap each frame, so the turn eases in.
			Camera.main.transform.rotation = Quaternion.Lerp (Camera.main.transform.rotation, rotations_enumerator.Current, Time.deltaTime * rotation_speed);
		} else {
			rotation_timer = rotation_timer_reset;
			// The comparison is by value, so an entry equal to the last one also restarts the
			// cycle; an empty list throws here.
			if (rotations [rotations.Count - 1] == rotations_enumerator.Current) {
				rotations_enumerator.Dispose ();
				rotations_enumerator = rotations.GetEnumerator ();
				rotations_enumerator.MoveNext ();
			} else {
				rotations_enumerator.MoveNext ();
			}
		}
	}
	protected virtual ObscuredVector3 getRandomPointInBounds() {
		bounds = bounds_game_object.GetComponent<SpriteRenderer> ().bounds;
		// Spans the transform position plus or minus the sprite bounds' extents on each axis; z is
		// fixed at -10.
		ObscuredFloat x_rand = UnityEngine.Random.Range (bounds_game_object.transform.position.x - bounds.extents.x, bounds_game_object.transform.position.x + bounds.extents.x);
		ObscuredFloat y_rand = UnityEngine.Random.Range (bounds_game_object.transform.position.y - bounds.extents.y, bounds_game_object.transform.position.y + bounds.extents.y);
		ObscuredFloat z_rand = -10;
		return new Vector3(x_rand, y_rand, z_rand);
	}
}
