// GUICamera

using UnityEngine;

/// <summary>
/// A single-instance helper for the orthographic UI camera. It maps screen fractions to world
/// points, raycasts touches, converts bounds to GUI rects, and owns at most one fade overlay.
/// </summary>
public class GUICamera : MonoBehaviour {
	public static GUICamera Instance;
	public GameObject ScreenFadeObject;

	private float viewportHeight;
	private float viewportWidth;
	private GameObject _screenFade;
	private Vector3 screenCenter;

	void Awake () {
		Instance = this;
		// orthographicSize is half the view height. Example: a size of 5 on a 16:9 screen gives
		// height 10 and width about 17.78.
		viewportHeight = gameObject.GetComponent<Camera>().orthographicSize * 2;
		viewportWidth = viewportHeight * ((float)Screen.width / Screen.height);
		// The centre keeps the camera's y and pins x and z to 0.
		screenCenter = new Vector3(0, transform.position.y, 0);
	}

	public Vector3 GetScreenPosition (float pctX, float pctY) {
		float offsetX = (pctX - 0.5f) * viewportWidth;
		float offsetY = (pctY - 0.5f) * viewportHeight;

		// The fractions run from 0 to 1, with 0.5 at the centre. Y is subtracted so that pctY 0
		// maps to the top edge. Example: pctX 0 and pctY 0 give (-width/2, centre.y + height/2).
		return new Vector3(screenCenter.x + offsetX, screenCenter.y - offsetY, 0);
	}

	public GameObject GetTouchedObject (Vector2 screenPosition) {
		Ray ray = camera.ScreenPointToRay(screenPosition);
		RaycastHit hitInfo;

		// Hits are searched up to 50 units along the ray; null is returned when nothing is hit.
		if (Physics.Raycast(ray, out hitInfo, 50)) {
			return hitInfo.collider.gameObject;
		} else {
			return null;
		}
	}

	public Rect BoundsToScreenRect(Bounds bounds) {
		// Get mesh origin and farthest extent (this works best with simple convex meshes)
		Vector3 origin = camera.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0)); // assumes 2D
		Vector3 extent = camera.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0)); // assumes 2D
		
		// Create rect in screen space and return - does not account for camera perspective
		return new Rect(origin.x, Screen.height - origin.y, extent.x - origin.x, origin.y - extent.y);
	}

	public void FadeToWhite (float duration) {
		// All four fade methods destroy the current overlay before making a new one, so a new fade
		// replaces any fade still running.
		if (_screenFade) {
			Destroy(_screenFade);
		}

		_screenFade = (GameObject)Instantiate(ScreenFadeObject);
		_screenFade.GetComponent<ScreenFade>().FadeToWhite(duration);
	}

	public void FadeToBlack (float duration) {
		if (_screenFade) {
			Destroy(_screenFade);
		}

		_screenFade = (GameObject)Instantiate(ScreenFadeObject);
		_screenFade.GetComponent<ScreenFade>().FadeToBlack(duration);
	}

	public void FadeFromWhiteToClear (float duration) {
		if (_screenFade) {
			Destroy(_screenFade);
		}
		
		_screenFade = (GameObject)Instantiate(ScreenFadeObject);
		_screenFade.GetComponent<ScreenFade>().FadeFromWhiteToClear(duration);
	}

	public void FadeFromBlackToClear (float duration) {
		if (_screenFade) {
			Destroy(_screenFade);
		}

		_screenFade = (GameObject)Instantiate(ScreenFadeObject);
		_screenFade.GetComponent<ScreenFade>().FadeFromBlackToClear(duration);
	}
}
