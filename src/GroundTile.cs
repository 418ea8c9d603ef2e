/*
 * Scrolls one material's texture along v by ground speed times game time. The offset keeps growing
 * while the renderer is hidden.
 */
using UnityEngine;

public class GroundTile : MonoBehaviour {

	public int materialIndex=0;
	public string textureName="_MainTex";
	
	private Vector2 uvOffset=Vector2.zero;
	
	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}

	void LateUpdate() {
		Vector2 speed=new Vector2(0f,GameManager.Instance.groundSpeed);
		uvOffset+=(speed*deltaTime);

		if (renderer.enabled)
		{
			renderer.materials[materialIndex].SetTextureOffset(textureName,uvOffset);
		}
	}

}
