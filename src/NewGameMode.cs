using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base for every game mode: it lives across scene loads, tracks run and round state, gates
/// interstitial ads on a timer, and saves account data when a round or the whole mode ends.
/// Subclasses fill in the empty hooks and call base first.
/// </summary>
public abstract class NewGameMode : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Seconds to wait after an ad attempt before forcing the next level load anyway, so a stalled
    /// ad callback cannot leave the player stuck.
    /// </summary>
    protected const float NEXT_ROUND_BUG_FIX_TIMER_MAX = 3f;
    #endregion

    #region Enums and Data Structures
    public enum GameModeType
    {
        None = 0,
        JunkShooting = 950,
        PuppetMasters = 1550,
        Survival = 1850,
        Tutorial = 2850,
        LocalVersus = 11150,
        BluetoothVersus = 20150,
        WifiVersus = 32250,
        OnlineVersus = 41450
    }
    public class GameModeRun
    {
        public System.DateTime start_datetime;
        public System.DateTime end_datetime;
        public New_BaseCharacter.CharacterInfo new_player_stat;
        public BaseCharacter.CharacterInfo player_stat;
        public List<DeulToken.Earning> deul_token_earnings = new List<DeulToken.Earning>();
        public List<Experience.Earning> experience_earnings = new List<Experience.Earning>();
        public List<HQHQSceneManager.SceneLoad> scene_load_times = new List<HQHQSceneManager.SceneLoad>();
    }
    public class GameModeRound
    {
        public System.DateTime start_datetime;
        public System.DateTime end_datetime;
        public ObscuredString scene_name;
        public List<DeulToken.Earning> deul_token_earnings = new List<DeulToken.Earning>();
        public List<Experience.Earning> experience_earnings = new List<Experience.Earning>();
        public List<StatisticRecorder.ContentItemStat> acquired_content_item_stats = new List<StatisticRecorder.ContentItemStat>();
        public List<BaseCharacter.CharacterInfo> ai_stats = new List<BaseCharacter.CharacterInfo>();
        public List<New_BaseCharacter.CharacterInfo> new_ai_stats = new List<New_BaseCharacter.CharacterInfo>();
        public List<Breakable.BreakableBreak> breakable_breaks = new List<Breakable.BreakableBreak>();
    }
    public class GiftGamingRound : GameModeRound
    {
        public ObscuredBool did_player_break_crate;

        public GiftGamingRound()
        {
            this.did_player_break_crate = false;
        }
    }
    #endregion

    #region Variables
    [HideInInspector] public GameModeType game_mode_type;/// <summary> The game mode type. </summary>
    protected GameObject overlay_ui_object;/// <summary> The overlay UI. </summary>
    protected GameObject run_over_ui_object;/// <summary> The gameover UI. </summary>
    protected GameObject round_over_ui_object;
    protected ObscuredBool run_has_started;/// <summary> If run /stage has started. A run / stage is the hq hq or hq vs hq stage. </summary>
    protected ObscuredBool round_has_started;/// <summary> If round / level has started. A round / level is the scene / level played in. </summary>
    protected ObscuredBool run_is_over;/// <summary> If run has ended. </summary>
    protected ObscuredBool round_is_over;/// <summary> If round has ended. </summary>
    protected ObscuredBool game_mode_is_over;/// <summary> If game mode has ended. </summary>
    protected ObscuredBool ready_for_round_end;
    protected ObscuredBool ready_for_run_end;
    protected ObscuredBool is_gift_gaming_round;
    protected DateTime initial_ad_timer = new DateTime();
    protected ObscuredBool has_attempted_to_show_ad;
    protected ObscuredFloat next_round_bug_fix_timer = 0;
    protected CameraStateMachine camera_state_machine;//used for grabbing tags
    #endregion

    #region Initialization
    /// <summary> Called at start of object. </summary>
    protected virtual void Awake()
    {
        // Kept alive because the mode spans many scene loads. Its own event handlers must be
        // unhooked in cleanUpGameMode before it is destroyed.
        DontDestroyOnLoad(this.gameObject);
        // Initialization is deferred until the screen has faded out, so UI loading and the first
        // scene load happen behind the fade.
        UIManager.fadeOutThenCallBack(initializeGameMode);
        GameObject ground = GameObject.FindGameObjectWithTag("Ground");
        if (ground)
        {
            ground.AddComponent<VelocityTracker>();
            DamageInfo damage_info = ground.AddComponent<DamageInfo>();
            damage_info.cause = New_BaseCharacter.CauseOfHealthModificationType.Environment;
            // A very large damage value, so contact with the ground acts as an instant kill
            // credited to the environment.
            damage_info.damage = 10000;
            damage_info.who_created_me = new New_BaseCharacter.CharacterInfo() { name = "God" };
        }
    }
    /// <summary> Initializes the game mode. </summary>
    protected virtual void initializeGameMode()
    {
        // Add connections
        SceneManager.sceneLoaded += this.onSceneLoad;
        // Every subscription here has a matching unsubscribe in cleanUpGameMode; add and remove
        // them in pairs, or static events will keep calling a destroyed mode.
        HQHQSceneManager.onSceneFinishedLoading += this.onSceneFinishedLoading;
        DeulTokenManager.onDeulTokenCollected += this.onDeulTokenCollected;
        ExperienceManager.onExperienceEarned += this.onExperienceEarned;
        Localizer.onFinishedLocalizeAll += onFinishedLocalizeAll;
        // Set flags
        run_has_started = false;
        round_has_started = false;
        run_is_over = false;
        round_is_over = false;
        game_mode_is_over = false;
        // Load
        loadUI();
        // loadUI must run before loadNextLevel, because the scene load ends in enableOverlayUI,
        // which needs overlay_ui_object to exist.
        loadNextLevel();
    }
    #endregion

    #region Update
    /// <summary> Updates the game mode. </summary>
    protected virtual void Update()
    {
        // The ad timer is reset to default after each ad, and this restarts it on the next frame.
        // A default value therefore means the clock is not running yet.
        if (initial_ad_timer == default(DateTime))
        {
            initial_ad_timer = System.DateTime.UtcNow;
        }

        // If an ad was requested but neither callback has cleared this flag within
        // NEXT_ROUND_BUG_FIX_TIMER_MAX seconds, the level load is forced. With the 3 s limit, a
        // silent ad moves on about 3 s after the request.
        if (has_attempted_to_show_ad)
        {
            if (next_round_bug_fix_timer < NEXT_ROUND_BUG_FIX_TIMER_MAX)
            {
                next_round_bug_fix_timer += Time.deltaTime;
            }
            else
            {
                Debug.Log("Ad Error!");
                has_attempted_to_show_ad = false;
                next_round_bug_fix_timer = 0;
                // An ad callback that arrives after this finds the flag cleared and does nothing.
                prepareLevelLoad();
            }
        }

        if (run_has_started == false)
            return;
        if (round_has_started == false)
            return;
    }
    #endregion

    #region Load
    /// <summary> Loads the UI. </summary>
    protected virtual void loadUI()
    {

    }
    /// <summary> Setup overlay-game ui for the next level/scene. </summary>
    protected virtual void loadNextLevel()
    {
        // Clearing the flag and the timer here stops the watchdog in Update once the next level
        // has really started loading, and gives the next ad attempt its full wait.
        has_attempted_to_show_ad = false;
        next_round_bug_fix_timer = 0;
        // Make Game-related-UI invisible
        if (round_over_ui_object)
        {
            this.round_over_ui_object.SetActive(false);
        }
        // Remove sliding in ExperienceBar
        UIManager.cancelExperienceBarRewardDisplay();
    }
    #endregion

    #region Event Responses
    /// <summary> Called when a scene is loaded. </summary>
    /// <param name="scene">The scene that was loaded. </param>
    /// <param name="load_scene_mode">The load scene mode additive or single. </param>
    protected virtual void onSceneLoad(Scene scene, LoadSceneMode load_scene_mode)
    {
        // Fires on every scene load, including ones not started by this mode, until
        // cleanUpGameMode unhooks it.
        enableOverlayUI();
        // Only the first load after a start or restart begins a run. Later loads begin only a new
        // round, because roundEnd clears round_has_started but not run_has_started.
        if (run_has_started == false)
            runStart();
        if (round_has_started == false)
            roundStart();
    }
    /// <summary> Called when scene loaded. </summary>
    /// <param name="scene_load"> Data for the loaded scene. </param>
    protected virtual void onSceneFinishedLoading(HQHQSceneManager.SceneLoad scene_load)
    {

    }
    #endregion

    #region Logic
    /// <summary> Logic upon start of game mode run. </summary>
    protected virtual void runStart()
    {
        run_has_started = true;
        run_is_over = false;
    }
    /// <summary> Logic upon start of game mode round. </summary>
    protected virtual void roundStart()
    {
        // The level is prepared before round_has_started is set, so anything that checks the flag
        // sees the round start only after the scene objects and characters exist.
        prepareLevel();
        round_has_started = true;
        round_is_over = false;
    }
    /// <summary> Prepare the level. </summary>
    protected virtual void prepareLevel()
    {
        grabSceneObjects();
        spawnGameModeObjects();
        enableOverlayUI();
    }
    /// <summary> Grab all the scene objects. </summary>
    protected virtual void grabSceneObjects()
    {
        this.camera_state_machine = GameObject.FindObjectOfType<CameraStateMachine>();
    }
    /// <summary> Spawns the game mode objects. </summary>
    protected virtual void spawnGameModeObjects()
    {
        spawnCharacters();
    }
    /// <summary> Spawns the characters. </summary>
    protected virtual void spawnCharacters()
    {

    }
    /// <summary> Enables the overlay UI. </summary>
    protected virtual void enableOverlayUI()
    {
        // Throws if loadUI in a subclass did not create overlay_ui_object.
        this.overlay_ui_object.SetActive(true);
        UIManager.enablePauseUI();
    }
    /// <summary> Called when UI finished localizing. </summary>
    protected void onFinishedLocalizeAll()
    {
        UIManager.fadeInThenCallBack(this.onFinishedFadingInUI);
    }
    /// <summary> Called when UI finished fade in. </summary>
    protected virtual void onFinishedFadingInUI()
    {

    }
    /// <summary> Triggers the continue action in the game. </summary>
    protected virtual void triggerContinue()
    {
        checkIfShouldShowInterstitial();
    }
    /// <summary> Times if should show ad. If so it shows it otherwise just continues </summary>
    protected virtual void checkIfShouldShowInterstitial()
    {
        // VIP accounts never see interstitials.
        if (Account.account_type == "VIP")
        {
            prepareLevelLoad();
        }
        else if((System.DateTime.UtcNow - initial_ad_timer).TotalSeconds < Account.seconds_till_next_ad)
        {
            print("no adverts " + (System.DateTime.UtcNow - initial_ad_timer).TotalSeconds);
            prepareLevelLoad();
        }
        else if ((System.DateTime.UtcNow - initial_ad_timer).TotalSeconds > Account.seconds_till_next_ad && has_attempted_to_show_ad)
        {
            print("ad glich" + (System.DateTime.UtcNow - initial_ad_timer).TotalSeconds);
            initial_ad_timer = new DateTime();
            has_attempted_to_show_ad = false;
            prepareLevelLoad();
        }
        else
        {
            print("displayed ad " + (System.DateTime.UtcNow - initial_ad_timer).TotalSeconds);
            // Resetting to default makes Update restart the timer on the next frame, so the next
            // gap is measured from about now.
            initial_ad_timer = new DateTime();
            has_attempted_to_show_ad = true;
            // The same method is passed for both callbacks, so the next level loads whether the ad
            // completes or fails.
            AdManager.displayInterstitial(this.onAdOver, this.onAdOver);
        }
    }
    /// <summary> Loads the next level after an ad. It clears the flag first, so neither the watchdog nor a
    /// late callback loads it a second time. </summary>
    protected void onAdOver()
    {
        if (has_attempted_to_show_ad)
        {
            has_attempted_to_show_ad = false;
            prepareLevelLoad();
        }
    }
    /// <summary> Cleans up the level. </summary>
    protected virtual void cleanUpLevel()
    {

    }
    /// <summary> Prepares level for loading the next one. </summary>
    protected virtual void prepareLevelLoad()
    {
        roundEnd();
        UIManager.fadeOutThenCallBack(this.loadNextLevel);
    }
    /// <summary> Ends the round. </summary>
    protected virtual void roundEnd()
    {
        round_has_started = false;
        // Each round-over path saves once here. While the mode is ending, roundEnd skips this
        // save, and endGameMode does a single non-local save instead.
        round_is_over = true;
        letGoOfSceneObjects();
        // The gift-gaming flag lasts only one round.
        this.is_gift_gaming_round = false;
        // need to save all as otherwise the round record will be cached 
        if (!this.game_mode_is_over)
        {
            this.saveAllAccountData(true);
        }
    }
    /// <summary> Save the round object </summary>
    protected virtual void saveAllAccountData(ObscuredBool should_save_locally)
    {
        PlayerDatabase.saveAllAccountData(this.processAllAccountDataCallback, should_save_locally);
    }
    /// <summary> Processes the callback object. </summary>
    protected void processAllAccountDataCallback(PlayerDatabaseUtils.ObscuredResponseError[] errors, ObscuredString[] actions)
    {
        // A failed save is shown to the player; the action message is built but never used.
        if (errors.Length > 0)
        {
            ObscuredString error_message = PlayerDatabaseUtils.getConcatenatedErrors(errors);
            UIManager.enableMessageWindow(error_message);
        }
        else
        {
            ObscuredString action_message = PlayerDatabaseUtils.getConcatenatedActions(actions);
        }
        // Quitting waits for this save callback, so account data is written before the mode is
        // destroyed. If the callback never fires, the request UI stays up and the mode never
        // quits.
        if (this.game_mode_is_over)
        {
            PlayerDatabaseUtils.disableRequestUI("GameMode.endGameMode()");
            quitGameMode();
        }
    }
    /// <summary> Lets go of scene objects. </summary>
    protected virtual void letGoOfSceneObjects()
    {

    }
    /// <summary> Ends the run. </summary>
    protected virtual void runEnd()
    {
        run_has_started = false;
        run_is_over = true;
    }
    /// <summary> Restarts the game mode. </summary>
    protected virtual void restartGameMode()
    {
        // Tears down the round and the run, then clears all flags, so the next scene load sets
        // both run and round started again.
        roundEnd();
        runEnd();

        // Reset
        run_has_started = false;
        round_has_started = false;
        run_is_over = false;
        round_is_over = false;

        // Make Game-related-UI invisible
        if (round_over_ui_object)
        {
            this.round_over_ui_object.SetActive(false);
        }
        if (run_over_ui_object)
        {
            run_over_ui_object.SetActive(false);
        }
        // Begin fading everything out
        UIManager.fadeOutThenCallBack(this.loadNextLevel);
    }
    /// <summary> Continue the game mode. </summary>
    protected virtual void continueGameMode()
    {
        // Clearing these flags before roundEnd means a continue starts a new round without ending
        // the run.
        ready_for_round_end = false;
        ready_for_run_end = false;
        roundEnd();

        // Make Game-related-UI invisible
        if (round_over_ui_object)
        {
            this.round_over_ui_object.SetActive(false);
        }
        if (run_over_ui_object)
        {
            run_over_ui_object.SetActive(false);
        }

        UIManager.fadeOutThenCallBack(this.loadNextLevel);
    }
    /// <summary> Called to end the game mode. Does not instantly quit. </summary>
    public virtual void endGameMode()
    {
        // The game is paused while the final save is in flight. quitGameMode unpauses it.
        TimeManager.instance.Pause();
        Debug.Log("endGameMode");
        // This must be set before roundEnd so that roundEnd skips its local save and the save
        // callback knows to quit.
        game_mode_is_over = true;
        roundEnd();
        runEnd();
        // using server response to wait for all account data to be saved
        PlayerDatabaseUtils.enableRequestUI("GameMode.endGameMode()");
        saveAllAccountData(false);
    }
    /// <summary> Instantly quit the game mode. </summary>
    public virtual void quitGameMode()
    {
        TimeManager.instance.UnPause();
        Debug.Log(Time.timeScale);
        cleanUpGameMode();
        // Resets the current mode type to None before this object is destroyed and the main menu
        // is loaded.
        GameManager.changeGameModeType(NewGameMode.GameModeType.None);
    }
    /// <summary> Cleans up the game mode. </summary>
    protected virtual void cleanUpGameMode()
    {
        destroyUI();
        SceneManager.sceneLoaded -= this.onSceneLoad;
        HQHQSceneManager.onSceneFinishedLoading -= this.onSceneFinishedLoading;
        DeulTokenManager.onDeulTokenCollected -= this.onDeulTokenCollected;
        ExperienceManager.onExperienceEarned -= this.onExperienceEarned;
        Localizer.onFinishedLocalizeAll -= this.onFinishedLocalizeAll;
        // A fade still under way would call back into this ended mode; the main menu fades in instead.
        UIManager.fadeInThenCallBack(null);
        // Destroy is deferred to the end of the frame, so goToMainMenu below still runs on this
        // object.
        Destroy(this.gameObject);
        HQHQSceneManager.goToMainMenu();
    }
    /// <summary> Destroys the UI. </summary>
    protected virtual void destroyUI()
    {
        UIManager.disablePauseUI();
        Destroy(this.overlay_ui_object);
        if (this.round_over_ui_object != null)
        {
            Destroy(this.round_over_ui_object);
        }
        Destroy(this.run_over_ui_object);
    }
    #endregion

    #region Event Responses
    /// <summary> Called when a deul token is collected. </summary>
    /// <param name="the_earning"> Information about the deul tokens earned. </param>
    protected virtual void onDeulTokenCollected(DeulToken.Earning the_earning)
    {

    }
    /// <summary> Called when experience is earned. </summary>
    /// <param name="the_earning"> Information about the experience earned. </param>
    protected virtual void onExperienceEarned(Experience.Earning the_earning)
    {

    }
    #endregion
}
