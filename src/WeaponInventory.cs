using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The weapon in use; it is a prefab of that name. </summary>
public class WeaponInventory
{
	public static ObscuredString current_owned_weapon_name = "S L-58";

	public static GameObject current_owned_weapon_prefab
	{
		get { return Resources.Load( current_owned_weapon_name ) as GameObject; }
	}
}
