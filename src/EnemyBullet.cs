// EnemyBullet

using UnityEngine;

/// <summary>
/// Each bullet is aimed once, when it spawns, at a jittered point near the hero. It removes itself
/// once it falls behind the camera or touches the player.
/// </summary>
public class EnemyBullet : MonoBehaviour {
	void Start () {
		Vector3 heroPosition = HeroController.Instance.transform.position;

		heroPosition += Vector3.up * Random.Range(-0.5f, 0.5f);
		// The jitter is up to ±0.5 units on both x and y, so bullets do not all converge on one
		// exact point.
		heroPosition += Vector3.right * Random.Range(-0.5f, 0.5f);

		int level = (int)AppManager.Instance.appState;
		// Example: an appState value of 3 gives a multiplier of 1.3, so the bullet speed is 5 *
		// 1.3 = 6.5 units/s.
		float multiplier = 1f + (level * 0.1f);

		Vector3 bulletVector = heroPosition - transform.position;
		Vector3 bulletVelocity = bulletVector.normalized * 5 * multiplier;

		rigidbody.velocity = bulletVelocity;
		SoundManager.Instance.PlaySound(SoundName.EnemyShoot);
	}
	
	void LateUpdate () {
		Vector3 position = transform.position;

		if (position.z < Camera.main.transform.position.z) {
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.collider.gameObject.CompareTag("Player")) {
			collision.collider.gameObject.BroadcastMessage("Hit", SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
    }

	void OnCollisionStay (Collision collision) {
		// Forwarding the Stay event means a bullet already in contact when its collision is first
		// reported still delivers Hit.
		OnCollisionEnter(collision);
    }
}
