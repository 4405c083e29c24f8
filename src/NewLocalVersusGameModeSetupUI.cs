using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> Picks the score limit of a local versus match; confirming hands it on and closes the panel. </summary>
public class NewLocalVersusGameModeSetupUI : MonoBehaviour
{
	public event Action<ObscuredInt> onConfirm;
	public Text score_limit_text;
	public ObscuredInt score_limit = 3;

	void Awake()
	{
		// Kept alive across the level's reloads.
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}

	void OnEnable()
	{
		this.score_limit_text.text = score_limit.ToString();
	}

	public void increase_Button()
	{
		score_limit++;
		this.score_limit_text.text = score_limit.ToString();
	}

	public void decrease_Button()
	{
		if( score_limit > 1 )
		{
			score_limit--;
		}
		this.score_limit_text.text = score_limit.ToString();
	}

	public void confirm_Button()
	{
		if( onConfirm != null )
		{
			onConfirm( score_limit );
		}
		this.gameObject.SetActive( false );
	}
}
