/*
 * Game-over panel that stays loaded across scene changes and sends its retry and quit buttons
 * straight to the active Puppet Masters game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PuppetMastersGameModeGameOverUI : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	protected PuppetMastersGameMode puppet_masters_game_mode_script;

	public Text try_again_text;


	//================================== Engine Functions ==================================//
	void Awake()
	{
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}


	void Start()
	{
		// The cast yields null when GameManager.game_mode is some other mode type, and both button
		// methods dereference the result, so a PuppetMastersGameMode must be active.
		this.puppet_masters_game_mode_script = GameManager.game_mode as PuppetMastersGameMode;
	}


	//================================== Setter Methods ==================================//
	public void setTryAgainText( ObscuredString new_text )
	{
		this.try_again_text.text = new_text;
	}


	//================================== Button Methods ==================================//
	public void retry_Button()
	{
		this.puppet_masters_game_mode_script.retryGameMode( 0f );
	}


	public void quit_Button()
	{
		this.puppet_masters_game_mode_script.quitGameMode();
	}
}
