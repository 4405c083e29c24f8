/*
 * Game-over panel that stays loaded across scene changes and shows a retry message. Its retry and
 * quit buttons call whatever handlers were assigned to its two delegate fields, and do nothing
 * when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewPuppetMastersGameModeGameOverUI : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	public delegate void RestartTriggeredDelegate();
	public delegate void QuitTriggeredDelegate();

	/// <summary>
	/// Outside code assigns this handler, and retry_Button calls it only when it is non-null.
	/// </summary>
	public RestartTriggeredDelegate onRestartTriggered;
	public QuitTriggeredDelegate onQuitTriggered;

	public Text try_again_text;


	//================================== Engine Functions ==================================//
	void Awake()
	{
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}


	//================================== Setter Methods ==================================//
	public void setTryAgainText( ObscuredString new_text )
	{
		this.try_again_text.text = new_text;
	}


	//================================== Button Methods ==================================//
	public void retry_Button()
	{
		if( this.onRestartTriggered != null )
		{
			this.onRestartTriggered();
		}
	}


	public void quit_Button()
	{
		if( this.onQuitTriggered != null )
		{
			this.onQuitTriggered();
		}
	}
}
