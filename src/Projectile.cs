using UnityEngine;

/// <summary> The old modes' projectile: it is spent on the first thing it hits. </summary>
public class Projectile : MonoBehaviour
{
	void OnCollisionEnter2D( Collision2D collision )
	{
		Destroy( gameObject );
	}
}
