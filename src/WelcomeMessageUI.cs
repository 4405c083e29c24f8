/*
 * Welcome-message panel on the main menu whose title and body are set through
 * changeWelcomeMessage. Both buttons switch the main menu to the login panel, and the bottom one
 * also opens its registration tab. The MainMenuUIManager is found among the parents in Start, so
 * the buttons rely on that lookup having run.
 */
using UnityEngine.Networking;
using BestHTTP;
using BestHTTP.JSON.LitJson;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WelcomeMessageUI : MonoBehaviour
{
	//================================== Instance Variables ==================================//
	protected MainMenuUIManager main_menu_ui_manager;

	public Text message_title;
	public Text message_text;


	//================================== Scene Methods ==================================//
	// Use this for initialization
	void Start()
	{
		SuperLogger.Log( "WelcomeMessageUI Start" );
		this.main_menu_ui_manager = this.GetComponentInParent< MainMenuUIManager >();
	}


	//================================== Button Methods ==================================//
	public void bottom_Button()
	{
		this.main_menu_ui_manager.enableUIElement( this.main_menu_ui_manager.login_ui );
		// This runs after enableUIElement, so the registration tab is selected on the login panel
		// that was just enabled.
		this.main_menu_ui_manager.login_ui.GetComponent< LoginUI >().displayRegistrationTab();
	}


	public void close_Button()
	{
		this.main_menu_ui_manager.enableUIElement( this.main_menu_ui_manager.login_ui );
	}


	//================================== Game Methods ==================================//
	public void changeWelcomeMessage( ObscuredString new_message_title, ObscuredString new_message_text )
	{
		this.message_title.text = new_message_title;
		this.message_text.text = new_message_text;
	}
}
