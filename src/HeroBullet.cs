/*
 * Flies toward a point MathHelper picks from the bullet's normalised spawn position, at 30 units
 * per second of game time. It is destroyed past z 15, or on its first collision after sending Hit
 * to what it struck.
 */
using UnityEngine;

public class HeroBullet : MonoBehaviour {

	private const float SPEED=30f;
	
	private Vector3 translationVector;

	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}

	void Start() {
		// Example: a bullet at x=FAR_MAX_X gets 1; at NEAR_FLOOR y gets 0 and at NEAR_CEILING 1.
		float normalizedX=transform.position.x/Constants.FAR_MAX_X;
		float normalizedY=(transform.position.y-Constants.NEAR_FLOOR)/(Constants.NEAR_CEILING-Constants.NEAR_FLOOR);
		Vector3 targetPoint=MathHelper.Instance.GetTargetPosition(normalizedX,normalizedY);

		translationVector=(targetPoint-transform.position).normalized;
	}

	void LateUpdate() {
		if (transform.position.z>=15f)
		{
			Destroy(gameObject);
		}
	}

	void FixedUpdate() {
		transform.Translate(translationVector*SPEED*deltaTime);
	}

	void OnCollisionEnter(Collision collision) {
		collision.collider.gameObject.BroadcastMessage("Hit",SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
