using UnityEngine;

/// <summary> Keeps objects across scene loads. </summary>
public class DontDestroyOnLoadManager
{
	public static void DontDestroyOnLoad( GameObject the_game_object )
	{
		Object.DontDestroyOnLoad( the_game_object );
	}
}
