using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The characters the player has unlocked and the one in use; each is a prefab of that name. </summary>
public class CharacterInventory
{
	public static ObscuredString current_owned_character_name = "Pooli";
	public static List<ObscuredString> unlocked_character_names = new List<ObscuredString>() { "Pooli", "Jessica" };

	public static GameObject current_owned_character_prefab
	{
		get { return Resources.Load( current_owned_character_name ) as GameObject; }
	}

	public static List<ObscuredString> getUnlockedCharactersNames()
	{
		return unlocked_character_names;
	}
}
