using System.Collections.Generic;
using UnityEngine;

/// <summary> Keeps objects across scene loads and remembers which ones it keeps. </summary>
public class DontDestroyOnLoadManager
{
	public static List<GameObject> kept_objects = new List<GameObject>();

	public static void DontDestroyOnLoad( GameObject the_game_object )
	{
		Object.DontDestroyOnLoad( the_game_object );
		kept_objects.RemoveAll( kept => kept == null );
		kept_objects.Add( the_game_object );
	}
}
