using UnityEngine;

/// <summary>
/// Persistent singleton for the game clock that moving scripts read their frame time from.
/// </summary>
public class TimeManager : MonoBehaviour
{
  const string persistentName = "TimeManager (PERSISTENT)";

  public static TimeManager Instance;

  void Awake ()
  {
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
  /// Nothing scales the game clock, so it runs at Unity's frame time.
  /// </summary>
  public float DeltaGameTime ()
  {
    return Time.deltaTime;
  }
}
