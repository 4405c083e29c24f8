using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Screen-wide UI: the fade between scenes, the pause button and the message window. The fade canvas and
/// the pause UI are the GameManager's children.
/// </summary>
public class UIManager
{
	//================================== Constant Variables ==================================//
	protected const float FADE_DURATION = 0.5f;
	protected const string MESSAGE_WINDOW_PREFAB_NAME = "MessageWindow";
	protected const string MESSAGE_TEXT_OBJECT_NAME = "MessageText";


	//================================== Instance Variables ==================================//
	public static Image fade_image;
	public static GameObject pause_ui;
	protected static GameObject message_window;
	protected static ObscuredFloat fade_alpha;
	protected static ObscuredFloat fade_target;
	protected static ObscuredBool is_fading;
	protected static Action fade_callback;


	//================================== Fading ==================================//
	/// <summary> Fades the screen to black over game time, then calls back. </summary>
	public static void fadeOutThenCallBack( Action callback )
	{
		startFade( 1f, callback );
	}


	/// <summary> Fades the screen back in over game time, then calls back. </summary>
	public static void fadeInThenCallBack( Action callback )
	{
		startFade( 0f, callback );
	}


	protected static void startFade( float target, Action callback )
	{
		fade_target = target;
		fade_callback = callback;
		is_fading = true;
	}


	/// <summary> Moves the fade on by the frame's time; the GameManager calls it every frame. </summary>
	public static void updateFade( float delta_time )
	{
		if( !is_fading )
		{
			return;
		}
		fade_alpha = Mathf.MoveTowards( fade_alpha, fade_target, delta_time / FADE_DURATION );
		if( fade_image != null )
		{
			fade_image.color = new Color( 0, 0, 0, fade_alpha );
		}
		if( fade_alpha == fade_target )
		{
			// Cleared before the call, so the callback may start the next fade.
			is_fading = false;
			Action callback = fade_callback;
			fade_callback = null;
			if( callback != null )
			{
				callback();
			}
		}
	}


	/// <summary> The scenes here show no experience bar, so there is no reward slide to stop. </summary>
	public static void cancelExperienceBarRewardDisplay()
	{
	}


	//================================== Windows ==================================//
	public static void enablePauseUI()
	{
		if( pause_ui != null )
		{
			pause_ui.SetActive( true );
		}
	}


	public static void disablePauseUI()
	{
		if( pause_ui != null )
		{
			pause_ui.SetActive( false );
		}
	}


	/// <summary> Shows the message window with the given text. </summary>
	public static void enableMessageWindow( ObscuredString message )
	{
		if( message_window == null )
		{
			message_window = UnityEngine.Object.Instantiate( Resources.Load( MESSAGE_WINDOW_PREFAB_NAME ) as GameObject );
			UnityEngine.Object.DontDestroyOnLoad( message_window );
		}
		message_window.SetActive( true );
		GameManager.findGameObjectInChildrenAndSelf( message_window, MESSAGE_TEXT_OBJECT_NAME, true ).GetComponent<Text>().text = message;
	}
}
