using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A shooting player. A touch starts aiming its weapon; in local play each player takes the touches on its
/// own half of the screen.
/// </summary>
public class New_Player_ShootingType : New_BaseCharacter
{
    protected const int MAXIMUM_FINGERS = 5;
    public event Action<GameObject> onDisarmed;
    public ObscuredBool IS_FOR_LOCAL_PLAY;
    public GameObject handheld_item;
    protected New_HandheldItem handheld_item_script;

    void OnEnable()
    {
        // A player standing right of the other turns to face him, so his weapon aims and fires left.
        foreach (New_Player_ShootingType other in FindObjectsOfType<New_Player_ShootingType>())
        {
            if (other.transform.position.x < transform.position.x)
            {
                is_mirrored = true;
            }
        }
    }

    void Update()
    {
        if (input_disabled || is_dead || has_lost_handheld_item || handheld_item_script == null)
        {
            return;
        }
        for (int finger = 0; finger < MAXIMUM_FINGERS; finger++)
        {
            if (MobileInput.getTouchDown(finger) && isOwnTouch(MobileInput.getTouchPosition(finger)))
            {
                handheld_item_script.beginAiming();
                return;
            }
        }
    }

    protected bool isOwnTouch(Vector2 touch_position)
    {
        if (!IS_FOR_LOCAL_PLAY)
        {
            return true;
        }
        float middle = Camera.main != null ? Camera.main.transform.position.x : 0f;
        return (touch_position.x < Screen.width / 2f) == (transform.position.x < middle);
    }

    /// <summary> Puts a copy of the item in the character's hands. </summary>
    public void instantiateHandheldItem(GameObject handheld_item_prefab)
    {
        handheld_item = Instantiate(handheld_item_prefab, transform);
        handheld_item_script = handheld_item.GetComponent<New_HandheldItem>();
    }

    public void setInfiniteAmmo()
    {
        ((New_Weapon)handheld_item_script).has_infinite_ammo = true;
    }

    public void maxOutStats()
    {
        SkillSheet sheet = character_info.skill_sheet;
        foreach (SkillValue value in new[] { sheet.weapon_draw_speed, sheet.projectile_knockback_force, sheet.projectile_speed, sheet.fire_rate, sheet.ammo_capacity })
        {
            value.current_value = value.max_value;
        }
    }

    public override void loseHandheldItem(GameObject lost_item)
    {
        base.loseHandheldItem(lost_item);
        if (onDisarmed != null)
        {
            onDisarmed(lost_item);
        }
    }
}
