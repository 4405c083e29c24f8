using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps objects across scene loads and remembers which ones it keeps. Put on a prefab, it keeps that
/// prefab's copies.
/// </summary>
public class DontDestroyOnLoadManager : MonoBehaviour
{
	public static List<GameObject> kept_objects = new List<GameObject>();

	void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
	}

	public static void DontDestroyOnLoad( GameObject the_game_object )
	{
		Object.DontDestroyOnLoad( the_game_object );
		kept_objects.RemoveAll( kept => kept == null );
		kept_objects.Add( the_game_object );
	}
}
