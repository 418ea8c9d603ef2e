/*
 * Drives the hero camera through three states chosen in Update: an intro fly-down, following the
 * hero in gameplay, and a tilt up toward the star bridge. Start either snaps straight to gameplay,
 * when a PlutoIntro object exists or on a bridge level, or sets up the intro with the hero hidden
 * and a fade from black. SnapToGameplay is the only exit from the intro, and RotateUp enters the
 * star bridge state. Instance is set in Start.
 */
using UnityEngine;

public class HeroCamera : MonoBehaviour {

	public static HeroCamera Instance;

	private enum CameraState {
		Intro,
		Gameplay,
		Starbridge
	}

	private bool isRotatingUp=false;
	
	private HeroController hero;
	private Transform heroTransform;
	private float camRotationAcceleration=10f;
	private float camRotationX;
	private float camResetAcceleration=20f;
	private float maxRotation=-88f;
	private float rotateToLookAtSkyVelocity;
	private float currentRotation;
	private Vector3 starBridgePosition;
	private float moveToBridgeSpeed;

	/// <summary>
	/// Its default value is Intro, so Update runs the intro until SnapToGameplay changes the state.
	/// </summary>
	private CameraState cameraState;
	private float startZ=-10f;
	private float introStartY=50f;
	private float baseY=1f;
	private float introDuration=4f;
	private float introCountdown;
	private float introStartRotation=90f;
	private float introCamDropSpeed;
	
	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}

	void Start() {
		Instance=this;

		if (GameObject.Find("PlutoIntro") || Constants.IsBridgeLevel(Application.loadedLevelName))
		{
			if (Constants.IsBridgeLevel(Application.loadedLevelName))
			{
				GUICamera.Instance.FadeFromWhiteToClear(1f);
			}
			SnapToGameplay();
		}
		else {
			transform.position=new Vector3(0f,introStartY,startZ);
			transform.Rotate(Vector3.right*introStartRotation);
			introCountdown=introDuration;
			// Example: (50-1)/4 gives 12.25 units per second, so the camera reaches y=1 as the
			// countdown ends.
			introCamDropSpeed=(introStartY-baseY)/introDuration;

			HeroController.Instance.GoToState(HeroState.Invisible);
			GUICamera.Instance.FadeFromBlackToClear(3f);
		}
		
		heroTransform=HeroController.Instance.transform;
		hero=HeroController.Instance;
	}

	void Update() {
		switch (cameraState)
		{
		case CameraState.Gameplay:
			ProcessGameplay();
			break;
		case CameraState.Intro:
			ProcessIntro();
			break;
		case CameraState.Starbridge:
			ProcessRotateUp();
			break;
		default:
			break;
		}
	}

	public void ProcessIntro() {
		// Allow skip.
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
		{
			SnapToGameplay();
			return;
		}

		// Otherwise, continue intro.
		introCountdown-=deltaTime;
		if (introCountdown<0f)
		{
			introCountdown=0f;
		}

		// The pitch stays at the start angle through the first half, then eases toward level.
		// Example: at pct 0.25 it is 0.25*2*90 = 45 degrees.
		float pct=introCountdown/introDuration;
		
		if (pct>0)
		{
			transform.position+=Vector3.down*introCamDropSpeed*deltaTime;
			
			if (pct<0.5f)
			{
				transform.rotation=Quaternion.Euler(pct*2*introStartRotation,0,0);
			}
		}
		else {
			SnapToGameplay();
		}
	}

	private void SnapToGameplay() {
		transform.position=new Vector3(0f,baseY,startZ);
		transform.rotation=Quaternion.identity;
		
		// With PlutoIntro present, the hero's state and enemy spawning are left alone.
		if (!GameObject.Find("PlutoIntro"))
		{
			if (!Constants.IsBridgeLevel(Application.loadedLevelName))
			{
				EnemySpawner.Instance.allowEnemiesToSpawn=true;
			}
			HeroController.Instance.GoToState(HeroState.Flying);
		}
		
		cameraState=CameraState.Gameplay;
	}

	public void ProcessGameplay() {
		// The camera follows the hero's x at 0.84 of its value; y and z stay fixed.
		transform.position=new Vector3(heroTransform.position.x*0.84f,baseY,startZ);

		// Roll builds at 10 degrees per second against the hero's direction, capped at
		// MAX_VELOCITY_X degrees. When the hero stops, it returns at 20 degrees per second and is
		// clamped so it never passes 0. Example: moving left for 0.5 s gives +5; after 0.7 s it
		// holds at the default cap of 7.
		if (hero.velocityX<0f)
		{
			camRotationX+=camRotationAcceleration*deltaTime;
			if (camRotationX>hero.MAX_VELOCITY_X)
			{
				camRotationX=hero.MAX_VELOCITY_X;
			}
		}
		else if (hero.velocityX>0f)
		{
			camRotationX-=camRotationAcceleration*deltaTime;
			if (camRotationX<-hero.MAX_VELOCITY_X)
			{
				camRotationX=-hero.MAX_VELOCITY_X;
			}
		}
		else if (camRotationX>0f)
		{
			camRotationX-=camResetAcceleration*deltaTime;
			if (camRotationX<0f)
			{
				camRotationX=0f;
			}
		}
		else if (camRotationX<0f)
		{
			camRotationX+=camResetAcceleration*deltaTime;
			if (camRotationX>0f)
			{
				camRotationX=0f;
			}
		}

		transform.localRotation=Quaternion.Euler(0f,0f,camRotationX);
	}

	public void RotateUp(Vector3 starBridgePosition) {
		// The parameter hides the field, so the distance below is measured to the passed position.
		// The camera heads for x 0, y 1, 0.5 lower in z.
		this.starBridgePosition=new Vector3(0f,1f,starBridgePosition.z-0.5f);

		float distance=Mathf.Abs(transform.position.z-starBridgePosition.z);
		// The speed is chosen so the measured distance takes 4 s of game time.
		moveToBridgeSpeed=distance/4f;
		
		transform.position=new Vector3(0,transform.position.y,transform.position.z);
		transform.localRotation=Quaternion.identity;

		// -88/4 = -22 degrees per second, so the pitch reaches -88 in 4 s and the clamp in
		// ProcessRotateUp holds it there.
		rotateToLookAtSkyVelocity=maxRotation/4f;

		cameraState=CameraState.Starbridge;
	}

	private void ProcessRotateUp() {
		transform.position=Vector3.MoveTowards(transform.position,starBridgePosition,moveToBridgeSpeed*deltaTime);

		currentRotation+=(rotateToLookAtSkyVelocity*deltaTime);
		if (currentRotation<maxRotation)
		{
			currentRotation=maxRotation;
		}
		
		transform.localRotation=Quaternion.Euler(currentRotation,0f,0f);
	}
}
