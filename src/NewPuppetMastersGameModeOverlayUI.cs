/*
 * Overlay for a two-player puppet match that shows a start message and, once that message is
 * dismissed, copies the left player's and the AI opponent's health into two text fields every
 * frame. One flag decides whether Update blanks the health texts or copies the current values;
 * activateStartMessageText sets it and deactivateStartMessageText clears it.
 * DontDestroyOnLoadManager keeps the object loaded across scene changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewPuppetMastersGameModeOverlayUI : MonoBehaviour
{
	//================================== Inspector Variables ==================================//
	public Text start_message_text;
	public Text left_player_health;
	public Text right_player_health;

	public Player_PuppetType left_player_script;
	public AI_PuppetType right_player_script;

	//================================== Instance Variables ==================================//
	protected ObscuredBool start_message_active;
	protected NonStaticUIManager ui_manager; //Non-static to allow a new UI manager for each game mode


	//================================== Engine Functions ==================================//
	void Awake()
	{
		DontDestroyOnLoadManager.DontDestroyOnLoad( this.gameObject );
	}


	void Start()
	{
		this.activateStartMessageText();
	}


	void Update()
	{
		// While the start message is up, both health texts are blanked every frame, so no numbers
		// show behind it.
		if( this.start_message_active )
		{
			this.setLeftPlayerHealthText( "" );
			this.setRightPlayerHealthText( "" );
		}
		else if( this.left_player_script != null )
		{
			// Update reads health every frame rather than waiting to be told of a change, so the
			// text reflects a new value within one frame.
			this.setLeftPlayerHealthText( this.left_player_script.health );
			this.setRightPlayerHealthText( this.right_player_script.health );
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
		// When the message is already hidden, this returns early, so a repeated call neither
		// touches the message object nor reads the player scripts.
		if( !this.start_message_active )
		{
			return;
		}

		this.start_message_active = false;

		this.start_message_text.gameObject.SetActive( false );

		// The health is written at once instead of on the next Update, so the texts fill in during
		// the same frame the message hides.
		this.setLeftPlayerHealthText( this.left_player_script.health );
		this.setRightPlayerHealthText( this.right_player_script.health );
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
