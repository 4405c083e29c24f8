/*
 * Keeps the skill table and the player's points per skill as shared static state. The definitions
 * are built first from the listed entries, then one empty OwnedSkill is made for each definition.
 * The skills screen and the Luck percentage read both tables. Points available are not stored:
 * they are worked out from the account's earned total each time they are asked for.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The skills there are, as a table, and the points the player has put in each. </summary>
public class SkillInventory
{
	public class SkillDefinition
	{
		public ObscuredString name;
		public ObscuredString description;
		public ObscuredInt max_points;

		public SkillDefinition( ObscuredString the_name, ObscuredString the_description, ObscuredInt the_max_points )
		{
			name = the_name;
			description = the_description;
			max_points = the_max_points;
		}
	}

	public class OwnedSkill
	{
		public ObscuredInt current_points;
	}

	/// <summary>
	/// This must stay above owned_skills, because static initializers run in text order and
	/// makeOwnedSkills reads this table's keys; moved below, it would find the table null.
	/// </summary>
	public static Dictionary<ObscuredString, SkillDefinition> skill_definitions = makeDefinitions(
		new SkillDefinition( "Adrenaline", "Slows time for a moment when you are hit.", 5 ),
		new SkillDefinition( "Ammo Capacity", "Up to half as many rounds again in every weapon.", 10 ),
		new SkillDefinition( "Fire Rate", "Less time between shots.", 10 ),
		new SkillDefinition( "Luck", "Fewer jams and stray shots.", 10 ),
		new SkillDefinition( "Projectile Knockback Force", "Hits push harder.", 10 ),
		new SkillDefinition( "Projectile Speed", "Shots fly faster.", 10 ),
		new SkillDefinition( "Special Charge Rate", "Specials charge sooner.", 5 ),
		new SkillDefinition( "Weapon Draw Speed", "Draw and aim faster.", 10 ) );

	public static Dictionary<ObscuredString, OwnedSkill> owned_skills = makeOwnedSkills();

	/// <summary> How full the Luck skill is, from 0 to 1. </summary>
	public static ObscuredFloat luck_skill_percentage_filled
	{
		// The float cast stops integer division: 3 Luck points out of 10 give 0.3 rather than 0.
		get { return (float)owned_skills[ "Luck" ].current_points / skill_definitions[ "Luck" ].max_points; }
	}

	/// <summary> The points earned on the account less those already put into skills. </summary>
	public static ObscuredInt calculateTotalSkillPointsAvailable()
	{
		int spent = 0;
		foreach( OwnedSkill owned_skill in owned_skills.Values )
		{
			spent += owned_skill.current_points;
		}
		// Not clamped: with 5 points earned and 7 spent, this gives -2.
		return Account.skill_points_earned - spent;
	}

	static Dictionary<ObscuredString, SkillDefinition> makeDefinitions( params SkillDefinition[] definitions )
	{
		Dictionary<ObscuredString, SkillDefinition> table = new Dictionary<ObscuredString, SkillDefinition>();
		foreach( SkillDefinition definition in definitions )
		{
			// A repeated name overwrites the earlier entry, so the last definition of a name wins.
			table[ definition.name ] = definition;
		}
		return table;
	}

	static Dictionary<ObscuredString, OwnedSkill> makeOwnedSkills()
	{
		Dictionary<ObscuredString, OwnedSkill> owned = new Dictionary<ObscuredString, OwnedSkill>();
		foreach( ObscuredString skill_name in skill_definitions.Keys )
		{
			// Each skill starts at 0 points, the default of current_points.
			owned[ skill_name ] = new OwnedSkill();
		}
		return owned;
	}
}
