using System.Collections.Generic;
using UnityEngine;

/// <summary> The characters of the current round, and the stripping of a character down to its body. </summary>
public class CharacterManager
{
	public static List<New_BaseCharacter> new_player_characters = new List<New_BaseCharacter>();
	public static List<New_BaseCharacter> new_ai_characters = new List<New_BaseCharacter>();

	public static void clearCharacterScripts()
	{
		new_player_characters.Clear();
		new_ai_characters.Clear();
	}

	/// <summary> Removes every character script, old or new, so a game mode can add its own. </summary>
	public static void clearAllScriptsFromCharacter( GameObject character )
	{
		foreach( New_BaseCharacter script in character.GetComponents<New_BaseCharacter>() )
		{
			Object.DestroyImmediate( script );
		}
		foreach( BaseCharacter script in character.GetComponents<BaseCharacter>() )
		{
			Object.DestroyImmediate( script );
		}
	}
}
