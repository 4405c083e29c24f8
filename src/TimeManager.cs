using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Owns Time.timeScale: slow-motion events that ease in, hold for a while in real time and ease out, and
/// the pause.
/// </summary>
public class TimeManager : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	public static TimeManager instance;
	protected ObscuredFloat target_time_scale = 1f;
	protected ObscuredFloat seconds_left;
	protected ObscuredFloat ease_in_speed;
	protected ObscuredFloat ease_out_speed;
	protected ObscuredBool is_changing_time_scale;
	protected ObscuredBool is_paused;


	//================================== Engine Functions ==================================//
	void Awake()
	{
		instance = this;
	}


	void Update()
	{
		if( is_paused || !is_changing_time_scale )
		{
			return;
		}
		// The hold is counted in real time, so a slow motion lasts its duration whatever the scale.
		seconds_left -= Time.unscaledDeltaTime;
		if( seconds_left > 0 )
		{
			Time.timeScale = Mathf.MoveTowards( Time.timeScale, target_time_scale, ease_in_speed * Time.unscaledDeltaTime );
		}
		else
		{
			Time.timeScale = Mathf.MoveTowards( Time.timeScale, 1f, ease_out_speed * Time.unscaledDeltaTime );
			is_changing_time_scale = Time.timeScale != 1f;
		}
	}


	//================================== Game Methods ==================================//
	/// <summary> Eases the time scale to the new value at ease_in_speed per second, holds it for the duration
	/// in real seconds, then eases back to 1 at ease_out_speed. The reason is logged. </summary>
	public void ChangeTimeScale( float new_time_scale, float duration, float the_ease_in_speed, float the_ease_out_speed, string reason )
	{
		Debug.Log( "Time scale " + new_time_scale + " for " + duration + "s: " + reason );
		target_time_scale = new_time_scale;
		seconds_left = duration;
		ease_in_speed = the_ease_in_speed;
		ease_out_speed = the_ease_out_speed;
		is_changing_time_scale = true;
	}


	public void Pause()
	{
		is_paused = true;
		Time.timeScale = 0f;
	}


	public void UnPause()
	{
		is_paused = false;
		Time.timeScale = is_changing_time_scale && seconds_left > 0 ? (float)target_time_scale : 1f;
	}
}
