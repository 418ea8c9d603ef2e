// EnemyObstacle

using UnityEngine;

/// <summary>
/// Obstacles are placed at the far edge and keep the prefab's own height. They are worth half a
/// point when destroyed.
/// </summary>
public class EnemyObstacle : MonoBehaviour {
	public GameObject ExplosionObject;

	public void SpawnAtPctX (float pctX) {
		float zPosition = MathHelper.Instance.GetPositionZForPctDistance(1f);
		float positionX = MathHelper.Instance.GetMaxXForPctDistance(1f) * pctX;
		
		transform.position = new Vector3 (positionX, transform.position.y, zPosition);
	}

	public void Hit () {
		// The explosion is drawn at a fixed height of 1 whatever the obstacle's height, keeping
		// its x and z.
		var explosionPosition = new Vector3(transform.position.x, 1f, transform.position.z);

		Instantiate(ExplosionObject, explosionPosition, ExplosionObject.transform.rotation);
		ScoreManager.Instance.AddScore(0.5f);
		SoundManager.Instance.PlaySound(SoundName.EnemyDie);
		Destroy(gameObject);
	}
}
