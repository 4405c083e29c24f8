/*
 * Checks for a jam and for ammo, then spawns the projectile at launch_point. It gives the
 * projectile a DamageInfo of 100 projectile damage and a horizontal velocity signed by the owner's
 * side.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The old modes' duelling gun. Each shot spends a round and sends a projectile that kills outright
/// toward the other side.
/// </summary>
public class Weapon : MonoBehaviour
{
	protected const int PROJECTILE_DAMAGE = 100;
	public ObscuredInt max_ammo_count = 1;
	public ObscuredInt current_ammo_count;
	public ObscuredBool has_weapon_jammed;
	public ObscuredFloat projectile_speed = 20;
	public GameObject projectile_prefab;
	public GameObject launch_point;

	void Awake()
	{
		current_ammo_count = max_ammo_count;
	}

	public void fire()
	{
		if( has_weapon_jammed || current_ammo_count <= 0 )
		{
			return;
		}
		current_ammo_count--;
		Player_LocalVersusGameMode owner = GetComponentInParent<Player_LocalVersusGameMode>();
		// An owner on the Right fires toward -x, and a left owner or no owner fires toward +x, so
		// at speed 20 a right player's shot moves at (-20, 0).
		float direction = owner != null && owner.player_position == Player_LocalVersusGameMode.PlayerPosition.Right ? -1f : 1f;
		GameObject projectile = Instantiate( projectile_prefab, launch_point.transform.position, Quaternion.identity );
		DamageInfo damage_info = projectile.AddComponent<DamageInfo>();
		damage_info.damage = PROJECTILE_DAMAGE;
		damage_info.cause = New_BaseCharacter.CauseOfHealthModificationType.Projectile;
		projectile.GetComponent<Rigidbody2D>().velocity = new Vector2( direction * projectile_speed, 0 );
	}
}
