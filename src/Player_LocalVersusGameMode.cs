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
