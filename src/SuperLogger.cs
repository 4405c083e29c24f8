using UnityEngine;

/// <summary> The game's log, which can be switched off as a whole. </summary>
public class SuperLogger
{
	public static bool is_logging = true;

	public static void Log( string message )
	{
		if( is_logging )
		{
			Debug.Log( message );
		}
	}
}
