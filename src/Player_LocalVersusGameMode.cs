using UnityEngine;

/// <summary>
/// A player of the old local versus mode. A touch on its own half of the screen fires the weapon it holds.
/// </summary>
public class Player_LocalVersusGameMode : BaseCharacter
{
	public enum PlayerPosition
	{
		Left,
		Right
	}

	protected const int MAXIMUM_FINGERS = 5;
	public PlayerPosition player_position;
	public GameObject handheld_item;
	public Weapon handheld_item_script;

	void OnEnable()
	{
		// The right player turns to face the left one, so his gun and its launch point are on his left.
		if( player_position == PlayerPosition.Right )
		{
			transform.localScale = new Vector3( -Mathf.Abs( transform.localScale.x ), transform.localScale.y, transform.localScale.z );
		}
	}

	void Update()
	{
		if( is_dead || handheld_item_script == null )
		{
			return;
		}
		for( int finger = 0; finger < MAXIMUM_FINGERS; finger++ )
		{
			bool is_left_half = MobileInput.getTouchPosition( finger ).x < Screen.width / 2f;
			if( MobileInput.getTouchDown( finger ) && is_left_half == ( player_position == PlayerPosition.Left ) )
			{
				handheld_item_script.fire();
			}
		}
	}
}
