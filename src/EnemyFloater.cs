// EnemyFloater

using UnityEngine;

/// <summary>
/// Flies in a straight line from a spawn point at the far edge toward the matching lane point at
/// the camera's z. Its speed always equals the current ground speed.
/// </summary>
public class EnemyFloater : MonoBehaviour {
	public GameObject ExplosionObject;

	private float groundSpeed {
		get {return GameManager.Instance.groundSpeed;}
	}
	private float deltaTime {
		get {return TimeManager.Instance.DeltaGameTime();}
	}

	/// <summary>
	/// This stays zero until Spawn runs, so a floater that is never spawned has zero velocity.
	/// </summary>
	private Vector3 normalizedVector;

	void Awake () {
		if (!GetComponent<Rigidbody>()) {
			gameObject.AddComponent<Rigidbody>();
			// Gravity is turned off only on a Rigidbody added here; a Rigidbody already on the
			// prefab keeps its own setting.
			rigidbody.useGravity = false;
		}
	}

	void Update () {
		// Velocity is set again every frame, so any change to groundSpeed takes effect at once.
		rigidbody.velocity = normalizedVector * groundSpeed;
	}

	void LateUpdate () {
		Vector3 position = transform.position;

		if (position.z < HeroController.Instance.transform.position.z) {
			// Once past the hero on z, the floater can no longer collide.
			collider.enabled = false;
		}

		if (position.z < Camera.main.transform.position.z) {
			Destroy(gameObject);
		}
	}

	public void RandomSpawn () {
		// The float overload covers the whole lane, left edge to right edge.
		float pctX = Random.Range(-1f, 1f);
		float pctY = Random.Range(0.33f, 1f);

		Spawn(pctX, pctY);
	}

	public void Spawn (float pctX, float pctY) {
		// A pctY of 0 is treated as unset. Events built without a pctY leave it at 0, and a fresh
		// random height is picked here.
		if (pctY == 0) {
			Debug.Log(gameObject.name + " spawned with pctY 0, setting randomly");
			pctY = Random.Range(0.33f, 1f);
		}

		float zPosition = MathHelper.Instance.GetPositionZForPctDistance(1f);
		// The offset lowers the target by half the object's height when computing Y at both the
		// far and near ends.
		float offsetY = -transform.localScale.y * 0.5f;
		float positionY = MathHelper.Instance.GetFarYForPctY(pctY, offsetY);
		// The far X uses the full width times pctX, while the near X is computed from pctX
		// directly. Both ends therefore sit at the same lane fraction.
		float positionX = MathHelper.Instance.GetFarXForPctX(1f) * pctX;

		transform.position = new Vector3 (positionX, positionY, zPosition);

		var x = MathHelper.Instance.GetNearXForPctX(pctX);
		var z = Camera.main.transform.position.z;
		var y = MathHelper.Instance.GetNearYForPctY(pctY, offsetY);
		var targetPosition = new Vector3(x, y, z);

		// The direction is normalized, so the flight speed comes only from groundSpeed in Update.
		normalizedVector = (targetPosition - transform.position).normalized;
	}

	public void Hit () {
		Instantiate(ExplosionObject, transform.position, ExplosionObject.transform.rotation);
		ScoreManager.Instance.AddScore(1);
		SoundManager.Instance.PlaySound(SoundName.EnemyDie);
		Destroy(gameObject);
	}
}
