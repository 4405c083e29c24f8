using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game's scene loader: it times every load and tells the game modes when one has finished.
/// </summary>
public class HQHQSceneManager
{
	public class SceneLoad
	{
		public ObscuredString scene_name;
		public DateTime start_time;
		public DateTime end_time;
	}

	public static event Action<SceneLoad> onSceneFinishedLoading;
	public static SceneLoad last_scene_load;

	public static void LoadScene( string scene_name )
	{
		SceneLoad scene_load = new SceneLoad() { scene_name = scene_name, start_time = DateTime.UtcNow };
		SceneManager.LoadScene( scene_name );
		scene_load.end_time = DateTime.UtcNow;
		last_scene_load = scene_load;
		if( onSceneFinishedLoading != null )
		{
			onSceneFinishedLoading( scene_load );
		}
	}

	public static void goToMainMenu()
	{
		LoadScene( "NewMainMenu" );
	}
}
