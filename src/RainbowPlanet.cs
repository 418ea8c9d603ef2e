/*
 * Moves the object up and grows it evenly over 30 seconds of game time, then disables itself.
 */
using UnityEngine;

public class RainbowPlanet: MonoBehaviour
{
    private const float duration = 30f;

    public float targetY;
    public float finalScale;

    private float timer;
    private float baseScaleX;
    private float baseScaleY;
    private float deltaScaleX;
    private float deltaScaleY;

    private float speed;

    float deltaTime
    {
        get
        {
            return TimeManager.Instance.DeltaGameTime();
        }
    }

	// Use this for initialization
	void Start ()
    {
        baseScaleX = transform.localScale.x;
        baseScaleY = transform.localScale.y;
        // Grows from the base scale to base * finalScale.
        deltaScaleX = baseScaleX * finalScale - baseScaleX;
        deltaScaleY = baseScaleY * finalScale - baseScaleY;

        // Speed comes from the absolute gap, while motion in Update is always upward. So the
        // object ends near targetY only when it starts below it.
        speed = Mathf.Abs(transform.position.y - targetY) / duration;
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += deltaTime;
        if (timer > duration)
        {
            timer = duration;
            // Clamping to 30 seconds lets this last frame set the final scale exactly.
            enabled = false;
        }

        float pct = timer / duration;

        transform.Translate(Vector3.up * speed * deltaTime, Space.World);

        transform.localScale = new Vector3( 
            baseScaleX + deltaScaleX * pct,
            baseScaleY + deltaScaleY * pct,
            1);
	}
}
