using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base of the old game modes' character scripts. A character prefab carries one script per mode and the
/// mode strips the others. Hits by anything carrying a DamageInfo take health; at 0 it is dead.
/// </summary>
public class BaseCharacter : MonoBehaviour
{
	public class CharacterInfo
	{
		public ObscuredString name;
	}

	//================================== Instance Variables ==================================//
	protected const int MAXIMUM_HEALTH = 100;
	public ObscuredBool is_player;
	public ObscuredBool is_dead;
	public ObscuredBool is_fighting;
	public ObscuredInt health = MAXIMUM_HEALTH;
	public CharacterInfo character_info;
	public GameObject head;
	public GameObject back_wrist;
	public GameObject front_wrist;
	public GameObject back_ankle;
	public GameObject front_ankle;


	//================================== Engine Functions ==================================//
	protected virtual void Awake()
	{
		character_info = new CharacterInfo() { name = PlayerDatabaseUtils.decleanString( PlayerDatabaseUtils.cleanString( gameObject.name ) ) };
		head = GameManager.findGameObjectInChildrenAndSelf( gameObject, "Head", true );
		back_wrist = GameManager.findGameObjectInChildrenAndSelf( gameObject, "BackWrist", true );
		front_wrist = GameManager.findGameObjectInChildrenAndSelf( gameObject, "FrontWrist", true );
		back_ankle = GameManager.findGameObjectInChildrenAndSelf( gameObject, "BackAnkle", true );
		front_ankle = GameManager.findGameObjectInChildrenAndSelf( gameObject, "FrontAnkle", true );
	}


	protected virtual void OnCollisionEnter2D( Collision2D collision )
	{
		DamageInfo damage_info = collision.gameObject.GetComponent<DamageInfo>();
		if( is_dead || damage_info == null )
		{
			return;
		}
		health = Mathf.Max( 0, health - damage_info.damage );
		if( health == 0 )
		{
			is_dead = true;
			onDeath();
		}
	}


	//================================== Game Methods ==================================//
	public ObscuredInt getHealth()
	{
		return health;
	}


	/// <summary> Lets the character fight. </summary>
	public void activateFight()
	{
		is_fighting = true;
	}


	/// <summary> What this mode's character does on dying. </summary>
	protected virtual void onDeath()
	{
	}
}
