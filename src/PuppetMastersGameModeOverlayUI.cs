/*
 * Overlay for the Puppet Masters mode that shows a start message and, once the message is hidden,
 * copies the player's and the AI's health into two text fields every frame. The
 * start_message_active flag chooses between blank texts and live values in Update;
 * activateStartMessageText sets it and deactivateStartMessageText clears it. The object stays
 * loaded across scene changes, and Start also caches the current game mode cast to
 * PuppetMastersGameMode, which is null for any other mode.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PuppetMastersGameModeOverlayUI : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	protected PuppetMastersGameMode puppet_masters_game_mode;

	public Text start_message_text;
	public Text left_player_health;
	public Text right_player_health;

	protected ObscuredBool start_message_active;

	public Player_PuppetMastersGameMode left_player_script;
	public AI_PuppetMastersGameMode right_player_script;

	protected NonStaticUIManager ui_manager; //Non-static to allow a new UI manager for each game mode


	//================================== Engine Functions ==================================//
	void Awake()
	{
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}


	void Start()
	{
		this.activateStartMessageText();
		this.puppet_masters_game_mode = GameManager.game_mode as PuppetMastersGameMode;
	}


	void Update()
	{
		// Empty strings hide the health numbers while the start message covers the screen.
		if( this.start_message_active )
		{
			this.setLeftPlayerHealthText( string.Empty );
			this.setRightPlayerHealthText( string.Empty );
		}
		else if( this.left_player_script != null )
		{
			// Health is read through getHealth on each frame, so a change shows on the next
			// Update.
			this.setLeftPlayerHealthText( this.left_player_script.getHealth() );
			this.setRightPlayerHealthText( this.right_player_script.getHealth() );
		}
	}


	//================================== Game Methods ==================================//
	public void activateStartMessageText()
	{
		this.start_message_active = true;
		this.start_message_text.gameObject.SetActive( true );
	}


	public void deactivateStartMessageText()
	{
		// Unlike in the older overlay, there is no early return here, so every call hides the
		// message and reads both player scripts, which must already be assigned.
		this.start_message_active = false;

		this.start_message_text.gameObject.SetActive( false );

		this.setLeftPlayerHealthText( this.left_player_script.getHealth() );
		this.setRightPlayerHealthText( this.right_player_script.getHealth() );
	}


	//================================== Setter Methods ==================================//
	public void setLeftPlayerHealthText( ObscuredInt new_health_amount )
	{
		this.left_player_health.text = new_health_amount.ToString();
	}


	public void setRightPlayerHealthText( ObscuredInt new_health_amount )
	{
		this.right_player_health.text = new_health_amount.ToString();
	}


	public void setLeftPlayerHealthText( ObscuredString new_health_amount )
	{
		this.left_player_health.text = new_health_amount;
	}


	public void setRightPlayerHealthText( ObscuredString new_health_amount )
	{
		this.right_player_health.text = new_health_amount;
	}
}
