/*
 * Runs a puppet-theatre stage: Awake builds four kinematic edge colliders and collects every
 * slider joint as a curtain, then from Start the main camera eases to a set position and zoom and,
 * 4.4 s later, the curtains stop. Each finished step is reported through a delegate and, when the
 * active mode is a PuppetMastersGameMode, a direct call. Each frame it also waits for a player and
 * an AI puppet of either kind, then hangs five rope controllers over each; FixedUpdate keeps their
 * x on the limbs and the walls on the screen edges.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TheatreScene : GameModeScene {
	/// <summary>
	/// Parameterless callback types; fields holding them are invoked only when non-null.
	/// </summary>
	public delegate void CameraEvent ();
	public delegate void CurtainsEvent();
	[SerializeField]
	private AudioClip music;

	//setup border
	protected GameObject border_top;
	protected GameObject border_right;
	protected GameObject border_bottom;
	protected GameObject border_left;
	/// <summary>
	/// Collider references kept from Awake so resizeBorder can resize the walls every physics step
	/// without lookups.
	/// </summary>
	protected BoxCollider2D border_top_collider;
	protected BoxCollider2D border_right_collider;
	protected BoxCollider2D border_bottom_collider;
	protected BoxCollider2D border_left_collider;

	//setup camera
	protected Camera camera_main;
	/// <summary>
	/// Distance from the camera's Start position to camera_lerp_position, measured once in Start;
	/// it divides both the move and the zoom progress, so with the default equal speeds of 0.2 both
	/// reach t = 1 together. If the camera starts on the target this is 0 and the ratios divide by
	/// zero.
	/// </summary>
	protected ObscuredFloat journey_length;
	protected ObscuredFloat start_time;
	/// <summary>
	/// Update calls cameraZoomAndLerp until both flags are set; each is set only when its value
	/// matches its target.
	/// </summary>
	protected ObscuredBool is_camera_done_lerping = false;
	protected ObscuredBool is_camera_done_zooming = false;
	/// <summary>
	/// camera_zoom is the target orthographic size and camera_lerp_position the target position,
	/// the origin by default; the speeds are progress per second, scaled by journey_length.
	/// </summary>
	public ObscuredFloat camera_zoom = 5;
	public ObscuredFloat camera_zoom_speed = .2f;
	public ObscuredVector3 camera_lerp_position = default(Vector3);
	public ObscuredFloat camera_lerp_speed = .2f;
	public CameraEvent onCameraFinishedLerping;

	//setup curtains
	public SliderJoint2D[] curtains;
	/// <summary>
	/// Set in Start and cleared by the first stopCurtains call, so its body runs once.
	/// </summary>
	protected ObscuredBool is_opening_curtain;
	public CurtainsEvent onCurtainsFinishedOpening;

	/// <summary>
	/// Filled by as casts in Start, so each is null unless the current mode is of that type; only
	/// puppet_masters_game_mode is called here.
	/// </summary>
	protected PuppetMastersGameMode puppet_masters_game_mode;
	protected NewPuppetMastersGameMode new_puppet_masters_game_mode;

	//setup logic flags
	protected ObscuredBool ropes_added;
	protected List<RopeController> rope_controllers = new List<RopeController>();


	public void Awake() {
		// Four walls are built alike: a named empty object, a BoxCollider2D kept in a field, and a
		// kinematic Rigidbody2D with continuous collision detection, so forces never move them and
		// only resizeBorder places them.
		border_top = new GameObject ("BorderTop");
		border_top_collider = border_top.AddComponent<BoxCollider2D> ();
		border_top.AddComponent<Rigidbody2D> ();
		border_top.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		border_top.GetComponent<Rigidbody2D> ().isKinematic = true;
		border_right = new GameObject ("BorderRight");
		border_right_collider = border_right.AddComponent<BoxCollider2D> ();
		border_right.AddComponent<Rigidbody2D> ();
		border_right.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		border_right.GetComponent<Rigidbody2D> ().isKinematic = true;
		border_bottom = new GameObject ("BorderBottom");
		border_bottom_collider = border_bottom.AddComponent<BoxCollider2D> ();
		border_bottom.AddComponent<Rigidbody2D> ();
		border_bottom.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		border_bottom.GetComponent<Rigidbody2D> ().isKinematic = true;
		border_left = new GameObject ("BorderLeft");
		border_left_collider = border_left.AddComponent<BoxCollider2D> ();
		border_left.AddComponent<Rigidbody2D> ();
		border_left.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		border_left.GetComponent<Rigidbody2D> ().isKinematic = true;
		curtains = GameObject.FindObjectsOfType<SliderJoint2D> ();
	}
	public void Start()	{
		AudioManager.instance.changeMusic(music);
		// An as cast yields null when the mode is another type, which the later null checks rely
		// on.
		puppet_masters_game_mode = GameManager.game_mode as PuppetMastersGameMode;
		new_puppet_masters_game_mode = GameManager.new_game_mode as NewPuppetMastersGameMode;
		camera_main = Camera.main;
		// start_time is the zero point for camera progress and for the 4.4 s curtain delay.
		start_time = Time.time;
		journey_length = Vector3.Distance (camera_main.transform.position, camera_lerp_position);
		is_opening_curtain = true;
	}
	public void Update() {
		// Runs every frame, but acts only on the first frame both puppets exist.
		addRopes ();
		ObscuredFloat time_since_start = (Time.time - start_time);
		if (!is_camera_done_lerping || !is_camera_done_zooming) {
			cameraZoomAndLerp ();	
		}
		// From 4.4 s after Start, stopCurtains is called every frame but acts only on the first
		// call.
		if (time_since_start > 4.4f) {
			stopCurtains();
		}
	}
	public void FixedUpdate() {
		// Walls follow the camera's edges each physics step, tracking its move and zoom.
		resizeBorder();
		// Each rope controller takes its limb's x and keeps its own y and z, so it stays above the
		// limb while its height stays where it spawned.
		foreach (RopeController rope_controller in rope_controllers) {
			rope_controller.transform.position = new Vector3(rope_controller.rope_end.transform.position.x, rope_controller.transform.position.y, rope_controller.transform.position.z);
		}
	}
	private void resizeBorder() {
		// Screen.width / 2 is integer division, e.g. 1081 gives 540; each wall's center lands on
		// the middle of one screen edge, and z 0 puts it at the camera's own z, which 2D physics
		// ignores.
		border_top.transform.position = camera_main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
		border_right.transform.position = camera_main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));
		border_bottom.transform.position = camera_main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0 , 0));
		border_left.transform.position = camera_main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
		// Sizes reuse pixel counts as world units: on a 1920×1080 screen the top and bottom walls
		// are 1920 long and the side walls 1080 tall, each 0.1 thick.
		border_top_collider.size = new Vector2(Screen.width, .1f);
		border_right_collider.size = new Vector2(.1f, Screen.height);
		border_bottom_collider.size = new Vector2(Screen.width, .1f);
		border_left_collider.size = new Vector2(.1f, Screen.height);
	}
	private void cameraZoomAndLerp() {
		// Elapsed time times speed, divided by journey_length, is the Lerp t. Each Lerp starts
		// from the current value, so the motion speeds up, and t is clamped to 1, landing exactly
		// on the target once elapsed = journey_length / speed, e.g. 10 / 0.2 = 50 s.
		ObscuredFloat zoom_dist_covered = (Time.time - start_time) * camera_zoom_speed;
		ObscuredFloat lerp_dist_covered = (Time.time - start_time) * camera_lerp_speed;
		camera_main.orthographicSize = Mathf.Lerp(camera_main.orthographicSize, camera_zoom, zoom_dist_covered / journey_length);
		// GetComponentsInChildren lists camera_main's own Camera first, so index 1 is another
		// camera below it, and fewer than two throws. It lerps from the main camera's freshly set
		// size, so it stays a step ahead: from 10 toward 5 at t 0.1 the main gets 9.5 and this one
		// 9.05.
		camera_main.GetComponentsInChildren<Camera>()[1].orthographicSize = Mathf.Lerp(camera_main.orthographicSize, camera_zoom, zoom_dist_covered / journey_length);
		camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, camera_lerp_position, lerp_dist_covered / journey_length);
		// Vector3 == allows a tiny tolerance, but float == on the size needs an exact match, which
		// is certain once t reaches 1.
		if (camera_main.transform.position == camera_lerp_position) {
			is_camera_done_lerping = true;
		}
		if (camera_main.orthographicSize == camera_zoom) {
			is_camera_done_zooming = true;
		}
		// Fires once, on the frame both the move and the zoom are done; Update calls this no more after.
		if (is_camera_done_lerping && is_camera_done_zooming) {
			// Only the older mode type is called directly; other listeners hook
			// onCameraFinishedLerping.
			if (puppet_masters_game_mode != null) {
				puppet_masters_game_mode.activateFight();
			}
			if (onCameraFinishedLerping != null) {
				onCameraFinishedLerping();
			}
		}
	}
	/// <summary>
	/// Reverses every curtain motor: a speed of zero or below becomes 2, a positive one -2.
	/// </summary>
	public void moveCurtains() {
		foreach (SliderJoint2D sj in curtains) {
			// JointMotor2D is a struct, so the edited copy must be written back to sj.motor to
			// take effect.
			JointMotor2D motor = sj.motor;
			if (motor.motorSpeed <= 0) {
				motor.motorSpeed = 2f;
				sj.motor = motor;
			} else {
				motor.motorSpeed = -2f;
				sj.motor = motor;
			}
		}
	}
	private void stopCurtains() {
		// The flag makes this run once; the mode and listeners are told before the motors stop.
		if (is_opening_curtain) {
			is_opening_curtain = false;
			if (puppet_masters_game_mode != null) {
				puppet_masters_game_mode.startGameMode();
			}
			if (onCurtainsFinishedOpening != null) {
				onCurtainsFinishedOpening();
			}
			foreach (SliderJoint2D sj in curtains) {
				JointMotor2D motor = sj.motor;
				// Only the speed is zeroed; the motor's other settings stay as they were.
				motor.motorSpeed = 0f;
				sj.motor = motor;
			}
		}
	}
	private void addRopes() {
		// The first branch needs both a Player_PuppetMastersGameMode and an
		// AI_PuppetMastersGameMode; Unity's object-to-bool conversion is false when none is found,
		// so the check repeats each frame until both exist.
		if (!ropes_added && GameObject.FindObjectOfType<Player_PuppetMastersGameMode> ()
			&& GameObject.FindObjectOfType<AI_PuppetMastersGameMode> ()) {
			Player_PuppetMastersGameMode character = GameObject.FindObjectOfType<Player_PuppetMastersGameMode> ();
			// Each copy of the RopeController prefab starts 15 units above its limb and gets that
			// limb's transform as rope_end.
			GameObject resource_rope_controller = Resources.Load ("RopeController") as GameObject;
			ObscuredVector3 offset_rope_position = new Vector3 (0, 15, 0);
			// The same three steps repeat for head, back wrist, front wrist, back ankle and front
			// ankle, first for the player and then for the AI, giving ten controllers.
			GameObject head_rope_controller = GameObject.Instantiate (resource_rope_controller, character.head.transform.position + offset_rope_position, Quaternion.identity);
			head_rope_controller.GetComponent<RopeController> ().rope_end = character.head.transform;
			rope_controllers.Add (head_rope_controller.GetComponent<RopeController> ());
			GameObject back_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, character.back_wrist.transform.position + offset_rope_position, Quaternion.identity);
			back_wrist_rope_controller.GetComponent<RopeController> ().rope_end = character.back_wrist.transform;
			rope_controllers.Add (back_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject front_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, character.front_wrist.transform.position + offset_rope_position, Quaternion.identity);
			front_wrist_rope_controller.GetComponent<RopeController> ().rope_end = character.front_wrist.transform;
			rope_controllers.Add (front_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject back_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, character.back_ankle.transform.position + offset_rope_position, Quaternion.identity);
			back_ankle_rope_controller.GetComponent<RopeController> ().rope_end = character.back_ankle.transform;
			rope_controllers.Add (back_ankle_rope_controller.GetComponent<RopeController> ());
			GameObject front_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, character.front_ankle.transform.position + offset_rope_position, Quaternion.identity);
			front_ankle_rope_controller.GetComponent<RopeController> ().rope_end = character.front_ankle.transform;
			rope_controllers.Add (front_ankle_rope_controller.GetComponent<RopeController> ());
			// Only the first object of each type found gets ropes.
			AI_PuppetMastersGameMode ai_character = GameObject.FindObjectOfType<AI_PuppetMastersGameMode> ();
			GameObject ai_head_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.head.transform.position + offset_rope_position, Quaternion.identity);
			ai_head_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.head.transform;
			rope_controllers.Add (ai_head_rope_controller.GetComponent<RopeController> ());
			GameObject ai_back_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.back_wrist.transform.position + offset_rope_position, Quaternion.identity);
			ai_back_wrist_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.back_wrist.transform;
			rope_controllers.Add (ai_back_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject ai_front_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.front_wrist.transform.position + offset_rope_position, Quaternion.identity);
			ai_front_wrist_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.front_wrist.transform;
			rope_controllers.Add (ai_front_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject ai_back_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.back_ankle.transform.position + offset_rope_position, Quaternion.identity);
			ai_back_ankle_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.back_ankle.transform;
			rope_controllers.Add (ai_back_ankle_rope_controller.GetComponent<RopeController> ());
			GameObject ai_front_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.front_ankle.transform.position + offset_rope_position, Quaternion.identity);
			ai_front_ankle_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.front_ankle.transform;
			rope_controllers.Add (ai_front_ankle_rope_controller.GetComponent<RopeController> ());
			// Setting the flag here stops both branches from running again.
			ropes_added = true;
		} else if (!ropes_added && GameObject.FindObjectOfType<Player_PuppetType>()
			&& GameObject.FindObjectOfType<AI_PuppetType>()) {
			// Second branch: the same layout for Player_PuppetType and AI_PuppetType, whose limbs
			// are looked up in limbs by New_BaseCharacter.LimbType.
			Player_PuppetType character = GameObject.FindObjectOfType<Player_PuppetType> ();
			GameObject resource_rope_controller = Resources.Load ("RopeController") as GameObject;
			ObscuredVector3 offset_rope_position = new Vector3 (0, 15, 0);
			GameObject head_rope_controller = GameObject.Instantiate (resource_rope_controller, character.limbs[New_BaseCharacter.LimbType.Head].transform.position + offset_rope_position, Quaternion.identity);
			head_rope_controller.GetComponent<RopeController> ().rope_end = character.limbs[New_BaseCharacter.LimbType.Head].transform;
			rope_controllers.Add (head_rope_controller.GetComponent<RopeController> ());
			GameObject back_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, character.limbs[New_BaseCharacter.LimbType.BackWrist].transform.position + offset_rope_position, Quaternion.identity);
			back_wrist_rope_controller.GetComponent<RopeController> ().rope_end = character.limbs[New_BaseCharacter.LimbType.BackWrist].transform;
			rope_controllers.Add (back_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject front_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, character.limbs[New_BaseCharacter.LimbType.FrontWrist].transform.position + offset_rope_position, Quaternion.identity);
			front_wrist_rope_controller.GetComponent<RopeController> ().rope_end = character.limbs[New_BaseCharacter.LimbType.FrontWrist].transform;
			rope_controllers.Add (front_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject back_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, character.limbs[New_BaseCharacter.LimbType.BackAnkle].transform.position + offset_rope_position, Quaternion.identity);
			back_ankle_rope_controller.GetComponent<RopeController> ().rope_end = character.limbs[New_BaseCharacter.LimbType.BackAnkle].transform;
			rope_controllers.Add (back_ankle_rope_controller.GetComponent<RopeController> ());
			GameObject front_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, character.limbs[New_BaseCharacter.LimbType.FrontAnkle].transform.position + offset_rope_position, Quaternion.identity);
			front_ankle_rope_controller.GetComponent<RopeController> ().rope_end = character.limbs[New_BaseCharacter.LimbType.FrontAnkle].transform;
			rope_controllers.Add (front_ankle_rope_controller.GetComponent<RopeController> ());
			AI_PuppetType ai_character = GameObject.FindObjectOfType<AI_PuppetType> ();
			GameObject ai_head_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.limbs[New_BaseCharacter.LimbType.Head].transform.position + offset_rope_position, Quaternion.identity);
			ai_head_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.limbs[New_BaseCharacter.LimbType.Head].transform;
			rope_controllers.Add (ai_head_rope_controller.GetComponent<RopeController> ());
			GameObject ai_back_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.limbs[New_BaseCharacter.LimbType.BackWrist].transform.position + offset_rope_position, Quaternion.identity);
			ai_back_wrist_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.limbs[New_BaseCharacter.LimbType.BackWrist].transform;
			rope_controllers.Add (ai_back_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject ai_front_wrist_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.limbs[New_BaseCharacter.LimbType.FrontWrist].transform.position + offset_rope_position, Quaternion.identity);
			ai_front_wrist_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.limbs[New_BaseCharacter.LimbType.FrontWrist].transform;
			rope_controllers.Add (ai_front_wrist_rope_controller.GetComponent<RopeController> ());
			GameObject ai_back_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.limbs[New_BaseCharacter.LimbType.BackAnkle].transform.position + offset_rope_position, Quaternion.identity);
			ai_back_ankle_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.limbs[New_BaseCharacter.LimbType.BackAnkle].transform;
			rope_controllers.Add (ai_back_ankle_rope_controller.GetComponent<RopeController> ());
			GameObject ai_front_ankle_rope_controller = GameObject.Instantiate (resource_rope_controller, ai_character.limbs[New_BaseCharacter.LimbType.FrontAnkle].transform.position + offset_rope_position, Quaternion.identity);
			ai_front_ankle_rope_controller.GetComponent<RopeController> ().rope_end = ai_character.limbs[New_BaseCharacter.LimbType.FrontAnkle].transform;
			rope_controllers.Add (ai_front_ankle_rope_controller.GetComponent<RopeController> ());
			ropes_added = true;
		}
	}
}
