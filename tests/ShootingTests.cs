/*
 * Checks shooting characters, weapons and projectiles in isolation, then runs a full local versus
 * match and the tutorial through the game manager. The isolated tests build characters from
 * prefabs with their scripts stripped. They set skill points before the weapon first runs so that
 * the values derived from skills can be checked. The versus test keeps the mode and the characters
 * in fields so that nextRound and the round property can follow it across rounds.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShootingTests : GameTest
{
	/// <summary>
	/// Instantiates a character prefab, removes its prefab scripts and adds only the chosen
	/// character component.
	/// </summary>
	static T makeShooter<T>(string name, Vector3 position) where T : New_BaseCharacter
	{
		GameObject character = Object.Instantiate(Resources.Load(name) as GameObject, position, Quaternion.identity);
		CharacterManager.clearAllScriptsFromCharacter(character);
		return character.AddComponent<T>();
	}

	/// <summary>
	/// Reads a private obscured float field from the target and converts it to a plain float.
	/// </summary>
	static float floatField(object target, string field) { return (ObscuredFloat)getField(target, field); }

	/// <summary>
	/// Builds a bare projectile carrying only damage info and a projectile component; the cause is
	/// left unset unless a test sets it.
	/// </summary>
	static GameObject shot(int damage)
	{
		GameObject projectile = new GameObject("Shot");
		projectile.AddComponent<DamageInfo>().damage = damage;
		projectile.AddComponent<New_Projectile>();
		return projectile;
	}

	[Fact]
	public void APlayerDrawsOnATouchAndFiresSkillScaledShotsUntilItsAmmoRunsOut()
	{
		startGame();
		SceneManager.LoadScene("Basement");
		// Skill points must be set before the weapon's first frame, because that frame derives the
		// weapon values checked below.
		foreach (string skill in new[] { "Weapon Draw Speed", "Projectile Knockback Force", "Projectile Speed", "Fire Rate" }) SkillInventory.owned_skills[skill].current_points = 5;
		SkillInventory.owned_skills["Ammo Capacity"].current_points = 10;
		New_Player_ShootingType shooter = makeShooter<New_Player_ShootingType>("Pooli", new Vector3(-5, 0, 0));
		shooter.instantiateHandheldItem(WeaponInventory.current_owned_weapon_prefab);
		New_Weapon weapon = shooter.handheld_item.GetComponent<New_Weapon>();
		int ran_out = 0;
		shooter.onRunOutOfAmmo = () => ran_out++;
		Engine.Frame(FRAME);

		Vector3 shoulder = shooter.limbs[New_BaseCharacter.LimbType.BackShoulder].transform.position;
		// With 5 points in each of the four skills and 10 in Ammo Capacity, the weapon gets a
		// radius of 1, 9 rounds, a force and projectile speed of 665, a fire interval of 0.6 and a
		// draw time of 0.65.
		Assert.Equal(1f, floatField(weapon, "radius"), 4);
		// Undrawn, the weapon hangs one radius below the back shoulder; after the recoil it sits
		// one radius in front at the same height, always at z 0.15.
		Assert.Equal(new Vector3(shoulder.x, shoulder.y - 1, 0.15f), weapon.transform.position);
		Assert.Equal(9, (int)weapon.current_ammo_count);
		Assert.Equal(665f, floatField(weapon, "force"), 3);
		Assert.Equal(665f, (float)weapon.projectile_speed, 3);
		Assert.Equal(0.6f, floatField(weapon, "fire_rate"), 4);
		Assert.Equal(0.65f, (float)shooter.calculated_draw_duration, 4);

		// A touch starts the draw. No bullet exists after 0.5 seconds, and one appears before 0.8
		// seconds, which brackets the 0.65 second draw.
		Engine.Touch(0, new Vector2(100, 100));
		run(0.5f);
		Assert.Null(find("Bullet(Clone)"));
		runUntil(() => find("Bullet(Clone)") != null, 0.3f);
		GameObject bullet = find("Bullet(Clone)");
		// Projectiles fired by the weapon carry 10 damage with the projectile cause and use the
		// new projectile component only.
		Assert.Equal(10, (int)bullet.GetComponent<DamageInfo>().damage);
		Assert.Equal(New_BaseCharacter.CauseOfHealthModificationType.Projectile, bullet.GetComponent<DamageInfo>().cause);
		Assert.Equal(665f, (float)bullet.GetComponent<New_Projectile>().knockback_force, 3);
		Assert.Null(bullet.GetComponent<Projectile>());
		Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 0);
		// The first shot uses one round, so 9 becomes 8.
		Assert.Equal(8, (int)weapon.current_ammo_count);
		Assert.Equal(1, find("GunSmoke(Clone)").GetComponent<ParticleSystem>().times_played);
		Assert.Equal("Shot", weapon.GetComponent<AudioSource>().clip.name);
		Assert.False((bool)(ObscuredBool)getField(weapon, "is_recoil_done"));
		run(0.3f);
		Assert.True((bool)(ObscuredBool)getField(weapon, "is_recoil_done"));
		Assert.Equal(new Vector3(shoulder.x + 1, shoulder.y, 0.15f), weapon.transform.position);

		// Seven more shots leave 1 round without raising the out-of-ammo event; the eighth empties
		// the weapon and raises it once.
		for (int shots = 0; shots < 7; shots++) weapon.launchProjectile();
		Assert.Equal(0, ran_out);
		weapon.launchProjectile();
		Assert.Equal(0, (int)weapon.current_ammo_count);
		Assert.Equal(1, ran_out);
		int bullets = Object.FindObjectsOfType<New_Projectile>().Length;
		// Firing an empty weapon raises the event again and plays the empty click, but it spawns
		// no projectile.
		weapon.launchProjectile();
		Assert.Equal(2, ran_out);
		Assert.Equal("EmptyClick", weapon.GetComponent<AudioSource>().clip.name);
		Assert.Equal(bullets, Object.FindObjectsOfType<New_Projectile>().Length);
		Assert.False(weapon.has_ammo);

		New_Player_ShootingType target = makeShooter<New_Player_ShootingType>("Jessica", new Vector3(5, 0, 0));
		Assert.False(shooter.has_run_out_of_ammo);
		// The shooter only counts as out of ammo once its ninth and last projectile, at index 8,
		// has hit something.
		hit(weapon.active_projectiles[8].GetComponent<New_Projectile>(), target.gameObject);
		Assert.True(shooter.has_run_out_of_ammo);
		// Restocking refills to the same 9 rounds.
		weapon.restock();
		Assert.Equal(9, (int)weapon.current_ammo_count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AProjectileTakesTenHealthAndTheTenthKillsOnce()
	{
		startGame();
		New_Player_ShootingType target = makeShooter<New_Player_ShootingType>("Jessica", Vector3.zero);
		New_BaseCharacter.HealthModifyingInfo death = null;
		int deaths = 0;
		target.onDeath += info => { death = info; deaths++; };
		GameObject bullet = shot(10);
		bullet.GetComponent<DamageInfo>().cause = New_BaseCharacter.CauseOfHealthModificationType.Projectile;
		hit(target, bullet);
		// Each 10 damage hit takes 10 of the 100 health; the ninth loop hit reaches 0 and the
		// tenth hits a dead target.
		Assert.Equal(90, (int)target.health);
		for (int hits = 0; hits < 10; hits++) hit(target, bullet);
		Assert.Equal(0, (int)target.health);
		Assert.True(target.is_dead);
		// Death fires once, and its info carries the killing hit's cause and amount.
		Assert.Equal(1, deaths);
		Assert.Equal(New_BaseCharacter.CauseOfHealthModificationType.Projectile, death.cause);
		Assert.Equal(10, (int)death.amount);
		// A hit from an object without damage info does not raise another death.
		hit(target, new GameObject("Wall"));
		Assert.Equal(1, deaths);
	}

	[Fact]
	public void AnAiShooterRollsForAJamOnceAgainstItsChance()
	{
		startGame();
		AI_ShootingType unlucky = makeShooter<AI_ShootingType>("Pooli", Vector3.zero);
		New_Weapon jamming = Object.Instantiate(WeaponInventory.current_owned_weapon_prefab, unlucky.transform).GetComponent<New_Weapon>();
		AI_ShootingType lucky = makeShooter<AI_ShootingType>("Jessica", Vector3.zero);
		New_Weapon firing = Object.Instantiate(WeaponInventory.current_owned_weapon_prefab, lucky.transform).GetComponent<New_Weapon>();
		Engine.Frame(FRAME);
		// With no skills, an AI shooter's jam chance is 0.2; the test then forces it to 1 or 0 to
		// make the roll certain.
		Assert.Equal(0.2f, (float)unlucky.calculated_chance_of_jamming, 4);
		unlucky.calculated_chance_of_jamming = 1;
		lucky.calculated_chance_of_jamming = 0;
		jamming.launchProjectile();
		firing.launchProjectile();
		Assert.True(jamming.has_weapon_jammed && unlucky.has_jammed_weapon);
		// Both AI weapons start with 6 rounds; the jammed weapon keeps all 6 and the other drops
		// to 5.
		Assert.Equal(6, (int)jamming.current_ammo_count);
		Assert.False(firing.has_weapon_jammed);
		Assert.Equal(5, (int)firing.current_ammo_count);
		// Swapping the chances after the first shot changes nothing: the jammed weapon stays
		// jammed and the other keeps firing, so the roll is only made on the first launch.
		unlucky.calculated_chance_of_jamming = 0;
		lucky.calculated_chance_of_jamming = 1;
		jamming.launchProjectile();
		firing.launchProjectile();
		Assert.True(jamming.has_weapon_jammed);
		Assert.False(firing.has_weapon_jammed);
		Assert.Equal(4, (int)firing.current_ammo_count);
	}

	[Fact]
	public void SkillsScaleAmmoAndTheRagdollRewardReadsTheWeaponsName()
	{
		startGame();
		SkillInventory.owned_skills["Ammo Capacity"].current_points = 5;
		SkillInventory.owned_skills["Luck"].current_points = 4;
		New_Player_ShootingType shooter = makeShooter<New_Player_ShootingType>("Pooli", Vector3.zero);
		shooter.instantiateHandheldItem(WeaponInventory.current_owned_weapon_prefab);
		New_Weapon weapon = shooter.handheld_item.GetComponent<New_Weapon>();
		// A one-round weapon with 5 Ammo Capacity points ends with 2 rounds.
		weapon.max_ammo_count = 1;
		Engine.Frame(FRAME);
		Assert.Equal(2, (int)weapon.current_ammo_count);
		// 4 Luck points give a 0.06 chance of firing after a ground collision and lower the jam
		// chance from 0.2 to 0.12.
		Assert.Equal(0.06f, floatField(weapon, "fire_after_ground_collision_chance"), 4);
		Assert.Equal(0.12f, (float)shooter.calculated_chance_of_jamming, 4);
		Assert.Equal("S L-58(Clone)", weapon.name);
		// The ragdoll shot reward comes from the weapon's instance name, which must carry the
		// clone suffix.
		Assert.Equal(3, (int)weapon.getRagdollShotReward());
	}

	NewLocalVersusGameMode versus;
	New_BaseCharacter left { get { return CharacterManager.new_player_characters[0]; } }
	New_BaseCharacter right { get { return CharacterManager.new_player_characters[1]; } }
	/// <summary>
	/// Reads the mode's private round counter, which is stored obscured.
	/// </summary>
	int round { get { return (ObscuredInt)getField(versus, "current_round"); } }

	/// <summary>
	/// A new round replaces the characters, so this waits until the left character is a different
	/// object, then steps one frame so the new objects finish starting.
	/// </summary>
	void nextRound()
	{
		New_BaseCharacter old_left = left;
		runUntil(() => left != old_left);
		Engine.Frame(FRAME);
	}

	[Fact]
	public void LocalVersusMatchCountsRoundsScoresDeathsDrawsDoubleDisarmsAndEndsAtTheLimit()
	{
		startGame();
		GameManager.changeGameModeType(NewGameMode.GameModeType.LocalVersus);
		versus = (NewLocalVersusGameMode)GameManager.new_game_mode;
		runUntil(() => SceneManager.GetActiveScene().name == "Basement");
		Engine.Frame(FRAME);
		Assert.NotNull(find("NewLocalVersusGameModeSetupUI(Clone)"));
		Assert.Null(find("NewLocalVersusGameModeOverlayUI(Clone)"));
		Assert.Null(find("NewLocalVersusGameModeGameOverUI(Clone)"));
		// Increasing and then decreasing leaves the score limit at its default of 3.
		click("IncreaseButton");
		click("DecreaseButton");
		click("ConfirmButton");
		Assert.Equal(3, (int)(ObscuredInt)getField(versus, "score_limit"));
		Assert.Null(find("NewLocalVersusGameModeSetupUI(Clone)"));
		Assert.NotNull(find("NewLocalVersusGameModeOverlayUI(Clone)"));
		Assert.Equal(find("LeftCharacterSpawnPoint").transform.position, left.transform.position);
		Assert.Equal(find("RightCharacterSpawnPoint").transform.position, right.transform.position);
		New_Weapon left_weapon = left.GetComponentInChildren<New_Weapon>();
		Assert.Equal(99, (int)left_weapon.current_ammo_count);
		// Versus weapons get 99 rounds and 315 added force on top of the 665 base.
		Assert.Equal(665f + 315f, floatField(left_weapon, "force"), 3);
		Assert.NotNull(right.GetComponentInChildren<New_Weapon>());
		// A touch on the right of the screen fires the right player's weapon toward the left, with
		// the bullet spawning more than one unit left of that player.
		Engine.Touch(0, new Vector2(1800, 100));
		runUntil(() => find("Bullet(Clone)") != null, 1f);
		Assert.True(find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(find("Bullet(Clone)").transform.position.x < right.transform.position.x - 1);

		// Killing both players in the same round scores a point for each.
		hit(left, shot(100));
		hit(right, shot(100));
		Assert.Equal(("1", "1"), (text("LeftPlayerScoreText"), text("RightPlayerScoreText")));
		// Disarming the survivor's weapon is what moves the match to the next round here.
		hit(left.GetComponentInChildren<New_Weapon>(), shot(10));
		nextRound();
		Assert.Equal(1, round);
		Assert.False(left.is_dead);

		New_Weapon disarmed = left.GetComponentInChildren<New_Weapon>();
		hit(disarmed, shot(10));
		// A hit on the weapon unparents it from the character and marks the item as lost.
		Assert.True(left.has_lost_handheld_item);
		Assert.Null(disarmed.transform.parent);
		// Disarming both players ends the round without adding to either score.
		hit(right.GetComponentInChildren<New_Weapon>(), shot(10));
		nextRound();
		Assert.Equal(2, round);
		Assert.Equal("1", text("LeftPlayerScoreText"));
		// Disarming only one player does not end the round, even after a second.
		hit(left.GetComponentInChildren<New_Weapon>(), shot(10));
		run(1f);
		Assert.Equal(2, round);

		// This kill takes the left player to 2 and the match to round 3, at which the game over
		// panel names a winner.
		hit(right, shot(100));
		Assert.Equal("2", text("LeftPlayerScoreText"));
		nextRound();
		Assert.Equal(3, round);
		Assert.Equal("Left Player", text("WinnerText"));
		Localizer.current_language_name = "Russian";
		// Forcing the right score to 2 and rebuilding the panel shows how the winner text is
		// chosen and localized.
		setField(versus, "right_player_score", (ObscuredInt)2);
		call(versus, "enableGameOverUI");
		Assert.Equal("Игрок справа", text("WinnerText"));
		Localizer.current_language_name = "US English";
		call(versus, "enableGameOverUI");
		Assert.Equal("Right Player", text("WinnerText"));

		// Restarting returns to the setup panel with the round and scores reset to 0.
		click("RestartButton");
		runUntil(() => find("NewLocalVersusGameModeSetupUI(Clone)") != null);
		Assert.Equal(0, round);
		Assert.Null(find("NewLocalVersusGameModeGameOverUI(Clone)"));
		Assert.Equal("0", text("RightPlayerScoreText"));
		click("ConfirmButton");
		run(0.5f);
		hit(left, shot(100));
		Engine.Frame(FRAME);
		// Quitting mid-match returns to the main menu, with the fade fully cleared.
		click("QuitButton");
		run(1f);
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(0f, UIManager.fade_image.color.a);
		Assert.Equal(NewGameMode.GameModeType.None, GameManager.game_mode_type);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NewTutorialIsTaggedHooksItsEventsAfterTheFadeAndEndsCleanly()
	{
		startGame();
		GameManager.changeGameModeType(NewGameMode.GameModeType.Tutorial);
		NewTutorialGameMode tutorial = (NewTutorialGameMode)GameManager.new_game_mode;
		Assert.Equal(NewGameMode.GameModeType.Tutorial, tutorial.game_mode_type);
		// Checks the private static localization event to see when the tutorial subscribes to it.
		System.Reflection.FieldInfo localized = typeof(Localizer).GetField("onFinishedLocalizeAll", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		Assert.Null(localized.GetValue(null));
		// The tutorial subscribes only after 0.6 seconds of simulated time, and ending the mode
		// removes the handler again.
		run(0.6f);
		Assert.NotNull(localized.GetValue(null));
		tutorial.endGameMode();
		Engine.Frame(FRAME);
		Assert.True(tutorial == null);
		Assert.Null(localized.GetValue(null));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("NewMainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(NewGameMode.GameModeType.None, GameManager.game_mode_type);
		Assert.Empty(Engine.errors);
	}
}
