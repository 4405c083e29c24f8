using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds the chosen language and its translations, localizes each newly loaded scene and says when it has.
/// </summary>
public class Localizer
{
	public static ObscuredString current_language_name = "US English";
	public static event Action onFinishedLocalizeAll;
	/// <summary> Translations by language, then by table and key; none are shipped, so defaults show. </summary>
	public static Dictionary<string, Dictionary<string, string>> translations = new Dictionary<string, Dictionary<string, string>>();

	/// <summary> The translation of the key in the table for the current language, or the default. </summary>
	public static string getLocalizedString( string table, string key, string default_value )
	{
		Dictionary<string, string> language;
		string translated;
		if( translations.TryGetValue( current_language_name, out language ) && language.TryGetValue( table + "/" + key, out translated ) )
		{
			return translated;
		}
		return default_value;
	}

	public static void localizeScene( Scene scene, LoadSceneMode mode )
	{
		localizeAll();
	}

	/// <summary> Translates every text on screen, keyed by its object's name, then raises onFinishedLocalizeAll. </summary>
	public static void localizeAll()
	{
		foreach( Text text in UnityEngine.Object.FindObjectsOfType<Text>() )
		{
			text.text = getLocalizedString( "UI", text.gameObject.name, text.text );
		}
		if( onFinishedLocalizeAll != null )
		{
			onFinishedLocalizeAll();
		}
	}
}
