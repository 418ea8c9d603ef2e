/*
 * Holds every music clip in one persistent object and plays one song at a time, chosen either by
 * SongName or by the loaded scene's name. Each song runs in its own MusicPlayer child created by
 * CreateMusicPlayer. When a new one starts, the previous player is told to fade out and destroys
 * itself when done, so both can be heard together during the fade. currentMusicPlayer points at
 * the newest player, and isFadingOut is set once a fade-out has been requested.
 */
using UnityEngine;

public class MusicManager: MonoBehaviour
{
    private const string persistentName = "MusicManager (PERSISTENT)";

    public static MusicManager Instance;

    public AudioClip IntroClip;
    public AudioClip PlutoClip;
    public AudioClip NeptuneClip;
    public AudioClip UranusClip;
    public AudioClip JupiterClip;
    public AudioClip SaturnClip;
    public AudioClip MarsClip;
    public AudioClip EarthClip;
    public AudioClip VenusClip;
    public AudioClip MercuryClip;
    public AudioClip SunClip;
    public AudioClip OutroClip;
    public AudioClip RainbowClip;
    public AudioClip TitleClip;

    private bool isMusicMuted;
    public bool isFadingOut { get; private set; }

    private MusicPlayer currentMusicPlayer;

    void Awake()
    {
        // A second copy destroys itself. The first keeps the persistent name and survives scene
        // loads.
        if (GameObject.Find(persistentName))
        {
            Destroy(gameObject);
        }
        else
        {
            currentMusicPlayer = null;
            name = persistentName;
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    public void PlaySong( SongName songName )
    {
        // A zero duration makes the old player stop at once and the new one start at full volume,
        // because Play only fades when the duration is above zero.
        FadeInToSong(songName, 0f);
    }

    public void FadeInToSong(SongName songName, float fadeDuration)
    {
        if( currentMusicPlayer != null )
        {
            currentMusicPlayer.FadeOut( fadeDuration );
        }

        currentMusicPlayer = CreateMusicPlayer( GetClipForSongName( songName ), fadeDuration );
    }

    public void FadeOutThenPlaySong( float fadeOutDuration, SongName songName )
    {
        FadeOutThenFadeInToSong(fadeOutDuration, songName, 0f);
    }

    public void FadeOutThenFadeInToSong( float fadeOutDuration, SongName songName, float fadeInDuration )
    {
        if( currentMusicPlayer != null )
        {
            currentMusicPlayer.FadeOut(fadeOutDuration);
            isFadingOut = true;
        }
        else
        {
            // With nothing playing there is nothing to fade, so the song starts at once.
            PlaySong(songName);
        }
    }

    public void FadeInToSongForThisLevel( float fadeDuration )
    {
        if( currentMusicPlayer != null ) 
        {
            currentMusicPlayer.FadeOut( fadeDuration );
        }

        currentMusicPlayer = CreateMusicPlayer( GetClipForCurrentLevel(), fadeDuration );
    }

    public void FadeOut( float fadeOutDuration )
    {
        if( currentMusicPlayer != null )
        {
            currentMusicPlayer.FadeOut(fadeOutDuration);
            isFadingOut = true;
        }
    }

    public void StopSong()
    {
        FadeOut(0);
    }

    void Update()
    {
    }

    AudioClip GetClipForCurrentLevel()
    {
        string name = Application.loadedLevelName;

        // Bridge scenes are checked first, so they all get the rainbow clip. Any name that matches
        // no planet falls back to the title clip.
        if ( Constants.IsBridgeLevel( name ) )
        {
            return RainbowClip;
        }
        else if (name == LevelName.Earth)    { return EarthClip; }
        else if (name == LevelName.Jupiter)  { return JupiterClip; }
        else if (name == LevelName.Mars)     { return MarsClip; }
        else if (name == LevelName.Mercury)  { return MercuryClip; }
        else if (name == LevelName.Neptune)  { return NeptuneClip; }
        else if (name == LevelName.Pluto)    { return PlutoClip; }
        else if (name == LevelName.Saturn)   { return SaturnClip; }
        else if (name == LevelName.Sun)      { return SunClip; }
        else if (name == LevelName.Uranus)   { return UranusClip; }
        else if (name == LevelName.Venus)    { return VenusClip; }
        else                                 { return TitleClip; }
    }

    AudioClip GetClipForSongName( SongName name )
    {
        switch (name)
        {
		    case SongName.Earth:    return EarthClip;
		    case SongName.Intro:    return IntroClip;
            case SongName.Pluto:    return PlutoClip;
            case SongName.Jupiter:  return JupiterClip;
            case SongName.Mars:     return MarsClip;
            case SongName.Mercury:  return MercuryClip;
            case SongName.Neptune:  return NeptuneClip;
            case SongName.Saturn:   return SaturnClip;
            case SongName.Uranus:   return UranusClip;
            case SongName.Venus:    return VenusClip;
            case SongName.Rainbow:  return RainbowClip;
            case SongName.Sun:      return SunClip;
            case SongName.Title:    return TitleClip;
            // Unrecognized values log a warning and play the title clip instead of leaving
            // silence.
            default:
                Debug.LogWarning("GetAudioClipForSongName did not recognize song name '" + name);
                return TitleClip;
        }
    }

    MusicPlayer CreateMusicPlayer( AudioClip audioClip, float fadeDuration )
    {
        // A null clip fails here, at audioClip.name.
        GameObject musicPlayerObject = new GameObject( "MusicPlayer_" + audioClip.name );
        // AddComponent runs MusicPlayer's Awake straight away. That adds the AudioSource which
        // SetVolume and Play use on the next lines.
        musicPlayerObject.AddComponent<MusicPlayer>();
        musicPlayerObject.GetComponent<MusicPlayer>().SetVolume( 1f );
        musicPlayerObject.GetComponent<MusicPlayer>().Play( audioClip, fadeDuration );
        // Parenting ties the player to this persistent object.
        musicPlayerObject.transform.parent = transform;
        return musicPlayerObject.GetComponent<MusicPlayer>();
    }
}
