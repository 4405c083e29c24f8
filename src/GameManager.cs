using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The first scene's persistent object. It keeps the current game modes and the delayed actions, and
/// creates the managers that the rest of the game reaches through their instance.
/// </summary>
public class GameManager : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	public static GameMode game_mode;
	public static NewGameMode new_game_mode;
	public static NewGameMode.GameModeType game_mode_type;
	public static DateTime fire_weapon_date_time;

	protected class DelayedAction
	{
		public float seconds_left;
		public Action action;
	}
	protected static List<DelayedAction> delayed_actions = new List<DelayedAction>();


	//================================== Engine Functions ==================================//
	void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
		game_mode = null;
		new_game_mode = null;
		game_mode_type = NewGameMode.GameModeType.None;
		delayed_actions.Clear();

		createChild( "AudioManager" ).AddComponent<AudioManager>();
		createChild( "TimeManager" ).AddComponent<TimeManager>();
		createChild( "AdManager" ).AddComponent<AdManager>();
		UIManager.fade_image = createChild( "FadeCanvas" ).AddComponent<Image>();
		UIManager.pause_ui = createChild( "PauseUI" );
		UIManager.pause_ui.SetActive( false );

		SceneManager.sceneLoaded += Localizer.localizeScene;
	}


	void Update()
	{
		UIManager.updateFade( Time.deltaTime );
		foreach( DelayedAction delayed in delayed_actions.ToArray() )
		{
			delayed.seconds_left -= Time.deltaTime;
			// Removed before it runs, so an action may queue or clear actions itself.
			if( delayed.seconds_left <= 0 && delayed_actions.Remove( delayed ) )
			{
				delayed.action();
			}
		}
	}


	GameObject createChild( string child_name )
	{
		GameObject child = new GameObject( child_name );
		child.transform.SetParent( this.transform, false );
		return child;
	}


	//================================== Game Methods ==================================//
	/// <summary> Records the chosen mode; a mode with a NewGameMode class gets its object, None drops it. </summary>
	public static void changeGameModeType( NewGameMode.GameModeType the_game_mode_type )
	{
		game_mode_type = the_game_mode_type;
		switch( the_game_mode_type )
		{
			case NewGameMode.GameModeType.PuppetMasters:
				new_game_mode = new GameObject( "NewPuppetMastersGameMode" ).AddComponent<NewPuppetMastersGameMode>();
				break;
			case NewGameMode.GameModeType.LocalVersus:
				new_game_mode = new GameObject( "NewLocalVersusGameMode" ).AddComponent<NewLocalVersusGameMode>();
				break;
			case NewGameMode.GameModeType.Tutorial:
				new_game_mode = new GameObject( "NewTutorialGameMode" ).AddComponent<NewTutorialGameMode>();
				break;
			case NewGameMode.GameModeType.None:
				new_game_mode = null;
				break;
		}
	}


	/// <summary> Runs the action once the given seconds of game time have passed. </summary>
	public static void addAction( float delay, Action action )
	{
		delayed_actions.Add( new DelayedAction() { seconds_left = delay, action = action } );
	}


	/// <summary> Drops every action still waiting. </summary>
	public static void clearActions()
	{
		delayed_actions.Clear();
	}


	/// <summary> The object itself or the first of its descendants with exactly this name. </summary>
	public static GameObject findGameObjectInChildrenAndSelf( GameObject the_game_object, string the_name, bool include_inactive )
	{
		if( !include_inactive && !the_game_object.activeInHierarchy )
		{
			return null;
		}
		if( the_game_object.name == the_name )
		{
			return the_game_object;
		}
		foreach( Transform child in the_game_object.transform )
		{
			GameObject found = findGameObjectInChildrenAndSelf( child.gameObject, the_name, include_inactive );
			if( found != null )
			{
				return found;
			}
		}
		return null;
	}
}
