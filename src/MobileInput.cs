using UnityEngine;

/// <summary> Reads the phone's touches. </summary>
public class MobileInput
{
	/// <summary> True in the frame the finger touches the screen. </summary>
	public static bool getTouchDown( int finger_id )
	{
		for( int index = 0; index < Input.touchCount; index++ )
		{
			Touch touch = Input.GetTouch( index );
			if( touch.fingerId == finger_id && touch.phase == TouchPhase.Began )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> Where the finger touches the screen, in pixels. </summary>
	public static Vector2 getTouchPosition( int finger_id )
	{
		for( int index = 0; index < Input.touchCount; index++ )
		{
			if( Input.GetTouch( index ).fingerId == finger_id )
			{
				return Input.GetTouch( index ).position;
			}
		}
		return Vector2.zero;
	}
}
