/*
 * Builds four containers, each holding three copies of GroundTileObject side by side at x -10, 0
 * and 10, spaced 10 units apart along z. Update slides them backward at a fixed 10 units per
 * second of game time. Once they have moved one tile length, it snaps them back to their start, so
 * the strip looks endless.
 */
using UnityEngine;

public class GroundTiler : MonoBehaviour {

	public GameObject GroundTileObject;
	
	private GameObject[] groundPlaneContainers;
	private float moveDistance;

	// Use this for initialization
	void Start () {
		groundPlaneContainers=new GameObject[4];
		for (int i=0;i<groundPlaneContainers.Length;i++)
		{
			groundPlaneContainers[i]=new GameObject("GroundPlaneContainer "+i);
			groundPlaneContainers[i].transform.position=Vector3.zero;
			groundPlaneContainers[i].transform.parent=transform;

			GameObject groundTile=(GameObject)Instantiate(GroundTileObject,Vector3.zero,GroundTileObject.transform.rotation);
			groundTile.transform.parent=groundPlaneContainers[i].transform;
			groundTile.transform.Translate(Vector3.left*10f,Space.World);

			GameObject cloudGroundTile=(GameObject)Instantiate(GroundTileObject,Vector3.zero,GroundTileObject.transform.rotation);
			cloudGroundTile.transform.parent=groundPlaneContainers[i].transform;

			GameObject rainbowGroundTile=(GameObject)Instantiate(GroundTileObject,Vector3.zero,GroundTileObject.transform.rotation);
			rainbowGroundTile.transform.parent=groundPlaneContainers[i].transform;
			rainbowGroundTile.transform.Translate(Vector3.right*10f,Space.World);
		}

		ResetGroundTilePositions();
	}

	void ResetGroundTilePositions() {
		// Containers start at z 15, 5, -5 and -15.
		Vector3 startPoint=Vector3.zero+(Vector3.forward*15f);
		for (int i=0;i<groundPlaneContainers.Length;i++)
		{
			groundPlaneContainers[i].transform.position=startPoint+(Vector3.back*10f*i);
		}
	}

	// Update is called once per frame
	void Update () {
		moveDistance+=(10f*TimeManager.Instance.DeltaGameTime());
		// Example: at 10 units per second this resets after just over 1 s of game time. The frame
		// that resets does not also move the tiles.
		if (moveDistance>10f)
		{
			ResetGroundTilePositions();
			moveDistance=0f;
		}
		else {
			for (int i=0;i<groundPlaneContainers.Length;i++)
			{
				groundPlaneContainers[i].transform.Translate(Vector3.back*10f*TimeManager.Instance.DeltaGameTime(),Space.World);
			}
		}
	}

}
