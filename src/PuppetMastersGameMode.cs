using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The old puppet masters mode in the Theater: the player's puppet against the computer's. The puppets fight
/// once the camera arrives; the game starts, and the overlay shows their health, once the curtains open.
/// </summary>
public class PuppetMastersGameMode : GameMode
{
	protected Player_PuppetMastersGameMode player_script;
	protected AI_PuppetMastersGameMode ai_script;

	public override void initializeGameMode()
	{
		GAME_MODE_TYPE = GameModeType.PuppetMasters;
		OVERLAY_UI_PREFAB_NAME = "PuppetMastersGameModeOverlayUI";
		GAME_OVER_UI_PREFAB_NAME = "PuppetMastersGameModeGameOverUI";
		SHOULD_SAVE_AFTER_LEVEL = false;
		number_of_required_characters = 2;

		base.initializeGameMode();
	}

	protected override void spawnCharacters()
	{
		GameObject left_player = Instantiate( Resources.Load( "Pooli" ) as GameObject, GameObject.Find( "LeftCharacterSpawnPoint" ).transform.position, Quaternion.identity );
		GameObject right_player = Instantiate( Resources.Load( "Jessica" ) as GameObject, GameObject.Find( "RightCharacterSpawnPoint" ).transform.position, Quaternion.identity );
		player_script = keepOnly<Player_PuppetMastersGameMode>( left_player );
		ai_script = keepOnly<AI_PuppetMastersGameMode>( right_player );
		player_script.is_player = true;
		ai_script.is_player = false;

		player_scripts = new List<BaseCharacter>() { player_script };
		ai_scripts = new List<BaseCharacter>() { ai_script };
		character_scripts = new List<BaseCharacter>() { player_script, ai_script };
	}

	/// <summary> Enables the given mode script and removes every other character script. </summary>
	protected T keepOnly<T>( GameObject character ) where T : BaseCharacter
	{
		T kept = character.GetComponent<T>();
		kept.enabled = true;
		foreach( BaseCharacter script in character.GetComponents<BaseCharacter>() )
		{
			if( script != kept )
			{
				DestroyImmediate( script );
			}
		}
		return kept;
	}

	/// <summary> Links the overlay to both puppets and hides its start message. </summary>
	public override void startGameMode()
	{
		base.startGameMode();

		PuppetMastersGameModeOverlayUI overlay = overlay_canvas.GetComponent<PuppetMastersGameModeOverlayUI>();
		overlay.left_player_script = player_script;
		overlay.right_player_script = ai_script;
		overlay.deactivateStartMessageText();
	}

	public void activateFight()
	{
		player_script.activateFight();
		ai_script.activateFight();
	}
}
