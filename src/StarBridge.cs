/*
 * Runs a level's closing sequence as a one-way state machine. When the bridge nears z = 0 it halts
 * the ground and wakes every Boss-tagged object, then waits until all are destroyed. It then fades
 * in the rainbow, tilts the camera and plays a start sound. Finally it lifts and widens the camera
 * while fading to white, then loads the next level. Timers run on game time from TimeManager.
 */
using UnityEngine;

public class StarBridge : MonoBehaviour
{
  const float rainbowSpeed = 3.0f;
  const float activationDuration = 4.0f;

  enum BridgeState
  {
    Idle,
    BossBattle,
    Opening,
    Opened,
    Activating,
    Activated
  }

  public GameObject[] rainbowObjects;

  BridgeState bridgeState;

  GameObject[] bosses;
  Transform heroTransform;

  float rainbowFadeInCountdown;
  float openingCountdown;
  float activationCountdown = 3.3f;

  bool isFading;

  float deltaTime { get { return TimeManager.Instance.DeltaGameTime(); } }

  void Awake ()
  {
    rainbowFadeInCountdown = 3.0f;
    openingCountdown = 4.0f;

    for(int i=0; i<rainbowObjects.Length; i++)
    {
      rainbowObjects[i].SetActive(false);
    }
  }

  void Start ()
  {
    // Gathered in Start so that boss objects set up in other objects' Awake calls are found.
    bosses = GameObject.FindGameObjectsWithTag("Boss");
  }

  void Update ()
  {
    switch(bridgeState)
    {
      // Idle: Waiting for the Hero to approach.
      case BridgeState.Idle:
      if(transform.position.z < 1)
      {
        GameManager.Instance.SetGroundSpeedPct(0, 0);
        bridgeState = BridgeState.BossBattle;
        GameManager.Instance.isBossBattleActive = true;
        for(int i=0; i<bosses.Length; i++)
        {
          bosses[i].BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        }
      }
      break;

      // Battling the Boss.
      case BridgeState.BossBattle:
      int bossesDead = 0;
      for(int i=0; i<bosses.Length; i++)
      {
        // Destroyed Unity objects compare equal to null, so each destroyed boss counts as dead;
        // with no bosses the battle ends at once.
        if(bosses[i] == null)
        {
          bossesDead++;
        }
      }
      if(bossesDead == bosses.Length)
      {
        HeroController.Instance.SetInvincible(10);
        bridgeState = BridgeState.Opening;
        GameManager.Instance.isBossBattleActive = false;
        for(int i=0; i<rainbowObjects.Length; i++)
        {
          rainbowObjects[i].SetActive(true);
        }
      }
      break;

      // Fading in the rainbow.
      case BridgeState.Opening:
      rainbowFadeInCountdown -= deltaTime;
      if(rainbowFadeInCountdown <= 0)
      {
        bridgeState = BridgeState.Opened;
        HeroCamera.Instance.RotateUp(transform.position);
      }
      break;

      // Rainbow opened; waiting for one final moment.
      case BridgeState.Opened:
      openingCountdown -= deltaTime;
      if(openingCountdown <= 0)
      {
        SoundManager.Instance.PlaySound(SoundName.RainbowBridgeStart);
        bridgeState = BridgeState.Activating;
      }
      break;

      // Hero flying into space, followed by fade out.
      case BridgeState.Activating:
      activationCountdown -= deltaTime;
      // isFading makes this run only once; the fade lasts the roughly 2 seconds still left on the
      // countdown.
      if(activationCountdown <= 2 && !isFading)
      {
        isFading = true;
        MusicManager.Instance.FadeOut(4);
        GUICamera.Instance.FadeToWhite(activationCountdown);
      }
      Camera.main.transform.Translate(Vector3.up * deltaTime * rainbowSpeed, Space.World);
      // Counting down from 3.3, the view goes from 60 + (1 - 3.3/4) × 70 ≈ 72 up to 130 at zero.
      Camera.main.fieldOfView = 60 + (1 - activationCountdown / activationDuration) * 70;

      if(activationCountdown <= 0)
      {
        bridgeState = BridgeState.Activated;
        // Activated has no case, so the bridge does nothing further after asking for the next
        // level.
        AppManager.Instance.GoToNextLevel();
      }
      break;
    }
  }
}
