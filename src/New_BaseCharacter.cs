using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base of the new game modes' characters: health, limbs, the skill sheet that scales a held weapon, and
/// the damage taken from whatever hits it carrying a DamageInfo.
/// </summary>
public class New_BaseCharacter : MonoBehaviour
{
    #region Enums and Data Structures
    public enum CauseOfHealthModificationType
    {
        Environment,
        Projectile
    }
    public enum LimbType
    {
        Head,
        BackShoulder,
        BackWrist,
        FrontWrist,
        BackAnkle,
        FrontAnkle
    }
    public class SkillValue
    {
        public ObscuredInt current_value;
        public ObscuredInt max_value;
    }
    public class SkillSheet
    {
        public SkillValue weapon_draw_speed;
        public SkillValue projectile_knockback_force;
        public SkillValue projectile_speed;
        public SkillValue fire_rate;
        public SkillValue ammo_capacity;
    }
    public class CharacterInfo
    {
        public ObscuredString name;
        public SkillSheet skill_sheet;
    }
    public class HealthModifyingInfo
    {
        public CauseOfHealthModificationType cause;
        public ObscuredInt amount;
        public CharacterInfo who_caused_it;

        public HealthModifyingInfo(DamageInfo damage_info)
        {
            cause = damage_info.cause;
            amount = damage_info.damage;
            who_caused_it = damage_info.who_created_me;
        }
    }
    #endregion

    #region Variables
    protected const int MAXIMUM_HEALTH = 100;
    protected const float MAXIMUM_CHANCE_OF_JAMMING = 0.2f;
    public event Action<HealthModifyingInfo> onDeath;
    public Action onRunOutOfAmmo;
    public CharacterInfo character_info;
    public Dictionary<LimbType, GameObject> limbs;
    public ObscuredInt health = MAXIMUM_HEALTH;
    public ObscuredBool is_dead;
    public ObscuredBool input_disabled;
    public ObscuredBool has_lost_handheld_item;
    public ObscuredBool has_run_out_of_ammo;
    public ObscuredBool has_jammed_weapon;
    public ObscuredBool is_mirrored;
    public ObscuredBool iks_are_on;
    public ObscuredFloat maximum_fire_rate_duration = 1f;
    public ObscuredFloat minimum_fire_rate_duration = 0.2f;
    public ObscuredFloat calculated_chance_of_jamming;
    public ObscuredFloat calculated_draw_duration = 1f;
    #endregion

    #region Initialization
    protected virtual void Awake()
    {
        limbs = new Dictionary<LimbType, GameObject>();
        foreach (LimbType limb_type in Enum.GetValues(typeof(LimbType)))
        {
            GameObject limb = GameManager.findGameObjectInChildrenAndSelf(gameObject, limb_type.ToString(), true);
            if (limb != null)
            {
                limbs[limb_type] = limb;
            }
        }
        character_info = new CharacterInfo()
        {
            name = PlayerDatabaseUtils.decleanString(PlayerDatabaseUtils.cleanString(gameObject.name)),
            skill_sheet = new SkillSheet()
            {
                weapon_draw_speed = getSkillValue("Weapon Draw Speed"),
                projectile_knockback_force = getSkillValue("Projectile Knockback Force"),
                projectile_speed = getSkillValue("Projectile Speed"),
                fire_rate = getSkillValue("Fire Rate"),
                ammo_capacity = getSkillValue("Ammo Capacity")
            }
        };
        // A character turned to face left is drawn mirrored.
        is_mirrored = transform.localScale.x < 0;
    }
    /// <summary> The skill's value from the points the player owns in it. </summary>
    protected SkillValue getSkillValue(string skill_name)
    {
        return new SkillValue()
        {
            current_value = SkillInventory.owned_skills[skill_name].current_points,
            max_value = SkillInventory.skill_definitions[skill_name].max_points
        };
    }
    #endregion

    #region Weapon
    public void turnOnIKs()
    {
        iks_are_on = true;
    }
    /// <summary> The draw takes minimum_skilled_duration with no skill, maximum_skilled_duration at full
    /// skill, and in between in proportion. </summary>
    public void adjustDrawSpeed(ObscuredFloat minimum_skilled_duration, ObscuredFloat maximum_skilled_duration, ObscuredInt skill, ObscuredInt maximum_skill)
    {
        calculated_draw_duration = minimum_skilled_duration + (maximum_skilled_duration - minimum_skilled_duration) * ((float)skill / maximum_skill);
    }
    /// <summary> A luckier hand jams less: the chance falls from MAXIMUM_CHANCE_OF_JAMMING with no luck to
    /// none at full luck. </summary>
    public void adjustAccuracy()
    {
        calculated_chance_of_jamming = MAXIMUM_CHANCE_OF_JAMMING * (1f - SkillInventory.luck_skill_percentage_filled);
    }
    public void jamWeapon()
    {
        has_jammed_weapon = true;
    }
    /// <summary> Called once the last round is spent and gone. </summary>
    public void runOutOfAmmo()
    {
        has_run_out_of_ammo = true;
    }
    /// <summary> The held item was knocked out of the hand. </summary>
    public virtual void loseHandheldItem(GameObject handheld_item)
    {
        has_lost_handheld_item = true;
    }
    #endregion

    #region Fight
    /// <summary> Lets the character act. </summary>
    public virtual void activateFight()
    {
        input_disabled = false;
    }
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        DamageInfo damage_info = collision.gameObject.GetComponent<DamageInfo>();
        if (is_dead || damage_info == null)
        {
            return;
        }
        // A projectile pushes the character along its flight.
        New_Projectile projectile = collision.gameObject.GetComponent<New_Projectile>();
        VelocityTracker tracker = collision.gameObject.GetComponent<VelocityTracker>();
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (projectile != null && tracker != null && body != null)
        {
            body.AddForce(tracker.velocity.normalized * projectile.knockback_force);
        }
        health = Mathf.Max(0, health - damage_info.damage);
        if (health == 0)
        {
            is_dead = true;
            if (onDeath != null)
            {
                onDeath(new HealthModifyingInfo(damage_info));
            }
        }
    }
    #endregion
}
