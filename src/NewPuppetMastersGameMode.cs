using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

#region NewPuppetMastersGameMode
/// <summary>
/// Theatre mode: one player puppet against a random unlocked character. Hits, wins and losses pay
/// fixed amounts of tokens and experience.
/// </summary>
public class NewPuppetMastersGameMode : NewGameMode
{
    protected AI_PuppetType enemy_script;
    protected Player_PuppetType player_script;
    protected NewPuppetMastersGameModeOverlayUI overlay_ui;
    #region UNITY callbacks
    /// <summary> Updates the game. </summary>
    protected override void Update()
    {
        // This override does not call base.Update, so the ad timer and the stuck-ad watchdog in
        // NewGameMode never run in this mode.
        if (this.overlay_ui && this.round_has_started)
        {
            this.overlay_ui.deactivateStartMessageText();
        }
    }
    #endregion

    #region INITIALIZATION
    /// <summary> Initializes the game mode. </summary>
    protected override void initializeGameMode()
    {
        // base.initializeGameMode already calls loadUI and loadNextLevel, so the borders and
        // game_mode_type are set only after the first scene load has been requested.
        base.initializeGameMode();
        GameObject top_border = new GameObject("BorderTop");
        GameObject right_border = new GameObject("BorderRight");
        GameObject bottom_border = new GameObject("BorderBottom");
        GameObject left_border = new GameObject("BorderLeft");
        // Each border sits at the midpoint of a screen edge, converted to world space through the
        // main camera.
        top_border.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
        right_border.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));
        bottom_border.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
        left_border.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
        BoxCollider2D top_border_collider = top_border.AddComponent<BoxCollider2D>();
        BoxCollider2D right_border_collider = right_border.AddComponent<BoxCollider2D>();
        BoxCollider2D bottom_border_collider = bottom_border.AddComponent<BoxCollider2D>();
        BoxCollider2D left_border_collider = left_border.AddComponent<BoxCollider2D>();
        // The collider sizes use the screen size in pixels as world units, while the positions are
        // in world units.
        top_border_collider.size = new Vector2(Screen.width, 0.1f);
        right_border_collider.size = new Vector2(0.1f, Screen.height);
        bottom_border_collider.size = new Vector2(Screen.width, 0.1f);
        left_border_collider.size = new Vector2(0.1f, Screen.height);
        this.game_mode_type = GameModeType.PuppetMasters;
    }
    #endregion

    #region EVENT RESPONSES
    /// <summary> Called when scene starts loading. </summary>
    /// <param name="scene"> The scene that was loaded. </param>
    /// <param name="load_scene_mode"> The scene load mode that was responded. </param>
    protected override void onSceneLoad(Scene scene, LoadSceneMode load_scene_mode)
    {
        base.onSceneLoad(scene, load_scene_mode);
        // The scene must contain an object named TheatreSceneScript with a TheatreScene component,
        // or this throws.
        TheatreScene theatre_scene_script = GameObject.Find("TheatreSceneScript").GetComponent<TheatreScene>();
        // These handlers are added on every scene load and never removed here. If the same
        // TheatreScene survives a reload, each handler runs more than once.
        theatre_scene_script.onCameraFinishedLerping += activateFight;
        theatre_scene_script.onCurtainsFinishedOpening += onCurtainOpened;
        theatre_scene_script.moveCurtains();
    }
    #endregion

    #region LOAD
    /// <summary> Loads the UI. </summary>
    protected override void loadUI()
    {
        base.loadUI();
        // The resource names must match prefabs under a Resources folder. Resources.Load returns
        // null for a missing name, and Instantiate then throws.
        this.overlay_ui_object = Instantiate(Resources.Load("NewPuppetMastersGameModeOverlayUI") as GameObject);
        this.overlay_ui_object.SetActive(false);
        this.run_over_ui_object = Instantiate(Resources.Load("NewPuppetMastersGameModeGameOverUI") as GameObject);
        // Restart and quit on the game-over UI map to restartGameMode and endGameMode. endGameMode
        // quits only after the account save returns.
        this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().onRestartTriggered += this.restartGameMode;
        this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().onQuitTriggered += this.endGameMode;
        this.run_over_ui_object.SetActive(false);
    }
    /// <summary> Setup overlay-game ui for the next level/scene. </summary>
    protected override void loadNextLevel()
    {
        base.loadNextLevel();
        // Every round in this mode reloads the same Theater scene.
        HQHQSceneManager.LoadScene("Theater");

    }
    #endregion

    #region EVENT RESPONSES
    /// <summary> Called when scene is loaded. </summary>
    /// <param name="scene_load"> Data for the loaded scene. </param>
    protected override void onSceneFinishedLoading(HQHQSceneManager.SceneLoad scene_load)
    {
        base.onSceneFinishedLoading(scene_load);
    }
    #endregion

    #region LOGIC
    /// <summary> Logic upon start of game mode run. </summary>
    protected override void runStart()
    {
        base.runStart();
    }
    /// <summary> Logic upon start of game mode round. </summary>
    protected override void roundStart()
    {
        base.roundStart();
    }
    /// <summary> Prepare the level. </summary>
    protected override void prepareLevel()
    {
        base.prepareLevel();
    }
    /// <summary> Grab all the scene objects. </summary>
    protected override void grabSceneObjects()
    {
        base.grabSceneObjects();
    }
    /// <summary> Spawns the game mode objects. </summary>
    protected override void spawnGameModeObjects()
    {
        base.spawnGameModeObjects();
    }
    /// <summary> Spawns the characters. </summary>
    protected override void spawnCharacters()
    {
        base.spawnCharacters();
        // Character lists are cleared before spawning, so each round starts with exactly one
        // player and one AI.
        CharacterManager.clearCharacterScripts();
        GameObject player_character = Instantiate(CharacterInventory.current_owned_character_prefab);
        // Existing behaviours are stripped from the prefab copies so that only the puppet scripts
        // added below drive them.
        CharacterManager.clearAllScriptsFromCharacter(player_character);
        this.player_script = player_character.AddComponent<Player_PuppetType>();
        // Both puppets are shrunk by the same factor to fit the theatre stage.
        player_character.transform.localScale /= 1.25f;
        CharacterManager.new_player_characters.Add(player_script);
        player_character.transform.position = GameObject.Find("LeftCharacterSpawnPoint").transform.position;
        player_script.onDeath += onPlayerLose;
        // Picks a uniformly random unlocked name. Range with int arguments excludes the upper
        // bound, so the index stays valid. With an empty list, the index is out of range and this
        // throws. The name must also be a loadable resource.
        string key = CharacterInventory.getUnlockedCharactersNames()[UnityEngine.Random.Range(0, CharacterInventory.getUnlockedCharactersNames().Count)];
        GameObject ai_character = Instantiate(Resources.Load(key) as GameObject);
        CharacterManager.clearAllScriptsFromCharacter(ai_character);
        this.enemy_script = ai_character.AddComponent<AI_PuppetType>();
        // The opponent is shown without a fashion item.
        enemy_script.changeFashionItem("None");
        ai_character.transform.localScale /= 1.25f;
        CharacterManager.new_ai_characters.Add(enemy_script);
        ai_character.transform.position = GameObject.Find("RightCharacterSpawnPoint").transform.position;
        // The enemy's death counts as a player win, and each enemy collision pays a hit bonus.
        enemy_script.onDeath += onPlayerWin;
        enemy_script.onCollision += onEnemyHit;
        player_script.enabled = true;
        enemy_script.enabled = true;
        // Toggling each object off and back on re-runs OnDisable and OnEnable on the newly added
        // scripts after they are enabled.
        player_script.gameObject.SetActive(false);
        player_script.gameObject.SetActive(true);
        enemy_script.gameObject.SetActive(false);
        enemy_script.gameObject.SetActive(true);
    }
    /// <summary>
    /// A loss pays 50 tokens and 15 experience, half of a win. The game-over UI is shown with
    /// restart and quit options.
    /// </summary>
    protected void onPlayerLose(New_BaseCharacter.HealthModifyingInfo the_death)
    {
        DeulToken.Earning earning = new DeulToken.Earning(50, System.DateTime.UtcNow);
        ExperienceManager.experienceEarned(new Experience.Earning(15, System.DateTime.UtcNow));
        DeulTokenManager.deulTokenCollected(earning);
        this.run_over_ui_object.SetActive(true);
        // Only US English and Russian set the retry text. Any other language keeps the prefab's
        // default text.
        if (Localizer.current_language_name == "US English")
        {
            this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().setTryAgainText("Try Again?");
        }
        else if (Localizer.current_language_name == "Russian")
        {
            this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().setTryAgainText("Еще раз?");
        }
    }
    protected void onPlayerWin(New_BaseCharacter.HealthModifyingInfo the_death)
    {
        // A win pays 100 tokens and 30 experience, twice a loss.
        DeulToken.Earning earning = new DeulToken.Earning(100, System.DateTime.UtcNow);
        ExperienceManager.experienceEarned(new Experience.Earning(30, System.DateTime.UtcNow));
        DeulTokenManager.deulTokenCollected(earning);
        this.run_over_ui_object.SetActive(true);
        if (Localizer.current_language_name == "US English")
        {
            this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().setTryAgainText("Well Done! Again?");
        }
        else if (Localizer.current_language_name == "Russian")
        {
            this.run_over_ui_object.GetComponent<NewPuppetMastersGameModeGameOverUI>().setTryAgainText("Победа! Еще разок?");
        }
    }
    public void onEnemyHit(New_BaseCharacter current_character)
    {
        // Each hit on the enemy pays 5 tokens and no experience, on every collision the AI
        // reports.
        DeulToken.Earning earning = new DeulToken.Earning(5, System.DateTime.UtcNow);
        DeulTokenManager.deulTokenCollected(earning);
    }
    public void onCurtainOpened()
    {
        // The overlay UI is linked to both fighters only after the curtains open. Before that, its
        // player references are unset.
        NewPuppetMastersGameModeOverlayUI ui = this.overlay_ui_object.GetComponent<NewPuppetMastersGameModeOverlayUI>();
        ui.left_player_script = player_script;
        ui.right_player_script = enemy_script;
        ui.deactivateStartMessageText();
    }
    /// <summary> Enables the overlay UI. </summary>
    protected override void enableOverlayUI()
    {
        base.enableOverlayUI();
    }
    /// <summary> Called when UI finished fade in. </summary>
    protected override void onFinishedFadingInUI()
    {
        base.onFinishedFadingInUI();
    }
    /// <summary> Triggers the continue action in the game. </summary>
    protected override void triggerContinue()
    {
        base.triggerContinue();
    }
    /// <summary> Times if should show ad. If so it shows it otherwise just continues </summary>
    protected override void checkIfShouldShowInterstitial()
    {
        base.checkIfShouldShowInterstitial();
    }
    /// <summary> Cleans up the level. </summary>
    protected override void cleanUpLevel()
    {
        base.cleanUpLevel();
    }
    /// <summary> Prepares level for loading the next one. </summary>
    protected override void prepareLevelLoad()
    {
        base.prepareLevelLoad();
    }
    /// <summary> Ends the round. </summary>
    protected override void roundEnd()
    {
        base.roundEnd();
    }
    /// <summary> Save the round object </summary>
    protected override void saveAllAccountData(ObscuredBool should_save_locally)
    {
        base.saveAllAccountData(should_save_locally);
    }
    /// <summary> Lets go of scene objects. </summary>
    protected override void letGoOfSceneObjects()
    {
        base.letGoOfSceneObjects();
    }
    /// <summary> Ends the run. </summary>
    protected override void runEnd()
    {
        base.runEnd();
    }
    /// <summary> Restarts the game mode. </summary>
    protected override void restartGameMode()
    {
        base.restartGameMode();
    }
    /// <summary> Continue the game mode. </summary>
    protected override void continueGameMode()
    {
        base.continueGameMode();
    }
    /// <summary> Called to end the game mode. Does not instantly quit. </summary>
    public override void endGameMode()
    {
        base.endGameMode();
    }
    /// <summary> Instantly quit the game mode. </summary>
    public override void quitGameMode()
    {
        base.quitGameMode();
    }
    /// <summary> Cleans up the game mode. </summary>
    protected override void cleanUpGameMode()
    {
        base.cleanUpGameMode();
    }
    /// <summary> Destroys the UI. </summary>
    protected override void destroyUI()
    {
        base.destroyUI();
    }
    #endregion

    #region Event Responses
    /// <summary> Activates fight once curtain finishes opening </summary>
    public void activateFight()
    {
        // Both fighters become active together when the camera finishes its lerp, so neither can
        // act first.
        this.player_script.activateFight();
        this.enemy_script.activateFight();
    }
    #endregion
}
#endregion
