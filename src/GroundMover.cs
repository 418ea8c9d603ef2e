/*
 * Moves this object toward the camera at the current ground speed through a gravity-free
 * rigidbody, adding one if needed. It destroys the object once it passes behind the main camera,
 * and in the Ending scene it removes itself.
 */
using UnityEngine;

public class GroundMover : MonoBehaviour {

	private float groundSpeed {
		get {
			return GameManager.Instance.groundSpeed;
		}
	}
	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}
	
	void Awake() {
		if (Application.loadedLevelName=="Ending")
		{
			Destroy(gameObject.GetComponent<GroundMover>());
			return;
		}
		
		if (!GetComponent<Rigidbody>())
		{
			gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity=false;
		}
	}

	void Update() {
		rigidbody.velocity=Vector3.back*groundSpeed;
	}

	void LateUpdate() {
		Vector3 position=transform.position;

		if (position.z < Camera.main.transform.position.z)
		{
			Destroy(gameObject);
		}
	}

}
