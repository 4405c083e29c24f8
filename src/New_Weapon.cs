/*
 * Drives a character-held ranged weapon from setup to shot. Awake resolves the weapon's name and
 * parents muzzle smoke and flash objects to the launch point. Start scales ammo capacity,
 * knockback force, projectile speed, fire rate and ground-collision fire chance from the owner's
 * skill sheet, then hangs the weapon below the back shoulder. While is_aiming is set, each Update
 * counts firerate_timer down and calls aim(), which lerps the weapon to the aim goal over the draw
 * duration and then calls launchProjectile. launchProjectile checks for a jam and for ammo, spawns
 * the projectiles, starts recoil and spends ammo, and recoil() eases the weapon back to the aim
 * goal over later frames.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class New_Weapon : New_HandheldItem {
    /// <summary>
    /// Set once in Awake from the GameObject's name, and used by getRagdollShotReward as its lookup
    /// key.
    /// </summary>
    private ObscuredString weapon_name = string.Empty;    
    /// <summary>
    /// While true, recoil() returns at once; beginRecoil clears it and recoil() sets it again when
    /// the recoil time is used up.
    /// </summary>
    protected ObscuredBool is_recoil_done = true;
    [SerializeField]
    protected ObscuredInt amount_of_projectiles_per_shot = 1;
    [SerializeField]
    protected AudioClip fire_sound;
    [SerializeField]
    protected AudioClip reload_sound;
    [SerializeField]
    protected ObscuredFloat fire_after_ground_collision_chance = 0.1f;  
    [SerializeField]
    protected ObscuredFloat launch_point_offset = 0;
    /// <summary>
    /// Each min/max pair is interpolated linearly by skill ratio: skill 5 of 10 gives 350 + (980 -
    /// 350) * 0.5 = 665.
    /// </summary>
    private const float MINIMUM_PROJECTILE_KNOCKBACK_FORCE = 350;
    private const float MAXIMUM_PROJECTILE_KNOCKBACK_FORCE = 980;
    private const float MINIMUM_PROJECTILE_SPEED = 350;
    private const float MAXIMUM_PROJECTILE_SPEED = 980;
    /// <summary>
    /// Only the maximum is read; adjustAmmoMax adds up to half of the base capacity at full skill.
    /// </summary>
    private const float MINIMUM_AMMO_INCREASE = 0.0f;
    private const float MAXIMUM_AMMO_INCREASE = 0.5f;
    private const float MAXIMUM_FIRE_AFTER_GROUND_COLLISION_CHANCE = 0.1f;
    /// <summary>
    /// Grows in place in adjustAmmoMax, so each extra call raises it again from the already raised
    /// value.
    /// </summary>
    public ObscuredInt max_ammo_count = 6;
    public ObscuredInt current_ammo_count;
    [HideInInspector]
    public ObscuredBool has_weapon_jammed = false;
    public ObscuredBool has_explosive_ammo = false, has_razor_ammo = false, has_ricochet_ammo = false;
    public ObscuredBool has_infinite_ammo = false;
    /// <summary>
    /// Decremented by deltaTime every Update; aim() fires only once it is below zero, and then
    /// resets it to fire_rate.
    /// </summary>
    public ObscuredFloat firerate_timer;
    public ObscuredFloat projectiles_spread_angle;
    public ObscuredFloat projectile_speed;
    /// <summary>
    /// Makes the AI jam roll happen at most once while it stays true; nothing here resets it.
    /// </summary>
    public ObscuredBool jam_check_is_done;
    protected ObscuredFloat ai_automatic_weapon_shooting_timer_reset = 0.01f;
    /// <summary>
    /// Replaced with a fresh list at the start of each launchProjectile and filled by
    /// instantiateProjectile.
    /// </summary>
    List < Collider2D > new_projectiles_colliders = new List < Collider2D > ();
    /// <summary>
    /// Every spawned projectile is appended; this class never removes entries.
    /// </summary>
    public List < GameObject > active_projectiles = new List < GameObject > ();
    public ObscuredBool here_is_johnny;
    protected ObscuredVector2 random_recoil_force_vector;
    protected ObscuredFloat random_recoil_angle;
    protected ObscuredFloat ai_automatic_weapon_shooting_timer;
    /// <summary>
    /// Added to every projectile's launch force; it keeps its last value when no object named Truck
    /// exists.
    /// </summary>
    protected ObscuredFloat truck_speed;
    protected GameObject muzzle_flash_light_prefab, muzzle_flash_light;
    protected GameObject muzzle_smoke_particles_prefab, muzzle_smoke_particles;
    protected GameObject explosive_projectile_trigger_prefab;

    public ObscuredBool has_ammo {
        get {
            return hasAmmo();
        }
    }

    /// <summary>
    /// The smoke and flash are children of the launch point so they follow it. launchProjectile
    /// uses the smoke object without a null check, so the GunSmoke resource must load.
    /// </summary>
    public override void Awake() {
        base.Awake();
        // The name passes through cleanString and then decleanString before being stored, and the
        // switch in getRagdollShotReward compares against the result.
        weapon_name = PlayerDatabaseUtils.cleanString(gameObject.name);
        weapon_name = PlayerDatabaseUtils.decleanString(weapon_name);
        ai_automatic_weapon_shooting_timer = ai_automatic_weapon_shooting_timer_reset;
        explosive_projectile_trigger_prefab = Resources.Load("ExplosiveProjectileTriggerObject") as GameObject;
        muzzle_smoke_particles_prefab = Resources.Load < GameObject > ("GunSmoke");
        if (muzzle_smoke_particles_prefab) {
            muzzle_smoke_particles = Instantiate(muzzle_smoke_particles_prefab, launch_point_game_object.transform);
            muzzle_smoke_particles.transform.localPosition = new Vector3(0, 0, -8);            
        }
        muzzle_flash_light_prefab = Resources.Load < GameObject > ("GunFlashLight");
        if (muzzle_flash_light_prefab) {
            muzzle_flash_light = Instantiate(muzzle_flash_light_prefab, launch_point_game_object.transform);
            muzzle_flash_light.transform.localPosition = new Vector3(0, 0, -9);
            // The flash starts hidden. launchProjectile turns it on and the next Update turns it
            // off, so it shows for about one frame per shot.
            muzzle_flash_light.SetActive(false);
        }
    }

    public override void Start() {
        base.Start();
        // A weapon without a character, or whose character has input disabled, switches itself off
        // here and skips all skill scaling.
        if (character_script == null || character_script.input_disabled) {
            this.enabled = false;
            return;
        }        
        if (has_infinite_ammo) {
            // 99 also bypasses adjustAmmoMax, and launchProjectile never decrements while infinite
            // ammo is set.
            current_ammo_count = 99;
        } else {
            adjustAmmoMax();
        }
        is_aiming = false;
        initial_aim_goal_object.transform.position = transform.position;
        aim_goal_object.transform.position = transform.position;
        if (!doesnt_require_character) {
            setUpRadius();
            // Rest pose: pointing at 270 degrees, with the weapon placed radius units below the
            // back shoulder.
            transform.eulerAngles = new Vector3(0, 0, 270);
            transform.position = new Vector2(character_script.limbs[New_BaseCharacter.LimbType.BackShoulder].transform.position.x, character_script.limbs[New_BaseCharacter.LimbType.BackShoulder].transform.position.y - radius);
            character_script.turnOnIKs();
            moveCharacterIKAndBones();
            if (character_script is AI_ShootingType) {
                handheldItemEnableOrDisable(false);
            }
            // Players and AI get separate draw-duration bounds, both scaled by the same
            // weapon_draw_speed skill.
            if (character_script is New_Player_ShootingType) {
                character_script.adjustDrawSpeed(player_minimum_skilled_draw_duration, player_maximum_skilled_draw_duration, character_script.character_info.skill_sheet.weapon_draw_speed.current_value, character_script.character_info.skill_sheet.weapon_draw_speed.max_value);
            } else {
                character_script.adjustDrawSpeed(ai_minimum_skilled_draw_duration, ai_maximum_skilled_draw_duration, character_script.character_info.skill_sheet.weapon_draw_speed.current_value, character_script.character_info.skill_sheet.weapon_draw_speed.max_value);
            }
            character_script.adjustAccuracy();
            adjustProjectileKnockbackForce(character_script.character_info.skill_sheet.projectile_knockback_force.current_value, character_script.character_info.skill_sheet.projectile_knockback_force.max_value);
            adjustProjectileSpeed(character_script.character_info.skill_sheet.projectile_speed.current_value, character_script.character_info.skill_sheet.projectile_speed.max_value);
            // The maximum duration comes first because adjustFireRate starts from it and
            // subtracts, so more skill means a shorter delay.
            adjustFireRate(character_script.maximum_fire_rate_duration, character_script.minimum_fire_rate_duration, character_script.character_info.skill_sheet.fire_rate.current_value, character_script.character_info.skill_sheet.fire_rate.max_value);
            adjustFireAfterGroundCollisionChance();
        }        
    }

    public virtual void Update() {
        // This runs each frame and disables the weapon as soon as it is no longer under any
        // New_BaseCharacter.
        if (GetComponentInParent < New_BaseCharacter > () == null) {
            this.enabled = false;
            return;
        }
        firerate_timer = firerate_timer - Time.deltaTime;
        if (muzzle_flash_light) {
            muzzle_flash_light.SetActive(false);
        }
        // Aiming and recoil stop once the character has lost the item or died, leaving the weapon
        // where it last was.
        if (!doesnt_require_character && !character_script.has_lost_handheld_item && !character_script.is_dead) {
            aim();
            recoil();
        }
        // The z value is pinned to 0.15 every frame, whatever aim or recoil did to it.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0.15f);
        // When an object named Truck exists, it must have a Rigidbody2D; its speed is sampled
        // every frame.
        if (GameObject.Find("Truck")) {
            truck_speed = GameObject.Find("Truck").GetComponent<Rigidbody2D>().velocity.magnitude;
        }
    }

    #region OPERATIONS

    /// <summary>
    /// Example: skill 3 of 6 gives 350 + 630 * 0.5 = 665. The integer skills are turned into floats
    /// first so the ratio doesn't truncate to 0.
    /// </summary>
    protected virtual void adjustProjectileKnockbackForce(ObscuredInt the_projectile_force_skill, ObscuredInt the_maximum_projectile_skill) {
        force = MINIMUM_PROJECTILE_KNOCKBACK_FORCE;
        ObscuredFloat the_projectile_force_skill_float = the_projectile_force_skill;
        ObscuredFloat the_maximum_projectile_skill_float = the_maximum_projectile_skill;
        ObscuredFloat the_projectile_force_skill_decimal = the_projectile_force_skill_float / the_maximum_projectile_skill_float;
        ObscuredFloat total_projectile_knockback_force = MAXIMUM_PROJECTILE_KNOCKBACK_FORCE - MINIMUM_PROJECTILE_KNOCKBACK_FORCE;
        force += total_projectile_knockback_force * the_projectile_force_skill_decimal;
    }

    protected virtual void adjustProjectileSpeed(ObscuredInt the_projectile_speed_skill, ObscuredInt the_maximum_projectile_speed_skill) {
        projectile_speed = MINIMUM_PROJECTILE_SPEED;
        ObscuredFloat the_projectile_speed_skill_float = the_projectile_speed_skill;
        ObscuredFloat the_maximum_speed_skill_float = the_maximum_projectile_speed_skill;
        ObscuredFloat the_projectile_speed_skill_decimal = the_projectile_speed_skill_float / the_maximum_speed_skill_float;
        ObscuredFloat total_projectile_speed = MAXIMUM_PROJECTILE_SPEED - MINIMUM_PROJECTILE_SPEED;
        projectile_speed += total_projectile_speed * the_projectile_speed_skill_decimal;
    }

    /// <summary>
    /// Example: durations 1.0 and 0.2 with skill 5 of 10 give 1.0 - 0.8 * 0.5 = 0.6 seconds between
    /// shots.
    /// </summary>
    protected virtual void adjustFireRate(ObscuredFloat the_maximum_fire_rate_duration, ObscuredFloat the_minimum_fire_rate_duration, ObscuredInt the_fire_rate_skill, ObscuredInt the_maximum_fire_rate_skill) {
        fire_rate = the_maximum_fire_rate_duration;
        ObscuredFloat the_fire_rate_skill_float = the_fire_rate_skill;
        ObscuredFloat the_maximum_fire_rate_skill_float = the_maximum_fire_rate_skill;
        ObscuredFloat the_fire_rate_skill_decimal = the_fire_rate_skill_float / the_maximum_fire_rate_skill_float;
        ObscuredFloat total_fire_rate = the_maximum_fire_rate_duration - the_minimum_fire_rate_duration;
        fire_rate -= total_fire_rate * the_fire_rate_skill_decimal;
    }

    /// <summary>
    /// The chance is 0.1 * (1 - luck). Luck 0.5 gives 0.05, and luck of 0.99 or more gives exactly
    /// 0.
    /// </summary>
    protected virtual void adjustFireAfterGroundCollisionChance() {        
        if (SkillInventory.luck_skill_percentage_filled >= 0.99f) {
            fire_after_ground_collision_chance = 0;
        } else {
            fire_after_ground_collision_chance = MAXIMUM_FIRE_AFTER_GROUND_COLLISION_CHANCE;
            fire_after_ground_collision_chance -= fire_after_ground_collision_chance * SkillInventory.luck_skill_percentage_filled;
        }        
    }

    /// <summary>
    /// Example: a base of 6 with skill 10 of 20 adds ceil(6 * 0.5 * 0.5) = 2, for 8 rounds. Because
    /// of Math.Ceiling, any nonzero skill adds at least one round. It also refills
    /// current_ammo_count.
    /// </summary>
    protected virtual void adjustAmmoMax() {
        ObscuredFloat ammo_skill_float = character_script.character_info.skill_sheet.ammo_capacity.current_value;
        ObscuredFloat max_ammo_skill_float = character_script.character_info.skill_sheet.ammo_capacity.max_value;
        ObscuredFloat ammo_skill_decimal = ammo_skill_float / max_ammo_skill_float;
        ObscuredFloat total_ammo_increase = MAXIMUM_AMMO_INCREASE;
        // Single-round weapons get triple the bonus: at full skill, ceil(1 * 0.5 * 1 * 3) = 2
        // extra rounds, for 3 in total.
        int multiplier = max_ammo_count == 1 ? 3 : 1;
        max_ammo_count += (int) Math.Ceiling(max_ammo_count * total_ammo_increase * ammo_skill_decimal * multiplier);
        current_ammo_count = max_ammo_count;
    }

    protected virtual void spawnProjectileWaste() {
        if (projectile_waste_prefab) {
            ObscuredVector3 spawn_pos = projectile_waste_spawn_point_game_object.transform.position;
            Instantiate(projectile_waste_prefab, spawn_pos, Quaternion.identity);
        }
    }

    /// <summary>
    /// The order matters: jam first, then empty magazine, then firing. Weapons that need no
    /// character skip both checks and fire whatever the ammo count.
    /// </summary>
    public virtual void launchProjectile() {
        if (!doesnt_require_character) {
            // Only AI characters roll for a jam, and only once; a roll at or below
            // calculated_chance_of_jamming jams the weapon.
            if (!jam_check_is_done && character_script is AI_ShootingType) {
                ObscuredFloat jam_check = UnityEngine.Random.Range(0f, 1f);
                jam_check_is_done = true;
                has_weapon_jammed = jam_check <= character_script.calculated_chance_of_jamming;
                Debug.Log("has_weapon_jammed = " + has_weapon_jammed);
            }
            if (has_weapon_jammed) {
                gameObject.GetComponent<AudioSource>().outputAudioMixerGroup = AudioManager.instance.getAudioMixer(AudioManager.SoundType.Sound).outputAudioMixerGroup;
                AudioManager.instance.playSound(gameObject, jammed_sound, true, true);
                // For a player, has_weapon_jammed has to be set outside this method; this branch
                // only records that the check happened.
                if (!jam_check_is_done && character_script is New_Player_ShootingType) {
                    jam_check_is_done = true;
                }
                character_script.jamWeapon();
                return;
            } else if (current_ammo_count <= 0) {
                gameObject.GetComponent<AudioSource>().outputAudioMixerGroup = AudioManager.instance.getAudioMixer(AudioManager.SoundType.Sound).outputAudioMixerGroup;
                AudioManager.instance.playSound(gameObject, jammed_sound, true, true);
                if (character_script.onRunOutOfAmmo != null) {
                    character_script.onRunOutOfAmmo();
                }
                return;
            }
        }
        // A new list for each shot, so it only ever holds the colliders from this volley.
        new_projectiles_colliders = new List < Collider2D > ();
        for (int index = 0; index < amount_of_projectiles_per_shot; index++) {
            instantiateProjectile(index, launch_point_game_object);
            if (additional_launch_point_game_object != null) {
                instantiateProjectile(index, additional_launch_point_game_object);
            }
        }
        muzzle_smoke_particles.GetComponent<ParticleSystem>().Play();
        if (GetComponent < Animator > ()) {
            GetComponent < Animator > ().Play("Shooting", 0, 0);
        }
        gameObject.GetComponent<AudioSource>().outputAudioMixerGroup = AudioManager.instance.getAudioMixer(AudioManager.SoundType.Sound).outputAudioMixerGroup;
        AudioManager.instance.playSound(gameObject, fire_sound, true, true);
        instantiateParticleEffects();
        if (!doesnt_require_character) {
            // Throwables skip the muzzle flash but still recoil.
            if (!(this is New_Throwable)) {
                muzzle_flash_light.SetActive(true);
            }
            beginRecoil();
        }
        // Non-player automatic weapons drop both draw duration and fire_rate to 0.05, replacing
        // the values set from skills in Start.
        if (!(character_script is New_Player_ShootingType) && is_automatic) {
            character_script.calculated_draw_duration = 0.05f;
            fire_rate = 0.05f;
        }
        if (!has_infinite_ammo) {
            current_ammo_count--;
        }
        // Empty after this shot: the callback fires now rather than on the next trigger pull,
        // which would hit the empty branch above.
        if (current_ammo_count <= 0 && character_script.onRunOutOfAmmo != null) {
            character_script.onRunOutOfAmmo();
        }
        // Cleared so aim() won't fire again until something sets is_aiming back on.
        is_aiming = false;
    }

    /// <summary>
    /// Every projectile gets a DamageInfo of 10 credited to the owner. DestroyImmediate removes any
    /// Projectile component at once, so it is gone before New_Projectile is configured.
    /// </summary>
    protected virtual GameObject instantiateProjectile(int index, GameObject launch_point_object) {
        GameObject new_projectile = Instantiate(projectile_prefab, launch_point_object.transform.position + (Vector3) (Vector2) getLaunchPointOffset(), transform.rotation);
        new_projectile.AddComponent < VelocityTracker > ();
        DamageInfo new_damage_info = new_projectile.AddComponent < DamageInfo > ();
        new_damage_info.damage = 10;
        new_damage_info.cause = New_BaseCharacter.CauseOfHealthModificationType.Projectile;
        new_damage_info.who_created_me = character_script.character_info;        
        DestroyImmediate(new_projectile.GetComponent < Projectile > ());
        if (new_projectile.GetComponent < New_Projectile > ()) {
            new_projectile.GetComponent<New_Projectile>().damage_info = new_damage_info;
            new_projectile.GetComponent < New_Projectile > ().knockback_force = force;            
            if (has_explosive_ammo) {
                makeProjectileExplosive(new_projectile);
            }
            if (has_razor_ammo) {
                makeProjectileRazor(new_projectile);
            }
            if (has_ricochet_ammo) {
                makeProjectileRicochet(new_projectile);
            }
            new_projectiles_colliders.Add(new_projectile.GetComponent < Collider2D > ());
            if (here_is_johnny) {
                new_projectile.GetComponent < SpriteRenderer >().sortingLayerName = "Character";
                new_projectile.GetComponent < SpriteRenderer >().sortingLayerID = 19;
            }
            // Ammo is decremented only after spawning, so a count of 1 or less here marks the
            // final round. When that projectile expires, onLastProjectileExpired runs.
            if (current_ammo_count <= 1) {
                new_projectile.GetComponent<New_Projectile>().onProjectileExpire += onLastProjectileExpired;
            }
        }
        // The spread is a uniform random angle in [-spread, spread] degrees added to the weapon's
        // z rotation.
        new_projectile.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + UnityEngine.Random.Range(-projectiles_spread_angle, projectiles_spread_angle));
        // With spread, the force follows the projectile's own rotated right axis and assumes a
        // root Rigidbody2D. Without spread, it follows the launch point's right axis, falling back
        // to a child Rigidbody2D.
        if (projectiles_spread_angle != 0) {
            new_projectile.GetComponent < Rigidbody2D > ().AddForce(new_projectile.transform.TransformDirection(Vector2.right) * (projectile_speed + truck_speed));
        } else if (new_projectile.GetComponent < Rigidbody2D > ()) {
            new_projectile.GetComponent < Rigidbody2D > ().AddForce(launch_point_object.transform.TransformDirection(Vector2.right) * (projectile_speed + truck_speed));
        } else if (new_projectile.GetComponentInChildren < Rigidbody2D > ()) {
            new_projectile.GetComponentInChildren < Rigidbody2D > ().AddForce(launch_point_object.transform.TransformDirection(Vector2.right) * (projectile_speed + truck_speed));
        }
        // This runs after the force is applied, so the sprite lines up with the launch point while
        // the velocity keeps the spread direction.
        new_projectile.transform.rotation = launch_point_object.transform.rotation;
        GameManager.fire_weapon_date_time = DateTime.Now;
        active_projectiles.Add(new_projectile);
        return new_projectile;
    }

    /// <summary>
    /// Each axis is drawn separately, so the offset falls within a square, not a circle.
    /// </summary>
    public ObscuredVector2 getLaunchPointOffset() {
        return new Vector2(UnityEngine.Random.Range(-launch_point_offset, launch_point_offset), UnityEngine.Random.Range(-launch_point_offset, launch_point_offset));
    }

    /// <summary>
    /// Restores capacity without rescaling; max_ammo_count already holds the skill bonus.
    /// </summary>
    public void restock() {
        if (has_infinite_ammo) {
            current_ammo_count = 99;
        } else {
            current_ammo_count = max_ammo_count;
        }
    }

    #endregion OPERATIONS

    #region Aiming

    /// <summary>
    /// Progress is current_aim_time / calculated_draw_duration. With a 0.5 s draw, after 0.25 s the
    /// weapon is halfway. Lerp clamps at 1, so it holds at the goal until firerate_timer runs out.
    /// </summary>
    public virtual void aim() {
        if (!is_aiming) {
            return;
        }
        current_aim_time += Time.deltaTime;
        Debug.DrawLine(launch_point_game_object.transform.position, aim_point_object.transform.position, Color.red);
        transform.position = Vector3.Lerp(initial_aim_goal_object.transform.position, aim_goal_object.transform.position,
            current_aim_time / character_script.calculated_draw_duration);
        transform.rotation = Quaternion.Lerp(initial_aim_goal_object.transform.rotation, aim_goal_object.transform.rotation,
            current_aim_time / character_script.calculated_draw_duration);
        if ((current_aim_time / character_script.calculated_draw_duration) >= 1 && firerate_timer < 0) {
            firerate_timer = fire_rate;
            is_aiming = false;            
            launchProjectile();
        }
    }

    #endregion

    #region Recoil

    /// <summary>
    /// Translate works in local space: x is pushed backwards by between min/100 and max/100, and y
    /// lifts by the same range. The kick rotates around the close grab point when there is one,
    /// otherwise around the far one.
    /// </summary>
    public virtual void beginRecoil() {
        current_recoil_time = 0.0f;        
        if (character_script && !character_script.has_lost_handheld_item) {
            transform.Translate(new Vector2(UnityEngine.Random.Range(-min_recoil_force / 100, -max_recoil_force / 100),
                UnityEngine.Random.Range(min_recoil_force / 100, max_recoil_force / 100)));
            if (!character_script.is_mirrored) {
                if (close_grab_point_game_object) {
                    transform.RotateAround(close_grab_point_game_object.transform.position, Vector3.forward, UnityEngine.Random.Range(min_recoil_angle, max_recoil_angle));
                } else {
                    transform.RotateAround(far_grab_point_game_object.transform.position, Vector3.forward, UnityEngine.Random.Range(min_recoil_angle, max_recoil_angle));
                }
            } else {
                if (close_grab_point_game_object) {
                    // When mirrored, the angle range is negated so the muzzle still kicks upward
                    // on screen.
                    transform.RotateAround(close_grab_point_game_object.transform.position, Vector3.forward, UnityEngine.Random.Range(min_recoil_angle * -1, max_recoil_angle * -1));
                } else {
                    transform.RotateAround(far_grab_point_game_object.transform.position, Vector3.forward, UnityEngine.Random.Range(min_recoil_angle * -1, max_recoil_angle * -1));
                }
            }
        }
        // Set even when no kick was applied, so recoil() still eases the weapon to the aim goal.
        is_recoil_done = false;
    }

    /// <summary>
    /// The start pose is reset to the current transform every frame, so each step covers a growing
    /// fraction of the remaining distance. It is an easing curve, not a linear path, and it snaps
    /// to the goal once the duration is reached.
    /// </summary>
    protected void recoil() {
        if (is_recoil_done) {
            return;
        }
        current_recoil_time += Time.deltaTime;
        initial_recoil_goal_object.transform.rotation = transform.rotation;
        initial_recoil_goal_object.transform.position = transform.position;
        if ((current_recoil_time / recoil_duration) >= 1) {
            is_recoil_done = true;
            transform.position = aim_goal_object.transform.position;
            transform.rotation = aim_goal_object.transform.rotation;
        } else {
            transform.position = Vector3.Lerp(initial_recoil_goal_object.transform.position, aim_goal_object.transform.position,
                current_recoil_time / recoil_duration);
            transform.rotation = Quaternion.Lerp(initial_recoil_goal_object.transform.rotation, aim_goal_object.transform.rotation,
                current_recoil_time / recoil_duration);
        }

    }

    /// <summary>
    /// These three helpers require a New_Projectile component; instantiateProjectile only calls
    /// them after checking for one.
    /// </summary>
    public void makeProjectileExplosive(GameObject projectile) {
        projectile.GetComponent < New_Projectile > ().is_explosive = true;
    }

    public void makeProjectileRazor(GameObject projectile) {
        projectile.GetComponent < New_Projectile > ().is_razor = true;
    }

    public void makeProjectileRicochet(GameObject projectile) {
        projectile.GetComponent < New_Projectile > ().is_ricochetable = true;
    }

    /// <summary>
    /// Only projectiles spawned after this call are made explosive.
    /// </summary>
    public void equipExplosiveRounds() {
        has_explosive_ammo = true;
    }

    #endregion

    /// <summary>
    /// Called from an animation event. With an additional launch point it spawns two casings, both
    /// at the same waste spawn point.
    /// </summary>
    public void spawnProjectileWaste_AnimEvent() {
        spawnProjectileWaste();
        if (additional_launch_point_game_object != null) {
            spawnProjectileWaste();
        }
    }

    public void playReloadSound_AnimEvent() {
        gameObject.GetComponent<AudioSource>().outputAudioMixerGroup = AudioManager.instance.getAudioMixer(AudioManager.SoundType.Sound).outputAudioMixerGroup;
        AudioManager.instance.playSound(gameObject, reload_sound, true, true);
    }

    /// <summary>
    /// Returns the projectiles per shot, not the rounds left in the magazine.
    /// </summary>
    public ObscuredInt getRemainingProjectiles() {
        return amount_of_projectiles_per_shot;
    }

    /// <summary>
    /// Both arguments are ignored; the callback only reports to the character that ammo has run
    /// out.
    /// </summary>
    public void onLastProjectileExpired(GameObject projectile_object, GameObject colliding_object) {
        character_script.runOutOfAmmo();
    }

    /// <summary>
    /// Looks up a per-weapon reward by the name resolved in Awake; any name not listed gets 1.
    /// </summary>
    public ObscuredInt getRagdollShotReward() {
        switch (weapon_name) {
            case "Grasshopper":
                return 1;
            case "S L-58":
                return 3;
            case "Bottle":
                return 10;
            case "Samuel Jr":
                return 7;
            case "Clock 24":
                return 5;
            case "K E K-9":
                return 3;
            case "Alfred":
                return 6;
            case "Wastepewser":
                return 15;
            case "Deanchester":
                return 1;
            case "W19":
                return 2;
            case "Rocket Launcher":
                return 5;
            case "Sandy Eagle":
                return 4;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Infinite ammo counts as having ammo whatever the current count.
    /// </summary>
    protected ObscuredBool hasAmmo() {
        return has_infinite_ammo || current_ammo_count > 0;
    }
}
