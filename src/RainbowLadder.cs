/*
 * Fades the object in from transparent to opaque over 3 seconds of game time from TimeManager,
 * then holds it opaque.
 */
using UnityEngine;

public class RainbowLadder : MonoBehaviour
{
    private float fadeInDuration;
    private float fadeInTimer;

    private float deltaTime
    {
        get
        {
            return TimeManager.Instance.DeltaGameTime();
        }
    }

    void Awake()
    {
        fadeInDuration = 3f;

        // Alpha is set to 0 before the first frame so the object never appears at full opacity.
        SetFade(0);
    }

	// Update is called once per frame
	void Update ()
    {
        fadeInTimer += deltaTime;
        if( fadeInTimer > fadeInDuration )
        {
            fadeInTimer = fadeInDuration;
        }
        // Clamping keeps the fraction at most 1. For example, 1.5 s gives an alpha of 0.5.
        SetFade( fadeInTimer / fadeInDuration );
	}

    void SetFade( float pct )
    {
        Color color = renderer.material.color;
        color.a = pct; 
        renderer.material.color = color;
    }
}
