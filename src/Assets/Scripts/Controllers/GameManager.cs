/*
 * Starts the game: creates the money, ad, display, network and reference services, then logs in
 * with stored user data or signs up a default user. WaitForReadyToPlay then waits up to 30 seconds
 * for the network before loading reference data. The data comes either from local or dev-mode
 * sources or from the server, with versions kept in PlayerPrefs, while the public RefLoadStatus
 * field is polled. OnReferencesLoaded finishes setup and hands control to LoadingController. The
 * rest switches scenes, moves CurrentGameState through its stages in OnLevelWasLoaded and drives
 * the loading bar from Update.
 */
using System;
using System.Collections;
using System.IO;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.EventManager;
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Controllers.Shop;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Models;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SceneManagement;
#pragma warning disable 612

namespace Assets.Scripts.Controllers
{
  public class GameManager : MonoBehaviour
  {
    public IApiService NetworkService { get; private set; }
    public LoadingController LoadingController { get; set; }
    public DataManager DataManager { get; set; }

    public MultiplayerManager MultiplayerManager { get; set; }

    public Assets.Scripts.Controllers.MainManagers.ShopManager ShopManager { get; set; }
    public LevelManager LevelManager { get; set; }

    public SoundManager SoundManager { get; set; }
    public DisplayManager DisplayManager { get; set; }

    public ModelsData ModelsData { get; set; }
    public ReferencesManager ReferencesManager { get; private set; }
    public GiveawayManager GiveawayManager { get; set; }
    public InGameEventManager InGameEventManager;

    public GameMoney GameMoney { get; private set; }
    /// <summary>
    /// LoadMainMenu and OnLevelWasLoaded branch on this, and it starts as CoreScene.
    /// </summary>
    public GameState CurrentGameState = GameState.CoreScene;
    /// <summary>
    /// Invoked with the build index, and only for gameplay levels.
    /// </summary>
    public Action<int> OnSceneLoadComplete;
    public RewardedVideoPlayer AdPlayer { get; private set; }

    private AsyncOperation _loadLevelAsyncOperation;
    /// <summary>
    /// Records that the bar was shown, so it is hidden exactly once after the load finishes.
    /// </summary>
    private bool _loadingLevel;

    /// <summary>
    /// Polled by LoadReferencesCoroutine while server references are requested, written and loaded.
    /// </summary>
    public RefLoadStatus RefLoadStatus = RefLoadStatus.None;

    /// <summary>
    /// Each service exists before the next step reads it: the loader bar is reset right after
    /// DisplayManager is initialized, and user data is read only after NetworkService.Initialize.
    /// </summary>
    private void Start()
    {
      GameMoney = new GameMoney(this);
      AdPlayer = FindObjectOfType<RewardedVideoPlayer>();
      AdPlayer.Initialize(this);

      DisplayManager = gameObject.AddComponent<DisplayManager>();
      DisplayManager.Initialize(this);
      DisplayManager.LoaderScreen.SetProgressBarFillAmount(0);

      NetworkService = GetComponent<ParseRestApi>();
      NetworkService.Initialize(this);
      ServerTimeManager.GetServerTimeAsync();
      ReferencesManager = new ReferencesManager();
      ReferencesManager.Initialize(this);

      Debug.Log("try get Local user data...");
      var s = NetworkService.LocalUserData;
      // Without stored data, a default user is created and signed up, and ReadyToPlay is set right
      // away without waiting for sign-up; with stored data, readiness is left to the login.
      if (string.IsNullOrEmpty(s))
      {
        Debug.Log("Local user data NOT found...");
        NetworkService.CreateDefaultUserModel(0);
        NetworkService.SignUpAndLogin(NetworkService.User.UserName, NetworkService.User.Password);
        NetworkService.ReadyToPlay = true;
      }
      else
      {
        Debug.Log("Local user data found...");
        NetworkService.User = new ParseUser(s);
        Debug.Log("Created user from local data...  " + s);
        NetworkService.LogIn(NetworkService.User.UserName, NetworkService.User.Password, string.Empty);
      }
      Debug.Log("READY_TO_PLAY = " + NetworkService.ReadyToPlay);
      StartCoroutine(WaitForReadyToPlay());
    }

    #region App Initialization
    /// <summary>
    /// Polls every 0.2 seconds for up to 30 seconds and fills the bar only during the first 5
    /// seconds: after 1 second the fill is 1 - 29/30 ≈ 0.03, with a top of about 0.17. References
    /// are loaded whether readiness arrived or the wait timed out.
    /// </summary>
    private IEnumerator WaitForReadyToPlay()
    {
      Debug.Log("WAIT ReadyToPlay?");
      var timeout = 30f;
      var initialTimeOut = timeout;
      while (timeout > 0 && !NetworkService.ReadyToPlay)
      {
        yield return new WaitForSeconds(0.2f);
        if (timeout > 27)
        {
          DisplayManager.LoaderScreen.SetProgressBarFillAmount(1f - timeout / initialTimeOut);
        }
        else if (timeout > 25)
        {
          DisplayManager.LoaderScreen.SetProgressBarFillAmount(1f - timeout / initialTimeOut);
        }
        timeout -= 0.2f;
      }
      
      if (NetworkService.ReadyToPlay)
      {
        DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.5f); 
        Debug.Log("WAIT FINISHED READY_TO_PLAY = " + NetworkService.ReadyToPlay);
        LoadReferences();
      }
      else
      {
        Debug.LogWarning("READY TO PLAY TIMEOUT!");
        LoadReferences();
      }
    }

    /// <summary>
    /// A dev-mode load is tried first without forcing; only if it reports failure does the
    /// versioned server or local path run.
    /// </summary>
    private void LoadReferences()
    {
      var referencesLoaded = ReferencesManager.LoadReferencesDevMode(false);
      if (referencesLoaded)
        OnReferencesLoaded();
      else
        StartCoroutine(LoadReferencesCoroutine());
    }

    private IEnumerator LoadReferencesCoroutine()
    {
      Debug.Log("START LoadReferencesCoroutine");

      // -1000 marks that no usable local reference version exists.
      var localRefVersion = -1000;
      if (PlayerPrefs.HasKey("BuildVersion"))
      {
        var localBuildVer = PlayerPrefs.GetInt("BuildVersion");
        var recentBuildVer = ReferencesManager.BuildVersion;
        // A build change invalidates the cached reference file and its stored version.
        if (localBuildVer != recentBuildVer)
        {
          Debug.Log($"LocalBuildVer != RecentBuildVer ({localBuildVer} != {recentBuildVer})");
          File.Delete(ReferencesManager.LocalRefsPath);
          localRefVersion = -1000;
          if (PlayerPrefs.HasKey("ReferenceVersion"))
            PlayerPrefs.SetInt("ReferenceVersion", -1000);
        }
        else
        {
          Debug.Log($"LocalBuildVer == RecentBuildVer ({localBuildVer} == {recentBuildVer})");
        }
      }

      if (File.Exists(ReferencesManager.LocalRefsPath))
      {
        // A file with no recorded version cannot be compared with the server, so it is deleted.
        if (PlayerPrefs.HasKey("ReferenceVersion"))
          localRefVersion = PlayerPrefs.GetInt("ReferenceVersion");
        else
        {
          Debug.Log("DeleteFile because ReferenceVersion Not Found");
          File.Delete(ReferencesManager.LocalRefsPath);
          localRefVersion = -1000;
        }
      }

      Debug.Log("Check local ReferenceVersion = " + localRefVersion);
      RefLoadStatus = RefLoadStatus.None;
      ReferencesManager.RemoteRefVersion = -1000;
      Debug.Log("RefLoadStatus" + RefLoadStatus);
      // Without login the server is skipped and dev-mode references are used at once.
      if (NetworkService.User.IsLoggedIn)
      {
        Debug.Log("User is LoggedIn, then try load refs from server");
        NetworkService.LoadReferences(localRefVersion, this);
      }
      else
      {
        Debug.Log("User is NOT LoggedIn, LoadReferencesDevMode");
        ReferencesManager.LoadReferencesDevMode(true);
        OnReferencesLoaded();
        Debug.Log("STOP LoadReferencesCoroutine");
        yield break;
      }
      
      // First up to 3 seconds (six 0.5-second polls) while the request is still fetching version
      // info.
      var timeout = 3f;
      while (timeout > 0 && RefLoadStatus == RefLoadStatus.LoadingRefsInfo)
      {
        yield return new WaitForSeconds(0.5f );
        timeout -= 0.5f;
        Debug.Log("WAIT LoadingRefsInfo timeout = "+timeout);
      }

      if (RefLoadStatus != RefLoadStatus.RefsFileWritten)
      {
        timeout = 20;
        // Then up to 20 more seconds until the file is written or the load fails.
        while (RefLoadStatus != RefLoadStatus.RefsFileWritten &&
               RefLoadStatus != RefLoadStatus.RefsLoadFailed &&
               timeout > 0)
        {
          yield return new WaitForSeconds(0.5f);
          timeout -= 0.5f;
          Debug.Log("WAIT RefsFileWritten timeout = " + timeout);
        }

        if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
        {
          Debug.Log("Save RemoteRefsVersion to local after zip was written");
          PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
        }
        else if (RefLoadStatus == RefLoadStatus.RefsFileLoaded)
        {
          timeout = 20;
          while (RefLoadStatus != RefLoadStatus.RefsFileWritten && timeout > 0)
          {
            yield return new WaitForEndOfFrame();
            timeout -= Time.deltaTime;
            Debug.Log("WAIT fileWritten?");
          }

          Debug.Log("STOP fileWritten!");
          if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
          {
            Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
            PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
          }
        }
        else
        {
          RefLoadStatus = RefLoadStatus.Abort;
        }
      }
      else
      {
        Debug.Log("FileWritten!");
        Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
        PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
      }

      // With no local version and no new file, dev-mode data is the only source; otherwise the
      // local file is read, whether old or freshly written.
      if (localRefVersion == -1000 && (RefLoadStatus != RefLoadStatus.RefsFileWritten))
      {
        Debug.Log("locacl references NOT FOUND - load refs in dev mode...");
        ReferencesManager.LoadReferencesDevMode(true);
      }
      else
      {
        if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
        {
          Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
          PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
        }
        ReferencesManager.LoadLocalReferences();
      }
      OnReferencesLoaded();
    }

    public void OnReferencesLoaded()
    {
      // User settings exist before LoadingController starts.
      InitUserSettings();
      LoadingController = new LoadingController();
      LoadingController.Activate(this);
      DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.8f);
    }

    /// <summary>
    /// Only fills missing settings: the "ios_default" preset from the GameSettingsPresets
    /// reference, combined with the system language, is stored in serialized form on the user.
    /// </summary>
    private void InitUserSettings()
    {
      if (NetworkService.User.Settings == null)
      {
        Debug.Log("Init user settings...");
        var presets = ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets);
        var json = new JSONObject(presets);
        NetworkService.User.Settings = new GameSettingsPreset(json["ios_default"], SettingsManager.GetSystemLanguage()).GetSerializedJson();
      }
    }

    #endregion
    #region Scene Loading

    /// <summary>
    /// From the core scene the menu loads after a 0.5-second delay; from a level in any of the
    /// three loaded states, level managers and UI are cleared first. In other states nothing
    /// happens.
    /// </summary>
    public void LoadMainMenu()
    {
      if (CurrentGameState == GameState.CoreScene)
        StartCoroutine(LoadMainSceneCoroutine());
      else if (CurrentGameState == GameState.LevelWasLoaded || 
               CurrentGameState == GameState.LevelResourcesLoaded || 
               CurrentGameState == GameState.LevelInitialized 
               )
      {
        LevelManager.ClearAllSubmanagers();
        DisplayManager.ClearUi();
        SceneManager.LoadScene("MainMenuSceneNew");
      }
    }

    private IEnumerator LoadMainSceneCoroutine()
    {
      yield return new WaitForSeconds(0.5f);
      SceneManager.LoadScene("MainMenuSceneNew");
    }

    public void LoadLevelOnAsync(string levelName)
    {
      StartCoroutine(LoadSceneOnAsyncCoroutine(levelName));
    }

    /// <summary>
    /// Update reads this operation each frame to fill the loading bar.
    /// </summary>
    private IEnumerator LoadSceneOnAsyncCoroutine(string levelName)
    {
      DisplayManager.LoaderScreen.LoadingBar.DisableTextLabel();
      _loadLevelAsyncOperation = SceneManager.LoadSceneAsync(levelName);
      yield return _loadLevelAsyncOperation;
    }

    /// <summary>
    /// Вызывается каждый раз, когда загружается новая сцена.
    /// </summary>
    /// <param name="level">0-система, 1-меню, 3 и выше-игровые уровни.</param>
    private void OnLevelWasLoaded(int level)
    {
      if (level == SaveLoadManager.SCENE_MAIN_MENU)
      {
        // The main menu scene has to contain a BackgroundCameraSelector.
        var selector = FindObjectOfType<BackgroundCameraSelector>();
        selector.Initialize();
        // Main settings are applied only on the first arrival from the core scene.
        if (CurrentGameState == GameState.CoreScene) // загружаем сразу в меню (в разработке)
        {
          DataManager.ApplyMainSettings();
        }
        CurrentGameState = GameState.MainMenu;
        UiMenuPanel.ClearAllPanels();
        UiMenuPanel.ShowPanel("MainMenuPanel");
      }
      else if (level == SaveLoadManager.SCENE_INTRO)
      {
        CurrentGameState = GameState.IntroScene;
        UiMenuPanel.ClearAllPanels();
      }
      else if (level >= SaveLoadManager.SCENE_MAIN_ISLAND)
      {
        CurrentGameState = GameState.LevelWasLoaded;
        // The level manager is told before subscribers to OnSceneLoadComplete are called.
        LevelManager.LevelWasLoaded();
        if (OnSceneLoadComplete != null)
          OnSceneLoadComplete(level);
      }
    }
    #endregion

    /// <summary>
    /// While an async scene load runs, the bar follows its progress; once it finishes, the bar is
    /// disabled once.
    /// </summary>
    private void Update()
    {
      if (_loadLevelAsyncOperation != null && !_loadLevelAsyncOperation.isDone)
      {
        DisplayManager.LoaderScreen.LoadingBar.SetFillAmount(_loadLevelAsyncOperation.progress);
        _loadingLevel = true;
      }
      else
      {
        if (_loadingLevel)
        {
          _loadingLevel = false;
          DisplayManager.LoaderScreen.LoadingBar.Disable();
        }
      }
    }
  }
}
