/*
 * Survival-mode overlay that shows duel tokens, reaction time, ammo count and the current duel
 * number in four Text components. Awake looks each one up by child name under this object and then
 * zeroes the token and reaction-time texts. The displayed strings also serve as stored values:
 * getCurrentDuelNumberText and increaseDeulTokensNumberText parse the numbers back out of them.
 * Those reads therefore depend on the matching setters having written plain integers first.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Extensions = BestHTTP.Extensions.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class NewSurvivalGameModeOverlayUI : MonoBehaviour
{
	//================================ Constant Variables ================================//
	protected const string PLAYER_DEUL_TOKENS_TEXT_OBJECT_NAME = "DeulTokensValue";
	protected const string PLAYER_REACTION_TIME_TEXT_OBJECT_NAME = "ReactionTime";
	protected const string AMMO_COUNT_TEXT_OBJECT_NAME = "AmmoValue";
	protected const string CURRENT_DUEL_NUMBER_TEXT_OBJECT_NAME = "CurrentDuelNumber";


	//================================ Instance Variables ================================//
	protected Text deul_tokens_earned_text;
	protected Text reaction_time_text;
	protected Text ammo_count_text;
	protected Text current_duel_number_text;


	//=========================================== Unity Methods ===========================================//
	void Awake()
	{
		Object.DontDestroyOnLoad( this.gameObject );

		///====================================== Assign Gameobjects ======================================///
		GameObject the_game_object;

		// Each lookup searches this object and its children by name, and the result is used
		// without a null check, so each named child needs a Text component.
		the_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
																	   PLAYER_DEUL_TOKENS_TEXT_OBJECT_NAME,
																	   true );
		this.deul_tokens_earned_text = the_game_object.GetComponent< Text >();

		the_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
			                                                           PLAYER_REACTION_TIME_TEXT_OBJECT_NAME,
			                                                           true );
		this.reaction_time_text = the_game_object.GetComponent< Text >();

		the_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
																	   AMMO_COUNT_TEXT_OBJECT_NAME,
																	   true );
		this.ammo_count_text = the_game_object.GetComponent< Text >();
		the_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
			                                                      CURRENT_DUEL_NUMBER_TEXT_OBJECT_NAME,
			                                                      true );
		
		this.current_duel_number_text = the_game_object.GetComponent< Text >();
		///====================================== Assign Gameobjects ======================================///

		//Reset everything in game
		this.setDeulTokenAmountText( 0 );
		this.setReactionTimerText( 0 );
	}


	//================================ Game Methods ================================//
	public void setDeulTokenAmountText( ObscuredInt the_token_amount )
	{
		this.deul_tokens_earned_text.text = the_token_amount.ToString();
	}


	public void setReactionTimerText( ObscuredFloat the_reaction_time )
	{
		// The "0.000" format keeps three decimal places, so 0.2346 shows as "0.235" and 0 as
		// "0.000".
		this.reaction_time_text.text = the_reaction_time.ToString( "0.000" );
	}

	public void setAmmoCountText( ObscuredInt the_ammo_count )
	{
		this.ammo_count_text.text = the_ammo_count.ToString();
	}

	public void setCurrentDuelNumberText( ObscuredInt the_current_duel_number )
	{
		this.current_duel_number_text.text = the_current_duel_number.ToString();
	}

	public ObscuredInt getCurrentDuelNumberText()
	{
		// This reads the duel number back from the displayed text, with 0 passed as the default
		// value to BestHTTP's ToInt32 extension.
		return Extensions.ToInt32( this.current_duel_number_text.text, 0 );
	}

	public void increaseDeulTokensNumberText( ObscuredInt the_amount_of_increase )
	{
		// int.Parse throws if the token text is not a plain integer, so this relies on
		// setDeulTokenAmountText having written it; for example, "3" plus 2 writes "5".
		ObscuredInt current_amount = int.Parse( this.deul_tokens_earned_text.text );
		current_amount += the_amount_of_increase;
		this.setDeulTokenAmountText( current_amount );
	}
}
