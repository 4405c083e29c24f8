using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary> The local versus game-over panel: the winner, restart and quit. </summary>
public class NewLocalVersusGameModeGameOverUI : MonoBehaviour
{
	public event Action onQuit;
	public event Action onRestart;
	public Text winner_text;

	void Awake()
	{
		// Kept alive across the level's reloads.
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}

	public void setWinnerText( string new_text )
	{
		this.winner_text.text = new_text;
	}

	public void restart_Button()
	{
		if( onRestart != null )
		{
			onRestart();
		}
	}

	public void quit_Button()
	{
		if( onQuit != null )
		{
			onQuit();
		}
	}
}
