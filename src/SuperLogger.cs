using UnityEngine;

/// <summary> The game's log. </summary>
public class SuperLogger
{
	public static void Log( string message )
	{
		Debug.Log( message );
	}
}
