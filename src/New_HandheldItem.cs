/*
 * Finds an item's points among its own children and builds three empty goal objects under its
 * character, then shows, raises and detaches the item. beginAiming stores the item's current pose
 * in the initial aim goal and puts the aim goal at arm's length from the back shoulder, so the two
 * goals bound the raise; that length comes from setUpRadius, which reads the character's limbs. A
 * projectile hitting the item frees it and tells the character, which marks itself disarmed so
 * later hits are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Something a character holds and aims. Its grab, launch and aim points are children found by name; its aim
/// and recoil goals are poses kept beside the character. The character is the New_BaseCharacter it hangs from.
/// </summary>
public abstract class New_HandheldItem : MonoBehaviour
{
    #region Variables
    protected New_BaseCharacter character_script;
    protected GameObject launch_point_game_object;
    protected GameObject additional_launch_point_game_object;
    protected GameObject initial_aim_goal_object;
    protected GameObject aim_goal_object;
    protected GameObject aim_point_object;
    protected GameObject initial_recoil_goal_object;
    protected GameObject close_grab_point_game_object;
    protected GameObject far_grab_point_game_object;
    protected GameObject projectile_waste_spawn_point_game_object;
    [SerializeField]
    protected GameObject projectile_prefab;
    [SerializeField]
    protected GameObject projectile_waste_prefab;
    [SerializeField]
    protected List<GameObject> particle_effect_prefabs = new List<GameObject>();
    [SerializeField]
    protected AudioClip jammed_sound;
    protected ObscuredBool is_aiming;
    [SerializeField]
    protected ObscuredBool doesnt_require_character;
    [SerializeField]
    protected ObscuredBool is_automatic;
    protected ObscuredFloat radius;
    protected ObscuredFloat force;
    protected ObscuredFloat fire_rate;
    protected ObscuredFloat current_aim_time;
    protected ObscuredFloat current_recoil_time;
    [SerializeField]
    protected ObscuredFloat recoil_duration = 0.2f;
    [SerializeField]
    protected ObscuredFloat min_recoil_force = 20;
    [SerializeField]
    protected ObscuredFloat max_recoil_force = 40;
    [SerializeField]
    protected ObscuredFloat min_recoil_angle = 5;
    [SerializeField]
    protected ObscuredFloat max_recoil_angle = 15;
    [SerializeField]
    protected ObscuredFloat player_minimum_skilled_draw_duration = 1f;
    /// <summary>
    /// Draw durations for adjustDrawSpeed: with no skill the draw takes the minimum_skilled value
    /// and at full skill the maximum_skilled one, e.g. half skill gives 1 + (0.3 - 1) * 0.5 = 0.65
    /// seconds.
    /// </summary>
    [SerializeField]
    protected ObscuredFloat player_maximum_skilled_draw_duration = 0.3f;
    [SerializeField]
    protected ObscuredFloat ai_minimum_skilled_draw_duration = 1.5f;
    [SerializeField]
    protected ObscuredFloat ai_maximum_skilled_draw_duration = 0.5f;
    #endregion

    #region Initialization
    /// <summary>
    /// Overrides must call this base so the points and goals exist before they are used.
    /// </summary>
    public virtual void Awake()
    {
        // Searches this object and its ancestors; it is null when no New_BaseCharacter is above,
        // and the collision handler then ignores hits.
        character_script = GetComponentInParent<New_BaseCharacter>();
        launch_point_game_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "LaunchPoint", true);
        additional_launch_point_game_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "AdditionalLaunchPoint", true);
        aim_point_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "AimPoint", true);
        close_grab_point_game_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "CloseGrabPoint", true);
        far_grab_point_game_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "FarGrabPoint", true);
        projectile_waste_spawn_point_game_object = GameManager.findGameObjectInChildrenAndSelf(gameObject, "ProjectileWasteSpawnPoint", true);
        // Goals hang from the character, not from the item, so they keep still while the item
        // moves towards them; with no character they sit at the scene root.
        Transform goals_parent = character_script != null ? character_script.transform : null;
        initial_aim_goal_object = makeGoal("InitialAimGoal", goals_parent);
        aim_goal_object = makeGoal("AimGoal", goals_parent);
        initial_recoil_goal_object = makeGoal("InitialRecoilGoal", goals_parent);
    }
    public virtual void Start()
    {
    }
    protected GameObject makeGoal(string goal_name, Transform goals_parent)
    {
        // Named after the item, e.g. "Rifle AimGoal"; because worldPositionStays is false, the
        // goal starts at its parent's origin.
        GameObject goal = new GameObject(name + " " + goal_name);
        goal.transform.SetParent(goals_parent, false);
        return goal;
    }
    /// <summary> The item hangs at arm's length: the distance from the back shoulder to the back wrist. </summary>
    protected void setUpRadius()
    {
        // Both limbs must be in the character's limb dictionary, which its Awake fills only with
        // limbs found by name; a missing one throws KeyNotFoundException.
        radius = Vector3.Distance(character_script.limbs[New_BaseCharacter.LimbType.BackShoulder].transform.position,
            character_script.limbs[New_BaseCharacter.LimbType.BackWrist].transform.position);
    }
    /// <summary> With the character's IK on, its hands go to the grab points. </summary>
    protected void moveCharacterIKAndBones()
    {
        if (!character_script.iks_are_on)
        {
            return;
        }
        character_script.limbs[New_BaseCharacter.LimbType.BackWrist].transform.position = close_grab_point_game_object.transform.position;
        character_script.limbs[New_BaseCharacter.LimbType.FrontWrist].transform.position = far_grab_point_game_object.transform.position;
    }
    /// <summary> Shows or hides the item. </summary>
    protected void handheldItemEnableOrDisable(bool is_enabled)
    {
        // This includes the item's own renderer; only rendering changes, so colliders and scripts
        // stay active while the item is hidden.
        foreach (Renderer item_renderer in GetComponentsInChildren<Renderer>())
        {
            item_renderer.enabled = is_enabled;
        }
    }
    protected void instantiateParticleEffects()
    {
        foreach (GameObject particle_effect_prefab in particle_effect_prefabs)
        {
            // Each effect is spawned at the launch point's pose with no parent, so it stays where
            // it was fired if the item moves.
            Instantiate(particle_effect_prefab, launch_point_game_object.transform.position, launch_point_game_object.transform.rotation);
        }
    }
    #endregion

    #region Aiming
    /// <summary> Shows the item and raises it from where it is to shoulder height, pointing the way the
    /// character faces. </summary>
    public void beginAiming()
    {
        // An item already being aimed keeps its current raise instead of restarting it.
        if (is_aiming || doesnt_require_character)
        {
            return;
        }
        handheldItemEnableOrDisable(true);
        is_aiming = true;
        // Restarts the raise timer and records where the raise starts.
        current_aim_time = 0;
        initial_aim_goal_object.transform.position = transform.position;
        initial_aim_goal_object.transform.rotation = transform.rotation;
        Vector3 shoulder = character_script.limbs[New_BaseCharacter.LimbType.BackShoulder].transform.position;
        // Until setUpRadius has run, radius is zero and the goal sits on the shoulder. Example: a
        // shoulder at (2, 1, 0), a radius of 0.8 and a mirrored character give (1.2, 1, 0), with
        // the item turned 180 degrees.
        aim_goal_object.transform.position = shoulder + new Vector3(character_script.is_mirrored ? -radius : (float)radius, 0, 0);
        aim_goal_object.transform.rotation = Quaternion.Euler(0, 0, character_script.is_mirrored ? 180 : 0);
    }
    #endregion

    #region Disarm
    /// <summary> A projectile that hits the item knocks it out of the character's hand. </summary>
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first projectile hit counts, because loseHandheldItem sets
        // has_lost_handheld_item.
        if (character_script == null || character_script.has_lost_handheld_item || collision.gameObject.GetComponent<New_Projectile>() == null)
        {
            return;
        }
        // The item is detached keeping its world pose, so it no longer follows the character; this
        // happens before the character is told, so New_Player_ShootingType's onDisarmed listeners
        // get an item that is already free.
        transform.SetParent(null, true);
        character_script.loseHandheldItem(gameObject);
    }
    #endregion
}
