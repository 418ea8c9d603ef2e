using UnityEngine;

/// <summary>
/// Persistent singleton that knows the loaded level, moves play on to the next one and starts each
/// level that has a GameManager; one copy survives scene loads.
/// </summary>
public class AppManager : MonoBehaviour
{
  const string persistentName = "AppManager (PERSISTENT)";

  public static AppManager Instance;

  public bool AllowDebugOptions;
  public bool isTrainingMode;
  public bool isInfiniteContinueMode;

  public AppState appState { get; private set; }

  void Awake ()
  {
    // Same by-name duplicate check as MusicManager: a later copy destroys itself.
    if(GameObject.Find(persistentName))
    {
      Destroy(gameObject);
    }
    else
    {
      gameObject.name = persistentName;
      DontDestroyOnLoad(gameObject);
      Instance = this;
    }
  }

  /// <summary>
  /// Scene indices follow AppState order. Title and Ending have no GameManager and start
  /// themselves.
  /// </summary>
  void OnLevelWasLoaded (int level)
  {
    appState = (AppState)level;

    if(!GameManager.Instance)
    {
      return;
    }

    MusicManager.Instance.FadeInToSongForThisLevel(1f);

    // A hero who starts dead (Pluto) is revived by the intro, which eases ground and clock up.
    if(HeroController.Instance.heroState != HeroState.Dead)
    {
      GameManager.Instance.SetGroundSpeedPct(1f, 0f);
      GameManager.Instance.SetLevelTimeScale(1f, 0f);
    }

    if(EnemySpawner.Instance)
    {
      EnemySpawner.Instance.Activate();
    }
  }

  /// <summary>
  /// The load happens at the end of the frame, so calling this on every frame until then asks for
  /// the same level.
  /// </summary>
  public void GoToNextLevel ()
  {
    if(appState == AppState.Ending)
    {
      Application.LoadLevel((int)AppState.Title);
    }
    else
    {
      Application.LoadLevel((int)appState + 1);
    }
  }

  public void ResetDifficulty ()
  {
    isTrainingMode = false;
    isInfiniteContinueMode = false;
  }
}
