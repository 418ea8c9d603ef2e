// BossTurret

using UnityEngine;

/// <summary>
/// A boss that comes before the star bridge; once the bridge sends Activate it fires bullets at
/// random intervals of game time until it is hit.
/// </summary>
public class BossTurret : MonoBehaviour {
	public GameObject ExplosionObject;
	public GameObject BulletObject;

	private float fireCountdown;
	private bool isActive;
	private float fireDelayMin = 1;
	private float fireDelayMax = 3;

	private float deltaTime {
		get {return TimeManager.Instance.DeltaGameTime();}
	}

	public void Activate () {
		isActive = true;
		fireCountdown = Random.Range(fireDelayMin, fireDelayMax);
	}

	void Update () {
		if (isActive) {
			fireCountdown -= deltaTime;

			if (fireCountdown <= 0) {
				Fire();
			}
		}
	}

	public void Fire () {
		var offset = Vector3.back * 0.1f;

		Instantiate(BulletObject, transform.position + offset, BulletObject.transform.rotation);
		fireCountdown = Random.Range(fireDelayMin, fireDelayMax);
	}

	public void Hit () {
		Instantiate(ExplosionObject, transform.position, ExplosionObject.transform.rotation);
		ScoreManager.Instance.AddScore(1);
		SoundManager.Instance.PlaySound(SoundName.EnemyDie);
		Destroy(gameObject);
	}
}
