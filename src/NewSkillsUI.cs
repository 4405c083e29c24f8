/*
 * Builds the skill point panel each time it is enabled. It takes the available points from
 * SkillInventory and creates one NewSkillUI row per skill definition, sorted by key and skipping
 * three names. Every row writes to this panel's available_points and skill_was_changed. On disable
 * each row saves, an account save is started if any row changed, and the rows are destroyed.
 * CustomizeUI text field 2 shows the remaining points, and fields 3 and 4 show the selected
 * skill's name and description.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class NewSkillsUI : MonoBehaviour
{
    protected CustomizeUI customize_ui;

    protected GameObject skill_ui_parent_object;
    protected GameObject skill_ui_prefab;

    [HideInInspector]
    public ObscuredBool skill_was_changed;
    [HideInInspector]
    public ObscuredInt available_points;

    void Awake()
    {
        // Awake runs before OnEnable, so the prefab is loaded before instantiateUI needs it.
        skill_ui_prefab = (GameObject)Resources.Load("NewSkillUI");
    }

	// Update is called once per frame
	void Update ()
    {
        // customize_ui is assigned only in instantiateUI, so this check covers frames before the
        // first enable.
        if (customize_ui != null)
        {
            customize_ui.changeTextValue(2, string.Empty + available_points);
        }

	}

    void OnEnable()
    {
        instantiateUI();
    }

    void OnDisable()
    {
        saveUI();
        cleanUI();
    }
    #region UI Functions
    private void instantiateUI()
    {
        // Clearing the flag means a save only happens if a row changes it during this session.
        skill_was_changed = false;

        customize_ui = GetComponentInParent<CustomizeUI>();
        customize_ui.setDescriptionFields("Current Available SP:",null,null,null,null,null,null,null);

        available_points = SkillInventory.calculateTotalSkillPointsAvailable();

        var sorted_skills = from entry in SkillInventory.skill_definitions orderby (string)entry.Key ascending select entry;
        foreach (var entry in sorted_skills)
        {
            // we dont want this skill to change too much, thats for the gambling and balancing factor.
            if (entry.Value.name == "Adrenaline")
            {
                continue;
            }

            // we dont want this skill to change too much, thats for the gambling and balancing factor.
            if (entry.Value.name == "Special Charge Rate")
            {
                continue;
            }

            if (entry.Value.name == "Projectile Knockback Force")
            {
                continue;
            }

            GameObject new_skill_ui = Instantiate(skill_ui_prefab);
            // Passing false keeps the prefab's local layout instead of its world position.
            new_skill_ui.transform.SetParent(this.gameObject.transform, false);
            new_skill_ui.GetComponent<NewSkillUI>().setSkillPlaceholder(entry.Value.name, entry.Value.description, entry.Value.max_points, SkillInventory.owned_skills[entry.Value.name].current_points);
            new_skill_ui.GetComponent<NewSkillUI>().setNewSkillsUI(this);
            new_skill_ui.GetComponent<NewSkillUI>().onInfoButtonPressed += onInfoButtonPressed;
        }
    }

    private void saveUI()
    {
        NewSkillUI[] skill_ui = GetComponentsInChildren<NewSkillUI>();
        foreach (NewSkillUI skill in skill_ui)
        {
            skill.saveSkill();
        }
        // The request UI keyed "SkillsUI" stays up until saveSkillsCallBack turns it off.
        if (skill_was_changed)
        {
            PlayerDatabaseUtils.enableRequestUI("SkillsUI");
            PlayerDatabase.saveAllAccountData(saveSkillsCallBack);
        }

        
    }

    public void saveSkillsCallBack(PlayerDatabaseUtils.ObscuredResponseError[] errors, ObscuredString[] actions)
    {
        // An error array with any entries is shown in a message window. The request UI is turned
        // off in both cases.
        if (errors.Length > 0)
        {
            ObscuredString concate_error = PlayerDatabaseUtils.getConcatenatedErrors(errors);
            UIManager.enableMessageWindow(concate_error);
        }
        else
        {
            ObscuredString concate_actions = PlayerDatabaseUtils.getConcatenatedActions(actions);
        }

        PlayerDatabaseUtils.disableRequestUI("SkillsUI");
    }

    private void cleanUI()
    {
        NewSkillUI[] skill_ui = GetComponentsInChildren<NewSkillUI>();
        foreach (NewSkillUI skill in skill_ui)
        {
            Destroy(skill.gameObject);
        }
    }
    #endregion

    #region UI Button Functions
    /// <summary>
    /// Rows call this through onInfoButtonPressed after info, plus or minus presses.
    /// </summary>
    void onInfoButtonPressed(NewSkillUI the_new_skill_ui)
    {
        customize_ui.changeTextValue(3, the_new_skill_ui.skill_placeholder.name);
        customize_ui.changeTextValue(4, the_new_skill_ui.skill_placeholder.description);
    }

    public void closeUI()
    {
        // Deactivating the object triggers OnDisable, which saves changed rows and destroys them.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pending allocations are dropped without saving, and instantiateUI recalculates
    /// available_points from SkillInventory.
    /// </summary>
    public void resetUI()
    {
        cleanUI();
        instantiateUI();
    }
    #endregion
}
