using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds the chosen language, localizes each newly loaded scene and says when it has. No translations are
/// shipped, so every text keeps its default.
/// </summary>
public class Localizer
{
	public static ObscuredString current_language_name = "US English";
	public static event Action onFinishedLocalizeAll;

	/// <summary> The translation of the key in the table for the current language: with none shipped, the default. </summary>
	public static string getLocalizedString( string table, string key, string default_value )
	{
		return default_value;
	}

	public static void localizeScene( Scene scene, LoadSceneMode mode )
	{
		if( onFinishedLocalizeAll != null )
		{
			onFinishedLocalizeAll();
		}
	}
}
