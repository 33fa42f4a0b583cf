/*
 * Drives all scene changes for the game by loading each level's scenes additively next to a
 * persistent "Start" scene. A level is loaded either straight away, where LoadLevel runs a
 * coroutine and SceneLoaded counts arrivals before StartLoad raises levelLoaded and hides the
 * loading screen, or ahead of time, where LoadPlayerLevelAsync holds scenes unactivated until
 * AllowLevelAsyncActivation and StartLevelAsync swaps them in. A separate final-scene pair,
 * LoadFinalSceneAsync then StartFinalScene, preloads and activates an ending level. NEXT_LEVEL
 * events store a target that a later CHANGE_LEVEL event loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "LevelManager", menuName = "Managers/Level manager")]
public class LevelManager : ScriptableObject
{
    private bool m_IsApplicationQuit;
    private PlayerLevel levelToLoad;
    private LevelScene m_MainScene;
    /// <summary>
    /// Counts sceneLoaded callbacks for the current level's scenes; loading finishes when it
    /// reaches m_ScenesToLoad.
    /// </summary>
    private int m_ScenesLoaded;
    private int m_ScenesToLoad;
    /// <summary>
    /// Pending operations of the preloaded level; null means nothing is preloaded.
    /// </summary>
    private List<AsyncOperation> m_AsyncOperations;
    private LevelBase m_CurrentLevelBase;
    /// <summary>
    /// Level preloaded by LoadFinalSceneAsync, needed later by StartFinalScene.
    /// </summary>
    private LevelBase m_PrevLevelBase;
    private PlayerLevel m_LevelBeingLoadedAsync;
    public LevelBase CurrentLevel { get; private set; }
    public PlayerLevel PlayerLevel { get; private set; }
    public event EventHandler<LevelLoadedEventArgs> levelLoaded;

    public Action loaderFinish;

    /// <summary>
    /// Fields on the asset keep their values between uses, so this resets the loading state to null
    /// or zero; event subscribers, loaderFinish and the quit flag are kept.
    /// </summary>
    public void ClearInfo()
    {
        PlayerLevel = null;
        levelToLoad = null;
        m_MainScene = null;
        m_ScenesLoaded = 0;
        m_ScenesToLoad = 0;
        m_AsyncOperations = null;
        m_CurrentLevelBase = null;
        m_PrevLevelBase = null;
        m_LevelBeingLoadedAsync = null;
        CurrentLevel = null;
    }

    /// <summary>
    /// Covers the screen, unloads every loaded scene except "Start", then loads "Menu" additively.
    /// </summary>
    public void LoadMenu()
    {
        EventManager.Instance.SendEvent(EventNames.UIEvents.BLACK_SCREEN, true);
        var loadedScenes = GetLoadedScenes();
        foreach (var scene in loadedScenes)
        {
            if (scene.name != "Start")
            {
                SceneManager.UnloadSceneAsync(scene.name);
            }
        }
        
         // Subscribes before loading so the one-shot handler catches the next sceneLoaded
         // callback.
         SceneManager.sceneLoaded += SetMenuActive;
         SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
    }
    
    /// <summary>
    /// Acts on the first scene loaded after LoadMenu subscribes, makes it active and removes
    /// itself, so it runs once per LoadMenu call.
    /// </summary>
    void SetMenuActive(Scene scene, LoadSceneMode mode) 
    {
        SceneManager.SetActiveScene(scene);
        SceneManager.sceneLoaded -= SetMenuActive;
        EventManager.Instance.SendEvent(EventNames.UIEvents.BLACK_SCREEN, false);
    }
    
    /// <summary>
    /// Clears every scene but "Start", loads the "Bedroom" scene beside the saved level, and shows
    /// the lives UI after the loading time.
    /// </summary>
    public void LoadSavedGame(PlayerLevel levelToLoad)
    {
        var loadedScenes = GetLoadedScenes();
        foreach (var scene in loadedScenes)
        {
            if (scene.name != "Start")
            {
                SceneManager.UnloadSceneAsync(scene.name);
            }
        }

        SceneManager.LoadSceneAsync("Bedroom", LoadSceneMode.Additive);
        LoadLevel(levelToLoad);
        // With one life left, the bad ending is preloaded so StartFinalScene can switch to it
        // without waiting.
        if (ProgressManager.Instance.PlayerInfo.Lives == 1)
        {
            GameManager.Instance.Level.LoadFinalSceneAsync(LevelInfo.EndBad);
        }
        
        GameManager.Instance.StartCoroutine(BeginLoading());

    }

    /// <summary>
    /// Waits in unscaled time, so a paused timescale does not delay the lives display.
    /// </summary>
    private IEnumerator BeginLoading()
    {
        yield return new WaitForSecondsRealtime(GameSettings.Instance.TimeShowLoading);
        EventManager.Instance.SendEvent(EventNames.UIEvents.SHOW_LIVES);
    }


    /// <summary>
    /// Makes "Bedroom" the active scene and moves the player object into it so the object is not
    /// lost when other scenes unload.
    /// </summary>
    public void ActivateBedroom()
    {
        Scene targetScene = SceneManager.GetSceneByName("Bedroom");
        SceneManager.SetActiveScene(targetScene);
        SceneManager.MoveGameObjectToScene(GameManager.Instance.Player.GetPlayer().gameObject, targetScene);

        if (CurrentLevel.Level != LevelInfo.Bedroom)
        {
            UnloadCurrentScenes();
            // Park is preloaded and allowed to activate at once, while CurrentLevel is set to the
            // Bedroom level so later unloads target Bedroom's scene list.
            LoadLevelAsync(LevelInfo.Park);
            AllowLevelAsyncActivation();
            CurrentLevel = LevelBase.GetLevel(LevelInfo.Bedroom);
        }
        
        EventManager.Instance.SendEvent(EventNames.Game.ACTIVATE_BEDROOM);
    }
    

    /// <summary>
    /// Shows the loading screen for the target level, unloads the current level's scenes, and
    /// starts the coroutine that loads the new ones.
    /// </summary>
    public void LoadLevel(PlayerLevel playerLevel)
    {
        PlayerLevel = playerLevel;
        GameManager.Instance.Music.StopPlaying();
        GameManager.Instance.Sound.Play("ChangeLevel");
        EventManager.Instance.SendEvent(EventNames.UIEvents.LOADING, new LoadingEventArgs(true, PlayerLevel.level));
        UnloadCurrentScenes();
        CurrentLevel = LevelBase.GetLevel(PlayerLevel.level);
        GameManager.Instance.StartCoroutine(LoadLevel(CurrentLevel));
    }

    /// <summary>
    /// Loads the level's scenes one after another, each finishing before the next starts;
    /// SceneLoaded does the counting and completion.
    /// </summary>
    private IEnumerator LoadLevel(LevelBase level)
    {
        // Single throws unless the level has exactly one scene marked IsMain.
        m_MainScene = level.Scenes.Single(s => s.IsMain);
        m_ScenesToLoad = level.Scenes.Count;
        m_ScenesLoaded = 0;

        SceneManager.sceneLoaded += SceneLoaded;

        foreach (var levelScene in level.Scenes)
        {
            var async = SceneManager.LoadSceneAsync(levelScene.Name, LoadSceneMode.Additive);
            while (async.isDone == false)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Starts loading every scene of the level with activation held back; with allowSceneActivation
    /// false the operations never report isDone until activation is allowed.
    /// </summary>
    public void LoadPlayerLevelAsync(PlayerLevel playerLevel)
    {
        m_AsyncOperations = new List<AsyncOperation>();
        m_LevelBeingLoadedAsync = playerLevel;
        m_CurrentLevelBase = LevelBase.GetLevel(m_LevelBeingLoadedAsync.level);

        foreach (var scene in m_CurrentLevelBase.Scenes)
        {
            var async = SceneManager.LoadSceneAsync(scene.Name, LoadSceneMode.Additive);
            async.allowSceneActivation = false;
            m_AsyncOperations.Add(async);
        }
    }

    public void LoadLevelAsync(LevelInfo playerLevel)
    {
        LoadPlayerLevelAsync(new PlayerLevel(playerLevel, PlayerStartPoint.Respawn));
    }

    public void AllowLevelAsyncActivation()
    {
        m_AsyncOperations?.ForEach(op => op.allowSceneActivation = true);
    }

    /// <summary>
    /// Returns false when nothing is preloaded and, per Unity, also while activation is still held
    /// back.
    /// </summary>
    public bool LevelAsyncIsDone()
    {
        if (m_AsyncOperations == null) return false;
        return m_AsyncOperations.All(op => op.isDone);
    }

    /// <summary>
    /// Does nothing unless LoadPlayerLevelAsync ran first; swaps the preloaded level in, activates
    /// its main scene and clears the pending state.
    /// </summary>
    public void StartLevelAsync()
    {
        if (m_CurrentLevelBase == null) return;
        // Read before CurrentLevel is replaced: when the old level is DontUnload its scenes stay
        // and levelLoaded is not raised.
        var dontUnload = CurrentLevel?.DontUnload ?? false;
        if (CurrentLevel == null)
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        }
        else UnloadCurrentScenes();

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(
        m_CurrentLevelBase.Scenes.First(s => s.IsMain).Name));
        CurrentLevel = m_CurrentLevelBase;
        PlayerLevel = m_LevelBeingLoadedAsync;

        m_CurrentLevelBase = null;
        m_LevelBeingLoadedAsync = null;
        m_AsyncOperations = null;
        if (dontUnload == false)
        {
            NextLevelLoaded();
        }
    }

    /// <summary>
    /// Assumes the active scene belongs to a known level, builds a Respawn PlayerLevel for it and
    /// raises levelLoaded without loading anything.
    /// </summary>
    public void LoadLevelInEditor()
    {
        var levels = LevelBase.GetAllLevels();
        var activeScene = SceneManager.GetActiveScene();
        CurrentLevel = levels.FirstOrDefault(l => l.Scenes.Any(s =>
            s.Name == activeScene.name));
        PlayerLevel = new PlayerLevel(CurrentLevel.Level, PlayerStartPoint.Respawn);
        NextLevelLoaded();
    }

    /// <summary>
    /// Unloads any still-loaded scenes of the previously preloaded final level, then loads the new
    /// one's scenes additively with activation allowed.
    /// </summary>
    public void LoadFinalSceneAsync(LevelInfo playerLevel)
    {
        if (m_PrevLevelBase != null)
        {
            var loadedScenes = GetLoadedScenes();
            foreach (var scene in m_PrevLevelBase.Scenes)
            {
                if (loadedScenes.Any(s => s.name == scene.Name))
                {
                    SceneManager.UnloadSceneAsync(scene.Name);   
                }
            }
        }
        
        m_PrevLevelBase = LevelBase.GetLevel(playerLevel);
        
        
        foreach (var scene in m_PrevLevelBase.Scenes)
        {
            SceneManager.LoadSceneAsync(scene.Name, LoadSceneMode.Additive);
        }
    }
    
    /// <summary>
    /// Needs LoadFinalSceneAsync first; unloads the current level (or the active scene when there
    /// is none) and activates the final level's main scene.
    /// </summary>
    public void StartFinalScene()
    {
        if (CurrentLevel == null)
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        }
        else UnloadCurrentScenes();
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(
            m_PrevLevelBase.Scenes.First(s => s.IsMain).Name));
    }

    private void NextLevelLoaded()
    {
        levelLoaded?.Invoke(this, new LevelLoadedEventArgs(PlayerLevel));
    }

    /// <summary>
    /// Unloads only those scenes of the current level that are actually loaded; nothing happens
    /// with no current level or a DontUnload level.
    /// </summary>
    private void UnloadCurrentScenes()
    {
        if (CurrentLevel == null || CurrentLevel.DontUnload) return;
        var loadedScenes = GetLoadedScenes();
        foreach (var scene in CurrentLevel.Scenes)
        {
            if (loadedScenes.Any(s => s.name == scene.Name))
            {
                SceneManager.UnloadSceneAsync(scene.Name);   
            }
        }
    }

    /// <summary>
    /// Copies every scene SceneManager reports into a list, so callers can unload while iterating.
    /// </summary>
    private List<Scene> GetLoadedScenes()
    {
        var levelScenes = new List<Scene>();

        for (var i = 0; i < SceneManager.sceneCount; i++)
        {
            levelScenes.Add(SceneManager.GetSceneAt(i));
        }

        return levelScenes;
    }

    
    /// <summary>
    /// Counts only scenes in CurrentLevel's list and activates the main one when it arrives; for a
    /// three-scene level the third counted arrival unsubscribes the handler and starts StartLoad.
    /// </summary>
    void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (CurrentLevel.Scenes.All(s => s.Name != scene.name)) return;
        if (m_MainScene.Name == scene.name)
        {
            SceneManager.SetActiveScene(scene);
        }

        m_ScenesLoaded++;
        if (m_ScenesLoaded == m_ScenesToLoad)
        {
            SceneManager.sceneLoaded -= SceneLoaded;
            GameManager.Instance.StartCoroutine(StartLoad());
        }
    }

    /// <summary>
    /// Splits the loading time: with TimeShowLoading 3, levelLoaded fires after 2.5 s and the
    /// loading screen hides 0.5 s later, followed by loaderFinish.
    /// </summary>
    IEnumerator StartLoad()
    {
        yield return new WaitForSecondsRealtime(GameSettings.Instance.TimeShowLoading - 0.5f);
        NextLevelLoaded();
        yield return new WaitForSecondsRealtime(0.5f);
        EventManager.Instance.SendEvent(EventNames.UIEvents.LOADING, new LoadingEventArgs(false));
        loaderFinish?.Invoke();
    }
    
    private void OnApplicationQuit()
    {
        m_IsApplicationQuit = true;
    }

    private void OnEnable()
    {
        Debug.Log("LevelManager подписка на события");
        EventManager.Instance.StartListening<PlayerLevel>(EventNames.Game.NEXT_LEVEL, SetNextLevel);
        EventManager.Instance.StartListening(EventNames.Game.CHANGE_LEVEL, ChangeLevel);
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped once m_IsApplicationQuit has been set.
        if (!m_IsApplicationQuit)
        {
            Debug.Log("LevelManager отписка от событий");
            EventManager.Instance.StopListening<PlayerLevel>(EventNames.Game.NEXT_LEVEL, SetNextLevel);
            EventManager.Instance.StopListening(EventNames.Game.CHANGE_LEVEL, ChangeLevel);
        }
    }

    private void SetNextLevel(PlayerLevel args)
    {
        levelToLoad = args;
    }
    
    /// <summary>
    /// Acts only after a NEXT_LEVEL event; levelToLoad is not cleared, so a second CHANGE_LEVEL
    /// reloads the same level.
    /// </summary>
    private void ChangeLevel()
    {
        if (levelToLoad != null)
        {
            Resources.UnloadUnusedAssets();
            GameManager.Instance.Player.SetActive(false);
            LoadLevel(levelToLoad);
        }
    }
}
