/*
 * One row of a skill screen: it builds a bar of skill-point images for a skill and lets the player
 * add or remove points from the shared pool held by the parent SkillsUI. setSkill must run first,
 * because it finds the child containers, creates one bar per maximum level and caches the images
 * that the other methods index. original_skill_level is the committed level and
 * current_skill_level the pending one. Points below the committed level are drawn normally, points
 * between the two are enlarged as floating, and saveSkill commits the pending level. Each button
 * press reports back through SkillsUI.checkForChanges.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using BestHTTP;
using BestHTTP.JSON.LitJson;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SkillUI : MonoBehaviour
{
	//================================== Constant Variables ==================================//
	const string SKILL_BARS_GAME_OBJECT_NAME = "SkillBars";
	const string SKILL_BARS_PLUS_GAME_OBJECT_NAME = "Plus";


	//================================== Instance Variables ==================================//
	protected ObscuredBool have_skill_bars_been_instantiated;

	protected GameObject skill_bar_prefab;
	protected GameObject skill_bars_game_object;
	protected GameObject skill_bars_plus_game_object;

	/// <summary>
	/// This list holds the images currently drawn as pending points; saveSkill redraws them as
	/// committed and then replaces the list with an empty one.
	/// </summary>
	protected List<Image> floating_skill_point_images = new List<Image>();
	protected Image[] skill_point_images;
	protected SkillsUI skills_ui;

	[HideInInspector]
	public SkillsUI.Skill skill;

	public Text skill_name_text;
	public Text skill_description_text;

	public ObscuredInt original_skill_level;
	public ObscuredInt current_skill_level;
	public ObscuredInt max_skill_level;

	public ObscuredBool has_changed;


	//================================== Scene Methods ==================================//
	void Awake()
	{
		this.have_skill_bars_been_instantiated = false;

		// Each row loads the prefab once from a Resources folder for instantiateSkillBarPrefabs to
		// clone; the as-cast gives null if the asset is not a GameObject.
		this.skill_bar_prefab = Resources.Load( "SkillBarPrefab" ) as GameObject;
	}


	// Use this for initialization
	void Start()
	{
		// The parent SkillsUI owns the pool of available points that both button methods spend and
		// refund.
		this.skills_ui = this.GetComponentInParent< SkillsUI >();
	}


	void OnEnable()
	{
	}


	//================================== Game Methods ==================================//
	public void setSkill( SkillsUI.Skill the_skill )
	{
		this.skill_bars_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
		                                                                      SKILL_BARS_GAME_OBJECT_NAME,
		                                                                      true );
		// The plus sign's object is cached here so that setSkillImages and updateSkillImages can
		// move it to the end of its siblings.
		this.skill_bars_plus_game_object = GameManager.findGameObjectInChildrenAndSelf( this.gameObject,
		                                                                      SKILL_BARS_PLUS_GAME_OBJECT_NAME,
		                                                                      true );

		this.skill = the_skill;

		this.skill_name_text.text = Localizer.getLocalizedString( "SkillNameText",
			                                                      this.skill.name,
			                                                      this.skill.name );
		this.skill_description_text.text = Localizer.getLocalizedString( "SkillDescriptionText",
			                                                      this.skill.name,
			                                                      this.skill.description );

		this.current_skill_level = this.skill.current_level;
		// The level at assignment time becomes the committed baseline, which
		// decreaseSkillPoint_Button will not go below.
		this.original_skill_level = this.current_skill_level;

		this.max_skill_level = this.skill.max_level;

		this.has_changed = false;

		this.instantiateSkillBarPrefabs();
		// This collects every Image under this object, including one on the object itself if
		// present, in hierarchy order, and the loops treat each array index as a point number.
		this.skill_point_images = this.GetComponentsInChildren< Image >();
		this.setSkillImages();
	}


	/// <summary>
	/// Unlike setSkill, this keeps original_skill_level and the existing bars and only re-reads the
	/// text and levels from the given skill.
	/// </summary>
	public void resetSkill( SkillsUI.Skill the_skill )
	{
		this.skill = the_skill;

		this.skill_name_text.text = Localizer.getLocalizedString( "SkillNameText",
													              this.skill.name,
													              this.skill.name );
		this.skill_description_text.text = Localizer.getLocalizedString( "SkillDescriptionText",
													              this.skill.name,
													              this.skill.description );

		this.current_skill_level = this.skill.current_level;

		this.max_skill_level = this.skill.max_level;

		this.has_changed = false;

		this.setSkillImages();
	}


	public void setSkillImages()
	{
		// For example, with current_skill_level 3 and five images, indices 0 to 2 are drawn filled
		// and indices 3 and 4 unfilled.
		for( ObscuredInt i = 0; i < this.skill_point_images.Length; i++ )
		{
			if( i < this.current_skill_level )
			{
				this.activateSkillPointImage( this.skill_point_images[ i ] );
			}
			else
			{
				this.deactivateSkillPointImage( this.skill_point_images[ i ] );
			}
		}

		//Put the plus sign above all the skill point images
		this.skill_bars_plus_game_object.transform.SetAsLastSibling();
	}


	public void updateSkillImages()
	{
		for( ObscuredInt i = 0; i < this.skill_point_images.Length; i++ )
		{
			// For example, with committed level 2, pending level 4 and six images, indices 0 and 1
			// are normal, 2 and 3 are enlarged as floating, and 4 and 5 are unfilled.
			if( i < this.original_skill_level )
			{
				this.activateSkillPointImage( this.skill_point_images[ i ] );
			}
			else if( i < this.current_skill_level )
			{
				this.activateFloatingSkillPointImage( this.skill_point_images[ i ] );
			}
			else
			{
				this.deactivateSkillPointImage( this.skill_point_images[ i ] );
			}
		}

		//Put the plus sign above all the skill point images
		this.skill_bars_plus_game_object.transform.SetAsLastSibling();
	}


	public void increaseSkillPoint_Button()
	{
		//If we have no points left to spend, return
		if( this.skills_ui.skill_points_available <= 0 )
		{
			return;
		}

		// The cap is the number of images rather than max_skill_level, so the level can rise only
		// as far as there are images to draw.
		if( this.current_skill_level < this.skill_point_images.Length )
		{
			this.current_skill_level++;
			// The skill's own current_level moves in step with current_skill_level.
			this.skill.current_level++;

			//Deplete the number of skill points the player has
			this.skills_ui.skill_points_available--;

			this.updateSkillImages();
		}

		//This skill has not been changed
		if( this.current_skill_level == this.original_skill_level )
		{
			this.has_changed = false;
		}
		else //This skill has been changed
		{
			this.has_changed = true;
		}

		// SkillsUI is notified after every press, whether or not the level actually moved.
		this.skills_ui.checkForChanges();
	}


	public void decreaseSkillPoint_Button()
	{
		// Only points added since the last save can be taken back, so the committed level acts as
		// a floor.
		if( this.current_skill_level <= this.original_skill_level )
		{
			return;
		}

		if( this.current_skill_level > 0 )
		{
			this.current_skill_level--;
			this.skill.current_level--;

			//Give the player their skill point back
			this.skills_ui.skill_points_available++;

			this.updateSkillImages();
		}

		//This skill has not been changed
		if( this.current_skill_level == this.original_skill_level )
		{
			this.has_changed = false;
		}
		else //This skill has been changed
		{
			this.has_changed = true;
		}

		this.skills_ui.checkForChanges();
	}


	protected void activateSkillPointImage( Image skill_point_image )
	{
		skill_point_image.color = new Color32( 0,
			                                   0,
			                                   0,
			                                   255 );
		// Committed and unfilled points share the 0.5 by 1 scale, and only floating points are
		// drawn larger, at 0.7 by 1.2.
		skill_point_image.transform.localScale = new Vector2( 0.5f, 1f );
	}


	protected void activateFloatingSkillPointImage( Image skill_point_image )
	{
		skill_point_image.color = new Color32( 0,
			0,
			0,
			255 );
		skill_point_image.transform.localScale = new Vector2( 0.7f, 1.2f );
		// Noted once, so saveSkill draws it as saved.
		if( !this.floating_skill_point_images.Contains( skill_point_image ) ) this.floating_skill_point_images.Add( skill_point_image );
	}


	protected void deactivateSkillPointImage( Image skill_point_image )
	{
		// Unfilled points use a different color from the black of filled ones, and the image is
		// also dropped from the floating list so saveSkill will not redraw it.
		skill_point_image.color = new Color32( 155,
											   100,
											   20,
											   255 );
		skill_point_image.transform.localScale = new Vector2( 0.5f, 1f );
		this.floating_skill_point_images.Remove( skill_point_image );
	}


	protected void instantiateSkillBarPrefabs()
	{
		//Instantiate a skill bar prefab for each skill level
		for( ObscuredInt i = 0; i < this.max_skill_level; i++ )
		{
			GameObject skill_bar = Object.Instantiate( this.skill_bar_prefab );
			// Passing false to SetParent keeps the prefab's local layout values rather than
			// preserving its world position under the new parent.
			skill_bar.transform.SetParent( this.skill_bars_game_object.transform, false );
		}
	}


	//When we apply/accept a skill, set the original skill level to the current level
	public void saveSkill()
	{
		this.original_skill_level = this.current_skill_level;

		foreach( Image skill_point in this.floating_skill_point_images )
		{
			this.activateSkillPointImage( skill_point );
		}

		// A new empty list is started so that pending points from the next edit are tracked
		// separately.
		this.floating_skill_point_images = new List< Image >();
	}
}
