using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	MainMenuUIManager menu;

	/// <summary>
	/// Loads the menu scene straight after the start screen; one frame lets the load finish before
	/// the manager is looked up.
	/// </summary>
	void openMainMenu()
	{
		startGame();
		SceneManager.LoadScene("NewMainMenu");
		Engine.Frame(FRAME);
		menu = Object.FindObjectOfType<MainMenuUIManager>();
	}

	GameObject child(string name) { return GameManager.findGameObjectInChildrenAndSelf(menu.gameObject, name, true); }
	/// <summary>
	/// Calls the button's onClick directly, so no real touch or hit test is involved.
	/// </summary>
	static void press(Component row, string button) { GameManager.findGameObjectInChildrenAndSelf(row.gameObject, button, true).GetComponent<Button>().onClick.Invoke(); }

	[Fact]
	public void SpendingSkillPointsShowsRowsLimitsSpendAndRefundAndSavesOnlyRaisedSkills()
	{
		openMainMenu();
		// With 12 points, eleven Luck presses stop at the cap of 10. That leaves 2 for Ammo
		// Capacity, so its third press has no effect.
		Account.skill_points_earned = 12;
		menu.enableUIElement(child("CustomizeUI"));
		GameObject skills = child("NewSkillsUI");
		skills.SetActive(true);
		NewSkillUI[] rows = skills.GetComponentsInChildren<NewSkillUI>();
		// Rows come in alphabetical order, so index 0 is Ammo Capacity, 1 is Fire Rate and 2 is
		// Luck.
		Assert.Equal(new[] { "Ammo Capacity", "Fire Rate", "Luck", "Projectile Speed", "Weapon Draw Speed" }, rows.Select(row => (string)row.skill_placeholder.name));
		Engine.Frame(FRAME);
		Assert.Equal("Current Available SP:", text("Description0"));
		Assert.Equal("12", text("Description2"));

		NewSkillUI luck = rows[2];
		for (int presses = 0; presses < 11; presses++) press(luck, "PlusButton");
		Assert.Equal(10, (int)luck.skill_placeholder.current_skill);
		Assert.Equal("Luck", text("Description3"));
		Assert.Equal(SkillInventory.skill_definitions["Luck"].description, text("Description4"));
		press(rows[0], "PlusButton");
		press(rows[0], "PlusButton");
		press(rows[0], "PlusButton");
		Assert.Equal(2, (int)rows[0].skill_placeholder.current_skill);
		// Refunding one Luck point leaves 12 - 9 - 2 = 1 available.
		press(luck, "MinusButton");
		Engine.Frame(FRAME);
		Assert.Equal("1", text("Description2"));
		press(rows[1], "InfoButton");
		Assert.Equal("Fire Rate", text("Description3"));

		// Closing the panel saves only the raised skills, in one save, and leaves no RequestUI
		// behind. Fire Rate stays 0.
		skills.SetActive(false);
		Assert.Equal(9, (int)SkillInventory.owned_skills["Luck"].current_points);
		Assert.Equal(2, (int)SkillInventory.owned_skills["Ammo Capacity"].current_points);
		Assert.Equal(0, (int)SkillInventory.owned_skills["Fire Rate"].current_points);
		Assert.Equal(1, GameServer.save_count);
		Assert.Equal("9", GameServer.saved_account_data["skill Luck"]);
		Assert.False(find("RequestUI") != null);
		// Rows are destroyed on close, so a frame must pass before they are gone.
		Engine.Frame(FRAME);
		Assert.Empty(skills.GetComponentsInChildren<NewSkillUI>());

		int saves = GameServer.save_count;
		// Saved points act as a floor: minus cannot take Luck below 9. resetUI drops the pending
		// plus, so closing makes no save.
		skills.SetActive(true);
		luck = skills.GetComponentsInChildren<NewSkillUI>()[2];
		press(luck, "MinusButton");
		Assert.Equal(9, (int)luck.skill_placeholder.current_skill);
		press(luck, "PlusButton");
		skills.GetComponent<NewSkillsUI>().resetUI();
		Engine.Frame(FRAME);
		luck = skills.GetComponentsInChildren<NewSkillUI>()[2];
		Assert.Equal(9, (int)luck.skill_placeholder.current_skill);
		Assert.Equal("1", text("Description2"));
		skills.SetActive(false);
		Assert.Equal(saves, GameServer.save_count);
		Assert.Equal(9, (int)SkillInventory.owned_skills["Luck"].current_points);

		// GetTempFileName creates a file, so the data path now names a file rather than a folder.
		// The next save is expected to report through a message window with text.
		Application.persistentDataPath = System.IO.Path.GetTempFileName();
		Engine.Frame(FRAME);
		skills.SetActive(true);
		press(skills.GetComponentsInChildren<NewSkillUI>()[2], "PlusButton");
		Engine.Frame(FRAME);
		skills.SetActive(false);
		Assert.NotEmpty(GameManager.findGameObjectInChildrenAndSelf(find("MessageWindow(Clone)"), "MessageText", true).GetComponent<Text>().text);
		Assert.False(find("RequestUI") != null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OldSkillRowsDrawSavedPendingAndEmptyBarsAndSpendOnlySparePoints()
	{
		openMainMenu();
		// 2 earned with 1 already in Luck leaves 1 spare, so one pending press brings the pool to
		// 0.
		Account.skill_points_earned = 2;
		SkillInventory.owned_skills["Luck"].current_points = 1;
		GameObject screen = child("SkillsUI");
		screen.SetActive(true);
		SkillsUI skills = screen.GetComponent<SkillsUI>();
		Engine.Frame(FRAME);
		SkillUI[] rows = screen.GetComponentsInChildren<SkillUI>();
		Assert.Equal(8, rows.Length);
		SkillUI luck = rows.Single(row => row.skill.name == "Luck");
		Assert.Equal("Luck", luck.skill_name_text.text);
		Image[] bars = luck.GetComponentsInChildren<Image>();
		Assert.Equal(10, bars.Length);
		// Plus is the last child of SkillBars, after the ten bars.
		Assert.Same(GameManager.findGameObjectInChildrenAndSelf(luck.gameObject, "Plus", true).transform, GameManager.findGameObjectInChildrenAndSelf(luck.gameObject, "SkillBars", true).transform.Cast<Transform>().Last());
		// Saved bars are black and empty bars this brown, both at half width. A pending bar is
		// black but drawn larger, 0.7 by 1.2.
		Color saved = new Color32(0, 0, 0, 255), empty = new Color32(155, 100, 20, 255);
		Assert.Equal((saved, 0.5f), (bars[0].color, bars[0].transform.localScale.x));
		Assert.Equal((empty, 0.5f), (bars[1].color, bars[1].transform.localScale.x));

		luck.increaseSkillPoint_Button();
		Assert.Equal((saved, 0.7f, 1.2f), (bars[1].color, bars[1].transform.localScale.x, bars[1].transform.localScale.y));
		Assert.Equal(0, (int)skills.skill_points_available);
		Assert.True(luck.has_changed && skills.has_changes);
		luck.increaseSkillPoint_Button();
		Assert.Equal(2, (int)luck.current_skill_level);
		// Pressing down twice stops at the saved level 1 and clears both change flags.
		luck.decreaseSkillPoint_Button();
		luck.decreaseSkillPoint_Button();
		Assert.Equal(1, (int)luck.current_skill_level);
		Assert.Equal(1, (int)skills.skill_points_available);
		Assert.False(luck.has_changed || skills.has_changes);

		SkillUI adrenaline = rows.Single(row => row.skill.name == "Adrenaline");
		skills.skill_points_available = 20;
		// Seven presses stop at level 5.
		for (int presses = 0; presses < 7; presses++) adrenaline.increaseSkillPoint_Button();
		Assert.Equal(5, (int)adrenaline.current_skill_level);
		// Saving turns pending bars into saved ones at normal size, and the new level becomes a
		// floor.
		skills.saveSkills();
		Assert.Equal(5, (int)SkillInventory.owned_skills["Adrenaline"].current_points);
		Image saved_bar = adrenaline.GetComponentsInChildren<Image>()[4];
		Assert.Equal((saved, 0.5f, 1f), (saved_bar.color, saved_bar.transform.localScale.x, saved_bar.transform.localScale.y));
		Assert.Equal((empty, 0.5f), (bars[1].color, bars[1].transform.localScale.x));
		adrenaline.decreaseSkillPoint_Button();
		Assert.Equal(5, (int)adrenaline.current_skill_level);
		Assert.False(skills.has_changes);

		luck.increaseSkillPoint_Button();
		// resetSkills drops Luck's pending point, so the pool returns to 20 - 5 = 15.
		skills.resetSkills();
		Assert.Equal(1, (int)luck.current_skill_level);
		Assert.Equal((empty, 0.5f), (bars[1].color, bars[1].transform.localScale.x));
		Assert.Equal(15, (int)skills.skill_points_available);
		Assert.Equal(1, (int)SkillInventory.owned_skills["Luck"].current_points);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WelcomeMessageShowsItsTextAndItsButtonsOpenTheLogin()
	{
		openMainMenu();
		WelcomeMessageUI welcome = Object.FindObjectOfType<WelcomeMessageUI>();
		welcome.changeWelcomeMessage("Welcome", "Sign up to keep your tokens");
		Assert.Equal(("Welcome", "Sign up to keep your tokens"), (text("MessageTitle"), text("MessageText")));
		Assert.Null(find("LoginUI"));
		// The bottom button opens the login on the registration tab. The close button opens it on
		// the login tab and also hides CustomizeUI.
		click("BottomButton");
		Assert.NotNull(find("RegistrationTab"));
		Assert.Null(find("LoginTab"));
		menu.enableUIElement(child("CustomizeUI"));
		Assert.Null(find("LoginUI"));
		click("CloseButton");
		Assert.NotNull(find("LoginTab"));
		Assert.Null(find("RegistrationTab"));
		Assert.Null(find("CustomizeUI"));
	}
}
