/*
 * Places this object on screen at one of nine anchor points, pulled inward by half its own
 * on-screen bounds so its edge meets the screen edge. It then turns that screen point into a world
 * position through the GUI camera. Start applies ScreenAnchor once, and SetPosition can be called
 * again later.
 */
using UnityEngine;

public class GUIPosition : MonoBehaviour {

	public TextAnchor ScreenAnchor;
	public float PixelWidth = 0f;
	public float PixelHeight = 0f;
	public bool UseActualDimensions = false;
	public float PixelOffsetX = 0f;
	public float PixelOffsetY = 0f;

	Camera guiCamera;
	float offsetWidth;
	float offsetHeight;
	float modX;
	float modY;

	// Use this for initialization
	void Start () {
		SetPosition(ScreenAnchor);
	}

	/// <summary>
	/// Screen coordinates start at the bottom-left. Example: on an 800x600 screen, a 100x50 rect
	/// anchored UpperRight gets x=800-50=750 and y=600-25=575.
	/// </summary>
	public void SetPosition(TextAnchor anchor)
	{
		float midWidth=Screen.width*0.5f;
		float maxWidth=Screen.width;
		float midHeight=Screen.height*0.5f;
		float maxHeight=Screen.height;

		// Bounds.
		Rect rect=GUICamera.Instance.BoundsToScreenRect(renderer.bounds);
		// modX and modY keep their last values. While UseActualDimensions stays off they remain 0,
		// so PixelOffsetX and PixelOffsetY move nothing.
		if (UseActualDimensions)
		{
			// world unit:pixel unit.
			modX=rect.width/PixelWidth;
			modY=rect.height/PixelHeight;
		}
		offsetWidth=rect.width*0.5f;
		offsetHeight=rect.height*0.5f;

		float x=0;
		float y=0;
		switch (anchor)
		{
		case TextAnchor.LowerCenter:
			x=midWidth;
			y=0;
			y+=offsetHeight;
			break;
		case TextAnchor.LowerLeft:
			x=0;
			y=0;
			y+=offsetHeight;
			x+=offsetWidth;
			break;
		case TextAnchor.LowerRight:
			x=maxWidth;
			y=0;
			y+=offsetHeight;
			x-=offsetWidth;
			break;
		case TextAnchor.MiddleCenter:
			x=midWidth;
			y=midHeight;
			break;
		case TextAnchor.MiddleLeft:
			x=0;
			y=midHeight;
			x+=offsetWidth;
			break;
		case TextAnchor.MiddleRight:
			x=maxWidth;
			y=midHeight;
			x-=offsetWidth;
			break;
		case TextAnchor.UpperCenter:
			x=midWidth;
			y=maxHeight;
			y-=offsetHeight;
			break;
		case TextAnchor.UpperLeft:
			x=0;
			x+=offsetWidth;
			y=maxHeight;
			y-=offsetHeight;
			break;
		case TextAnchor.UpperRight:
			x=maxWidth;
			x-=offsetWidth;
			y=maxHeight;
			y-=offsetHeight;
			break;
		default:
			break;
		}

		x+=PixelOffsetX*modX;
		y+=PixelOffsetY*modY;
		Vector3 targetPoint=GUICamera.Instance.camera.ScreenToWorldPoint(new Vector3(x,y,0));
		// Only x and y come from the converted point; the object keeps its own z.
		transform.position=new Vector3(targetPoint.x,targetPoint.y,transform.position.z);
	}

}
