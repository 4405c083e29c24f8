using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The damage that this object does to a character it hits, and who made it. </summary>
public class DamageInfo : MonoBehaviour
{
	public New_BaseCharacter.CauseOfHealthModificationType cause;
	public ObscuredInt damage;
	public New_BaseCharacter.CharacterInfo who_created_me;
}
