// EndingSequence

using UnityEngine;

/// <summary>
/// Plays the ending cutscene as a forward-only state machine: FadeIn, Expanding, Collapsing,
/// HeroReturns, WatchAndWait, FinalBlack, then the next level. Pressing Return or Space skips
/// straight to the next level from any state.
/// </summary>
public class EndingSequence : MonoBehaviour {
	public GameObject planetPluto;
	public Transform sunTransform;
	public GameObject AirExplosion;
	public GameObject GroundExplosion;
	public GameObject HeroAscendant;

	private enum EndState { FadeIn, Expanding, Collapsing, HeroReturns, WatchAndWait, FinalBlack }
	/// <summary>
	/// The default value is already FadeIn, but Start still calls GoToState(FadeIn) so that the
	/// entry actions for that state run.
	/// </summary>
	private EndState endState;
	private float cameraSpeed;
	private Vector3 plutoPosition;
	private float fadeTimer;
	private float collapseTimer;
	private const float targetHeroY = -15f;
	private const float heroOffscreenY = -80;
	private const float riseOnScreenDuration = 3f;
	/// <summary>
	/// This is the span the sun scale covers. While Expanding it is 200 - 2.5 = 197.5. On arrival
	/// it is reset to 200 - 20 = 180, so Collapsing shrinks the sun from 200 down to 20.
	/// </summary>
	private float deltaSunScale;
	private float riseOnScreenTimer;
	private float baseCameraSpeed = 100;
	private float minCameraSpeed = 1;
	/// <summary>
	/// Inside this distance from plutoPosition, the camera speed falls off in a straight line with
	/// distance. Outside it, the camera moves at baseCameraSpeed.
	/// </summary>
	private float slowDistance = 100;
	private float fadeInDuration = 3;
	private float collapseDuration = 3;
	private float startSunScale = 2.5f;
	private float finalSunScale = 200;
	private float shrinkSunScale = 20;
	private float destroyPlanetDistanceFromCamera = 100;
	private float countdownToBlack = 5;
	private float countdownToNext = 3;

	private void Start () {
		deltaSunScale = finalSunScale - startSunScale;
		// The camera's target sits 10 units toward negative z from Pluto (Vector3.back) and 5
		// units below it.
		plutoPosition = planetPluto.transform.position + Vector3.back * 10 + Vector3.down * 5;

		KongregateManager.Instance.SubmitLeaderboardData();

		GoToState(EndState.FadeIn);
		ScoreManager.Instance.ShowFinalScore();
	}

	/// <summary>
	/// Sets the state and runs its one-time entry actions. Only FadeIn and FinalBlack have any; the
	/// work of every other state happens frame by frame in Update.
	/// </summary>
	void GoToState(EndState state) {
		endState = state;

		switch (endState) {
		case EndState.FadeIn:
			MusicManager.Instance.PlaySong(SongName.Title);
			GUICamera.Instance.FadeFromWhiteToClear(fadeInDuration);
			break;
		case EndState.FinalBlack:
			HeroAscendant.renderer.enabled = false;
			MusicManager.Instance.StopSong();
			GUICamera.Instance.FadeToBlack(0f);
			break;
		} 
	}

	private void Update () {
		// This is checked before the state switch, so the skip works in every state, including
		// during the opening fade.
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
			MusicManager.Instance.StopSong();
			AppManager.Instance.GoToNextLevel();
			return;
		}

		switch (endState) {
		case EndState.FadeIn:
			fadeTimer += Time.deltaTime;
			// FadeIn is entered only once, so fadeTimer never needs a reset. After 3 seconds of
			// accumulated frame time the camera starts moving.
			if (fadeTimer >= fadeInDuration) {
				GoToState(EndState.Expanding);
			}

			break;
		case EndState.Expanding:
			float distance = Vector3.Distance(Camera.main.transform.position, plutoPosition);

			if (distance < slowDistance) {
				// Example: at distance 50 the speed is 50/100 * 100 = 50 units/s. At distance 0.5
				// it would be 0.5, so it is clamped to 1 and the camera still arrives.
				cameraSpeed = (distance / slowDistance) * baseCameraSpeed;

				if (cameraSpeed < minCameraSpeed) {
					cameraSpeed = minCameraSpeed;
				}
			} else {
				cameraSpeed = baseCameraSpeed;
			}

			// MoveTowards never overshoots the target, so the distance shrinks steadily until the
			// arrival check below passes.
			Camera.main.transform.position = Vector3.MoveTowards(
				Camera.main.transform.position, plutoPosition, cameraSpeed * Time.deltaTime);

			var deltaPlanet = Camera.main.transform.position.z + 10;

			var pct = (deltaPlanet / plutoPosition.z);
			var pct2 = pct * pct;
			// Squaring pct makes the sun grow faster as the camera closes in. Example: pct 0.5
			// gives pct2 0.25, so the scale is 2.5 + 0.25 * 197.5 = 51.875.
			var scale = startSunScale + (pct2 * deltaSunScale);

			sunTransform.localScale = new Vector3(scale, scale, 1f);

			// destroy planets in front of camera
			var planets = GameObject.FindGameObjectsWithTag("Planet");

			// The tag search runs on every Expanding frame, so planets are checked again as the
			// camera passes them.
			for (int p = planets.Length - 1; p >= 0; p--) {
				var planetRef = planets[p];
				var relativeZ = planetRef.transform.position.z - Camera.main.transform.position.z;

				// relativeZ is how far the planet lies beyond the camera along z. Anything more
				// than 100 units ahead is blown up and removed.
				if (relativeZ > destroyPlanetDistanceFromCamera) {
					// if a planet end up in front of camera, way too big, remove it
					var explosion = (GameObject)Instantiate(
						AirExplosion, planetRef.transform.position, AirExplosion.transform.rotation);

					explosion.transform.localScale = explosion.transform.localScale * 2;

					// Four bursts are rotated 0, 90, 180 and 270 degrees about the forward axis,
					// and each is pushed 2 units along its own rotated up vector. This forms a
					// ring of bursts around the planet's position.
					for (int i = 0; i < 4; i++) {
						var groundExplosion = (GameObject)Instantiate(
							GroundExplosion, planetRef.transform.position, GroundExplosion.transform.rotation);

						groundExplosion.transform.Rotate(Vector3.forward * i * 90);
						groundExplosion.transform.Translate(groundExplosion.transform.up * 2, Space.World);
						groundExplosion.transform.localScale = groundExplosion.transform.localScale * 3;
					}

					explosion.transform.localScale = explosion.transform.localScale * 2;

					Destroy(planetRef);
				}
			}

			// Arrival counts as being within 0.1 units. The sun scale span is switched here before
			// Collapsing starts so that the shrink begins at 200.
			if (distance < 0.1f) {
				deltaSunScale = finalSunScale - shrinkSunScale;
				GoToState(EndState.Collapsing);
			}

			break;
		case EndState.Collapsing:
			collapseTimer += Time.deltaTime;

			float collapsePct = collapseTimer / collapseDuration;

			// The clamp keeps the fraction at 1 once time runs past the duration, so the scale
			// never drops below shrinkSunScale.
			if (collapseTimer > collapseDuration) {
				collapsePct = 1;
			}

			collapsePct = 1 - collapsePct;

			// Example: at 1.5 seconds the fraction is 0.5, inverted it is 0.5, so the scale is 20
			// + 0.5 * 180 = 110. At 3 seconds the scale is 20.
			var collapseScale = shrinkSunScale + (collapsePct * deltaSunScale);

			sunTransform.localScale = new Vector3(collapseScale, collapseScale, 1f);

			if (collapseTimer >= collapseDuration) {
				GoToState(EndState.HeroReturns);
			}

			break;
		case EndState.HeroReturns:
			riseOnScreenTimer += Time.deltaTime;

			// Clamping the timer makes the final frame land exactly on targetHeroY and lets the
			// check below reach 1.
			if (riseOnScreenTimer > riseOnScreenDuration) {
				riseOnScreenTimer = riseOnScreenDuration;
			}

			// Example: at 1.5 seconds the hero is at -80 + 0.5 * 65 = -47.5. It reaches -15 at 3
			// seconds.
			var targetY = Mathf.Lerp(heroOffscreenY, targetHeroY, riseOnScreenTimer / riseOnScreenDuration);
			HeroAscendant.transform.position = new Vector3(0f, targetY, 0f);

			var riseOnScreenPct = riseOnScreenTimer / riseOnScreenDuration;

			if (riseOnScreenPct >= 1) {
				GoToState(EndState.WatchAndWait);
			}

			break;
		case EndState.WatchAndWait:
			// Neither countdown is ever reset, because each of these states is entered only once.
			countdownToBlack -= Time.deltaTime;

			if (countdownToBlack <= 0) {
				GoToState(EndState.FinalBlack);
			}

			break;
		case EndState.FinalBlack:
			countdownToNext -= Time.deltaTime;

			if (countdownToNext <= 0) {
				// This runs on every FinalBlack frame once the 3-second countdown has reached
				// zero.
				AppManager.Instance.GoToNextLevel();
			}

			break;
		}
	}
}
