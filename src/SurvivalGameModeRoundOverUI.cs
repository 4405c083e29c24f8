/*
 * Round-over screen that stays loaded across scene changes and waits for a tap on its continue
 * button. Awake finds the button by child name and wires its click to tapToContinue_Button. That
 * method ignores taps while an ad is shown; otherwise it calls any assigned onButtonPress handler
 * and hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SurvivalGameModeRoundOverUI : MonoBehaviour
{
	//================================ Constant Variables ================================//
	protected const string TAP_TO_CONTINUE_BUTTON_OBJECT_NAME = "TapToContinueButton";


	//=========================================== Delegate Declarations ===========================================//
	public delegate void ButtonPressDelegate();


	//================================ Instance Variables ================================//
	protected Button tap_to_continue_button;

	public ButtonPressDelegate onButtonPress;


	//=========================================== Unity Methods ===========================================//
	void Awake()
	{
		Object.DontDestroyOnLoad( this.gameObject );

		//================================ Find Gameobjects ================================//
		GameObject the_game_object;

		the_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
			                                                           TAP_TO_CONTINUE_BUTTON_OBJECT_NAME,
																	   true );
		this.tap_to_continue_button = the_game_object.GetComponent< Button >();
		// The click listener is registered once in Awake, and the lambda lets the button reach the
		// private handler.
		this.tap_to_continue_button.onClick.AddListener( () => this.tapToContinue_Button() );
		//================================ Find Gameobjects ================================//
	}


	//================================ Button Methods ================================//
	void tapToContinue_Button()
	{
		// A tap made while an ad is displayed is dropped entirely, so the panel stays visible and
		// the handler is not called.
		if( AdManager.isDisplayingAd() )
		{
			return;
		}

		if( this.onButtonPress != null )
		{
			this.onButtonPress();
		}

		// The panel hides itself only after the handler returns, so the handler still sees it
		// active.
		this.gameObject.SetActive( false );
	}
}
