// EnemyGuardian

using UnityEngine;

/// <summary>
/// Rides in on a GroundMover until it reaches a random stop depth, then halts and fires bullets at
/// random intervals. How far into the level it is decides whether it bobs and whether it can shoot
/// before stopping.
/// </summary>
public class EnemyGuardian : MonoBehaviour {
	public GameObject ExplosionObject;
	public GameObject BulletObject;

	/// <summary>
	/// The stop depth is picked between z = -4 and z = 0.
	/// </summary>
	private const float stopRangeNear = -4f;
	private const float stopRangeFar = 0f;
	private const float lowY = 1;
	private const float highY = 3;

	private float stopRange;
	private float fireCountdown;
	private bool canFire;
	private bool canOscillate;
	private float fireDelayMin = 1;
	private float fireDelayMax = 3;
	private float moveSpeed = 1;

	private float deltaTime {
		get {return TimeManager.Instance.DeltaGameTime();}
	}

	void Start () {
		stopRange = Random.Range(stopRangeNear, stopRangeFar);

		// Past Mars it bobs in the y band, starting in a random direction. Past Venus its fire
		// delays are halved. Training mode triples them. Example: past Venus in training mode, the
		// delays run from 0.5*3 = 1.5 to 1.5*3 = 4.5 seconds.
		if ((int)AppManager.Instance.appState > (int)AppState.Mars) {
			canOscillate = true;

			if (Random.Range(0f, 1f) > 0.5f) {
				moveSpeed = moveSpeed * -1;
			}
		}

		if ((int)AppManager.Instance.appState > (int)AppState.Venus) {
			fireDelayMin *= 0.5f;
			fireDelayMax *= 0.5f;
		}

		if (AppManager.Instance.isTrainingMode) {
			fireDelayMin *= 3;
			fireDelayMax *= 3;
		}

		// Past Earth it can fire while still moving. Otherwise canFire only turns on at the stop
		// depth. In that case fireCountdown is still 0, so the first shot comes on the first
		// stopped frame.
		if ((int)AppManager.Instance.appState > (int)AppState.Earth) {
			canFire = true;
			fireCountdown = Random.Range(fireDelayMin, fireDelayMax);
		}
	}
	
	void Update () {
		if (canOscillate) {
			transform.Translate(Vector3.up * moveSpeed * deltaTime);
			
			// Reverses at the band edges only while heading out of the band, so a step that
			// carries it past lowY or highY turns it back once.
			if ((transform.position.y >= highY && moveSpeed > 0) || (transform.position.y <= lowY && moveSpeed < 0)) {
				moveSpeed = moveSpeed * -1;
			}
		}

		if (transform.position.z <= stopRange) {
			// Velocity is cleared and the GroundMover removed so the guardian holds its depth.
			// This branch repeats on every frame after stopping.
			rigidbody.velocity = Vector3.zero;
			Destroy(gameObject.GetComponent<GroundMover>());
			canFire = true;
		}

		if (canFire) {
			fireCountdown -= deltaTime;

			if (fireCountdown <= 0) {
				Fire();
			}
		}
	}

	public void SpawnAtPctX (float pctX) {
		float zPosition = MathHelper.Instance.GetPositionZForPctDistance(1f);
		float positionX = MathHelper.Instance.GetMaxXForPctDistance(1f) * pctX;
		// The spawn height is picked inside the same band that bobbing uses.
		float positionY = Random.Range(lowY, highY);
		
		transform.position = new Vector3(positionX, positionY, zPosition);
	}

	public void Fire () {
		// The bullet starts 0.1 units toward negative z from the guardian, so it does not begin
		// inside the guardian's own position.
		var offset = Vector3.back * 0.1f;

		Instantiate(BulletObject, transform.position + offset, BulletObject.transform.rotation);
		fireCountdown = Random.Range(fireDelayMin, fireDelayMax);
	}

	public void Hit () {
		Instantiate(ExplosionObject, transform.position, ExplosionObject.transform.rotation);
		// RainbowSpawner is notified of every guardian kill before the guardian object is
		// destroyed.
		RainbowSpawner.Instance.GuardianDestroyed();

		ScoreManager.Instance.AddScore(1);
		SoundManager.Instance.PlaySound(SoundName.EnemyDie);
		Destroy(gameObject);
	}
}
