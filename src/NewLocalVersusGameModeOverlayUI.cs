using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The local versus overlay: both scores and a quit button. </summary>
public class NewLocalVersusGameModeOverlayUI : MonoBehaviour
{
	public event Action onQuit;
	public Text left_player_score_text;
	public Text right_player_score_text;

	void Awake()
	{
		// Kept alive across the level's reloads.
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}

	public void setLeftPlayerScoreText( ObscuredInt score )
	{
		this.left_player_score_text.text = score.ToString();
	}

	public void setRightPlayerScoreText( ObscuredInt score )
	{
		this.right_player_score_text.text = score.ToString();
	}

	public void quit_Button()
	{
		if( onQuit != null )
		{
			onQuit();
		}
	}
}
