using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The old skills screen: one SkillUI row per skill, the points left to spend, and saving or resetting
/// the rows' pending points.
/// </summary>
public class SkillsUI : MonoBehaviour
{
	public class Skill
	{
		public ObscuredString name;
		public ObscuredString description;
		public ObscuredInt current_level;
		public ObscuredInt max_level;
	}

	//================================== Instance Variables ==================================//
	protected const string SKILL_UI_PREFAB_NAME = "SkillUI";
	public ObscuredInt skill_points_available;
	public ObscuredBool has_changes;


	//================================== Engine Functions ==================================//
	void OnEnable()
	{
		this.skill_points_available = SkillInventory.calculateTotalSkillPointsAvailable();
		GameObject skill_ui_prefab = Resources.Load( SKILL_UI_PREFAB_NAME ) as GameObject;
		foreach( SkillInventory.SkillDefinition definition in SkillInventory.skill_definitions.Values.OrderBy( definition => (string)definition.name ) )
		{
			Skill skill = new Skill()
			{
				name = definition.name,
				description = definition.description,
				current_level = SkillInventory.owned_skills[ definition.name ].current_points,
				max_level = definition.max_points
			};
			GameObject row = Instantiate( skill_ui_prefab );
			row.transform.SetParent( this.transform, false );
			row.GetComponent<SkillUI>().setSkill( skill );
		}
		this.has_changes = false;
	}


	void OnDisable()
	{
		foreach( SkillUI row in GetComponentsInChildren<SkillUI>() )
		{
			Destroy( row.gameObject );
		}
	}


	//================================== Game Methods ==================================//
	public void checkForChanges()
	{
		this.has_changes = GetComponentsInChildren<SkillUI>().Any( row => row.has_changed );
	}


	/// <summary> Makes every row's pending points its owned points. </summary>
	public void saveSkills()
	{
		foreach( SkillUI row in GetComponentsInChildren<SkillUI>() )
		{
			SkillInventory.owned_skills[ row.skill.name ].current_points = row.current_skill_level;
			row.saveSkill();
			row.has_changed = false;
		}
		checkForChanges();
	}


	/// <summary> Gives back every row's pending points. </summary>
	public void resetSkills()
	{
		foreach( SkillUI row in GetComponentsInChildren<SkillUI>() )
		{
			this.skill_points_available += row.current_skill_level - row.original_skill_level;
			row.skill.current_level = row.original_skill_level;
			row.resetSkill( row.skill );
		}
		checkForChanges();
	}
}
