/*
 * Plays one looping clip on its own AudioSource and ramps the volume linearly between 0 and
 * maxVolume. Update runs only while a fade is in progress. A finished fade-in disables it again,
 * and a finished fade-out destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer: MonoBehaviour
{
    private AudioClip nextClip;
    private bool isFadingOut;
    private float fadeDuration;
    private float fadeTimer;
    private float maxVolume;

    void Awake()
    {
        // Stays disabled until FadeIn or FadeOut needs Update. The AudioSource is added here so
        // that audio works in the methods called right after AddComponent.
        enabled = false;
        gameObject.AddComponent< AudioSource >();
        DontDestroyOnLoad( gameObject );
        maxVolume = 1f;
    }

    void Update()
    {
        if (isFadingOut)
        {
            fadeTimer -= Time.deltaTime;
        }
        else
        {
            fadeTimer += Time.deltaTime;
        }

        // For example, a 2-second fade-in after 0.5 seconds gives 0.25 of maxVolume. fadeDuration
        // is above zero whenever this runs, because FadeOut handles zero itself and Play fades
        // only for positive durations.
        float percent = fadeTimer / fadeDuration;

        audio.volume = percent * maxVolume;
        
        if (percent <= 0)
        {
            audio.volume = 0;
            if (isFadingOut)
            {
                Destroy(gameObject);
            }
            else
            {
                enabled = false;
            }

        }
        else if ( percent >= 1)
        {
            audio.volume = maxVolume;
            enabled = false;
        }
    }

    public void Play( AudioClip clip, float fadeDuration)
    {
        audio.clip = clip;
        audio.Play();
        audio.loop = true;

        if (fadeDuration > 0)
        {
            // Starting silent avoids a burst at full volume before the first Update.
            audio.volume = 0;
            FadeIn( fadeDuration );
        }
    }

    public void Queue( AudioClip clip )
    {
        // Turning off looping lets the current clip end. The remaining samples divided by the
        // sample rate give seconds: 441000 samples at 44100 Hz with 220500 already played leaves 5
        // s before the queued clip starts, without a fade.
        audio.loop = false;
        nextClip = clip;
        // Divided as floats, so the wait keeps its fraction of a second.
        float remaining = ( audio.clip.samples - audio.timeSamples ) / (float)audio.clip.frequency;
        Invoke( "PlayQueuedClip", remaining );
    }

    private void PlayQueuedClip()
    {
        Play( nextClip, 0 );
    }

    public void Stop()
    {
        Destroy(gameObject);
    }

    public void FadeIn( float duration )
    {
        enabled = true;
        isFadingOut = false;
        fadeDuration = duration;
        fadeTimer = 0;
    }

    public void FadeOut( float duration)
    {
        if (duration <= 0)
        {
            Stop();
        }
        else
        {

            enabled = true;
            isFadingOut = true;
            fadeDuration = duration;
            // Counting down from the full duration means a fade-out begins at maxVolume, whatever
            // the current volume is.
            fadeTimer = duration;
        }
    }

    public void SetVolume( float value )
    {
        maxVolume = value;
        // Lowers the current volume only if it is above the new cap.
        if (audio.volume > value)
        {
            audio.volume = value;
        }
    }
}
