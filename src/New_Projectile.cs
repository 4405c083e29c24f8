using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A projectile of the new weapons: it carries its damage and knockback and expires on its first collision,
/// saying what it hit.
/// </summary>
public class New_Projectile : MonoBehaviour
{
	public event Action<GameObject, GameObject> onProjectileExpire;
	public DamageInfo damage_info;
	public ObscuredFloat knockback_force;
	public ObscuredBool is_explosive;
	public ObscuredBool is_razor;
	public ObscuredBool is_ricochetable;
	protected ObscuredBool has_expired;

	void OnCollisionEnter2D( Collision2D collision )
	{
		if( has_expired )
		{
			return;
		}
		has_expired = true;
		if( onProjectileExpire != null )
		{
			onProjectileExpire( gameObject, collision.gameObject );
		}
		Destroy( gameObject );
	}
}
