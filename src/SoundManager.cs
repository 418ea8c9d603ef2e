/*
 * Maps sound names to clips, picking at random among variants, and plays them through eight child
 * audio sources that are created once and kept across scenes. Sources are used in rotation, so a
 * ninth sound in quick succession cuts off whatever the first source was still playing.
 */
using UnityEngine;

public enum SoundName
{
  None,

  AriseVox,
  HeroFire,
  HeroRevive,
  RainbowBridgeStart,
  EnemyDie,
  GuitarFart,
  EnemyShoot
}

public class SoundManager : MonoBehaviour
{
  const int maxAudioSources = 8;

  const string persistentName = "SoundManager (PERSISTENT)";

  public static SoundManager Instance;

  public AudioClip AriseVoxClip;
  public AudioClip[] EnemyDieClips;
  public AudioClip EnemyShootClip;
  public AudioClip[] GuitarFartClips;
  public AudioClip[] HeroFireClips;
  public AudioClip HeroReviveClip;
  public AudioClip RainbowBridgeStart;

  int nextAudioIndex;
  AudioSource[] audioSources;

  void Awake ()
  {
    // Only the first instance keeps the persistent name; later copies from reloaded scenes destroy
    // themselves.
    if(GameObject.Find(persistentName))
    {
      Destroy(gameObject);
    }
    else
    {
      gameObject.name = persistentName;
      DontDestroyOnLoad(gameObject);

      Instance = this;

      audioSources = new AudioSource[maxAudioSources];
      for(int i=0; i<maxAudioSources; i++)
      {
        GameObject newObj = new GameObject();
        newObj.name = "Audio Object "+i;
        newObj.transform.parent = transform;

        audioSources[i] = newObj.AddComponent<AudioSource>();
        audioSources[i].playOnAwake = false;
        audioSources[i].loop = false;
      }
    }
  }

  public void PlaySound (SoundName name)
  {
    AudioClip clip = GetClipForSoundName(name);
    PlaySoundClip(clip);
  }

  AudioClip GetClipForSoundName (SoundName name)
  {
    AudioClip clip;

    int i = 0;
    switch(name)
    {
      case SoundName.AriseVox:
      clip = AriseVoxClip;
      break;
      case SoundName.EnemyDie:
      // Random.Range with integers excludes the upper bound, so every index of the array can be
      // chosen and none past its end.
      i = Random.Range(0, EnemyDieClips.Length);
      clip = EnemyDieClips[i];
      break;
      case SoundName.EnemyShoot:
      clip = EnemyShootClip;
      break;
      case SoundName.GuitarFart:
      i = Random.Range(0, GuitarFartClips.Length);
      clip = GuitarFartClips[i];
      break;
      case SoundName.HeroFire:
      i = Random.Range(0, HeroFireClips.Length);
      clip = HeroFireClips[i];
      break;
      case SoundName.HeroRevive:
      clip = HeroReviveClip;
      break;
      case SoundName.RainbowBridgeStart:
      clip = RainbowBridgeStart;
      break;
      default:
      // None and any unlisted value fall back to the revive clip.
      clip = HeroReviveClip;
      break;
    }

    return clip;
  }

  void PlaySoundClip (AudioClip clip)
  {
    // Stopping first frees the next source in turn even if its previous clip is still sounding.
    audioSources[nextAudioIndex].Stop();
    audioSources[nextAudioIndex].PlayOneShot(clip);
    nextAudioIndex++;
    if(nextAudioIndex >= audioSources.Length)
    {
      nextAudioIndex = 0;
    }
  }

  public void StopAllSoundClips (int sound)
  {
    for(int i=0; i<audioSources.Length; i++)
    {
      audioSources[i].Stop();
    }
  }

}
