/*
 * Shows one skill row with two sliders: the points already owned, and a pending value that the
 * plus and minus buttons change. Each step draws from or returns to the parent panel's shared
 * available_points. Awake finds the child widgets and wires the buttons, so setSkillPlaceholder
 * and setNewSkillsUI must both be called before the row is used, because Update, the buttons and
 * saveSkill dereference what they set. saveSkill writes the pending value into SkillInventory only
 * when it exceeds the owned value.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewSkillUI : MonoBehaviour
{
    #region SkillPlaceholder
    /// <summary>
    /// Holds the pending allocation for one skill; current_skill starts at the owned points and is
    /// the value the buttons change.
    /// </summary>
    public class SkillPlaceholder
    {
        public ObscuredString name;
        public ObscuredString description;
        public ObscuredInt max_skill;
        public ObscuredInt current_skill;

        public SkillPlaceholder(ObscuredString the_name,ObscuredString the_description, ObscuredInt the_max_skill, ObscuredInt the_current_skill)
        {
            name = the_name;
            description = the_description;
            max_skill = the_max_skill;
            current_skill = the_current_skill;
        }
    }
    #endregion

    protected Button minus_button;
    protected Button plus_button;
    protected Button info_button;

    protected Slider preview_slider;
    protected Slider slider;
    protected Text skill_name_text;

    protected NewSkillsUI new_skills_ui;

    [HideInInspector]
    public SkillPlaceholder skill_placeholder;

    public delegate void InfoButtonCallbackDelegate(NewSkillUI the_new_skill_ui);
    public InfoButtonCallbackDelegate onInfoButtonPressed;

    // Use this for initialization
    void Awake ()
    {
        grabObjects();
        addListeners();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The preview slider shows the pending value, and the other slider shows the points
        // already stored in SkillInventory. Both are refreshed every frame, so saveSkill compares
        // up-to-date values.
        preview_slider.value = skill_placeholder.current_skill;
        slider.value = SkillInventory.owned_skills[skill_placeholder.name].current_points;
    }
    
    /// <summary>
    /// Rebuilds the placeholder and sets both sliders to the same range and value, so the row
    /// starts with nothing pending.
    /// </summary>
    public void setSkillPlaceholder(ObscuredString the_name, ObscuredString the_description, ObscuredInt the_max_skill, ObscuredInt the_current_skill)
    {
        skill_placeholder = new SkillPlaceholder(the_name, the_description, the_max_skill, the_current_skill);

        preview_slider.maxValue = the_max_skill;
        slider.maxValue = the_max_skill;

        preview_slider.value = the_current_skill;
        slider.value = the_current_skill;

        skill_name_text.text = the_name;
    }

    public void setNewSkillsUI(NewSkillsUI the_new_skills_ui)
    {
        new_skills_ui = the_new_skills_ui;
    }

    /// <summary>
    /// Flags the parent only on a real increase, which lets the parent skip the account save when
    /// no row gained points.
    /// </summary>
    public void saveSkill()
    {
        // only save if the current skill is greater then actual skill
        if (preview_slider.value > slider.value)
        {
            new_skills_ui.skill_was_changed = true;
            SkillInventory.owned_skills[skill_placeholder.name].current_points = skill_placeholder.current_skill;
        }
    }

    /// <summary>
    /// Each child is found by its object name, so renaming one in the prefab breaks the lookup.
    /// This has to run before addListeners, which uses the buttons.
    /// </summary>
    void grabObjects()
    {
        GameObject ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "MinusButtonImage", true);
        minus_button = ui_object.GetComponentInChildren<Button>();
        ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "PlusButtonImage", true);
        plus_button = ui_object.GetComponentInChildren<Button>();
        ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "InfoButton", true);
        info_button = ui_object.GetComponentInChildren<Button>();

        ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "PreviewSlider", true);
        preview_slider = ui_object.GetComponentInChildren<Slider>();
        ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "Slider", true);
        slider = ui_object.GetComponentInChildren<Slider>();
        ui_object = GameManager.findGameObjectInChildrenAndSelf(this.gameObject, "NewSkillUIText", true);
        skill_name_text = ui_object.GetComponent<Text>();
    }

    void addListeners()
    {
        minus_button.onClick.AddListener(
                    () =>
                    {
                        minus_Button();
                    });

        plus_button.onClick.AddListener(
                    () =>
                    {
                        plus_Button();
                    });

        info_button.onClick.AddListener(
                    () =>
                    {
                        info_Button();
                    });
    }

    /// <summary>
    /// Example: with 2 available points, current_skill 3 and max_points 5, one press leaves 1
    /// available and current_skill 4. Nothing changes once the pool is empty or the definition's
    /// max_points is reached.
    /// </summary>
    private void plus_Button()
    {
        if (new_skills_ui.available_points < 1)
        {
            return;
        }

        if (skill_placeholder.current_skill >= SkillInventory.skill_definitions[skill_placeholder.name].max_points)
        {
            return;
        }

        new_skills_ui.available_points--;
        skill_placeholder.current_skill++;

        // Pressing plus or minus also fires the info callback, so the panel shows this skill's
        // name and description.
        if (onInfoButtonPressed != null)
        {
            onInfoButtonPressed(this);
        }
    }

    /// <summary>
    /// The pending value cannot go below the points already owned, so minus only takes back points
    /// added in this session and returns them to the pool.
    /// </summary>
    private void minus_Button()
    {
        if (skill_placeholder.current_skill <= SkillInventory.owned_skills[skill_placeholder.name].current_points)
        {
            return;
        }

        if (skill_placeholder.current_skill < 1)
        {
            return;
        }

        new_skills_ui.available_points++;
        skill_placeholder.current_skill--;

        if (onInfoButtonPressed != null)
        {
            onInfoButtonPressed(this);
        }
    }

    private void info_Button()
    {
        if (onInfoButtonPressed != null)
        {
            onInfoButtonPressed(this);
        }
    }
}
