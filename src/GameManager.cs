/*
 * Holds the shared pace of the level as a ground speed percentage and a level time scale. Each is
 * either set at once or ramped linearly over a duration by Update, using game time, and
 * groundSpeed combines them. Update also watches the rainbow spawner: once all guardians are gone
 * it waits 1.5 s, fades to black, sends the hero into RainbowJet, and 3 s later loads the next
 * level. Awake sets the singleton, gravity and the layer collision rules.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	/// <summary>
	/// Both factors start at 0, so ground speed is 0 until something sets them. Example: pct 0.5
	/// and time scale 1 give 10*0.5*1=5.
	/// </summary>
	public float groundSpeed {
		get {
			return 10f*groundSpeedPct*levelTimeScale;
		}
	}

	public float levelTimeScale {
		get {
			return _levelTimeScale;
		}
	}
	private float _levelTimeScale;

	private float targetSpeed;
	private float groundSpeedPct;
	
	private bool isGroundPctChanging=false;
	private float baseGround=0f;
	private float deltaGround=0f;
	private float targetGround=0f;
	private float changeGroundDuration=0f;
	private float changeGroundTimer=0f;
	private bool isTimeScaleChanging=false;
	private float baseTimeScale=0f;
	private float deltaTimeScale=0f;
	private float targetTimeScale=0f;
	private float changeTimeScaleDuration=0f;
	private float changeTimeScaleTimer=0f;

	private bool changingLevel=false;
	private RainbowSpawner rainbowSpawner;
	private float exitRainbowCountdown=1.5f;

	private bool heroAway=false;
	private float nextLevelCountdown=3f;

	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}

	public bool isBossBattleActive {
		get;
		set;
	}

	void Awake() {
		Instance=this;
		// Weak downward gravity; the hero falls under it while Dying.
		Physics.gravity=Vector3.down*1.5f;
		// Enemies ignore their own bullets and each other, enemy bullets ignore each other and
		// hero bullets, and the hero ignores its own bullets.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"),LayerMask.NameToLayer("EnemyBullet"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"),LayerMask.NameToLayer("Enemy"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemyBullet"),LayerMask.NameToLayer("EnemyBullet"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("HeroBullet"),LayerMask.NameToLayer("EnemyBullet"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"),LayerMask.NameToLayer("HeroBullet"));
	}

	void Start() {
		if (RainbowSpawner.Instance)
		{
			rainbowSpawner=RainbowSpawner.Instance;
		}
	}

	void Update() {
		if (isTimeScaleChanging)
		{
			changeTimeScaleTimer+=deltaTime;
			// Example: a ramp from 0 to 1 over 2 s has completion 0.25 and value 0.25 after 0.5 s.
			// At completion 1 the value snaps to the exact target, so a ramp to 0 ends at exactly
			// 0.
			float completion=changeTimeScaleTimer/changeTimeScaleDuration;
			if (completion>=1f)
			{
				_levelTimeScale=targetTimeScale;
				isTimeScaleChanging=false;
			}
			else
			{
				_levelTimeScale=baseTimeScale+deltaTimeScale*completion;
			}
		}

		if (isGroundPctChanging)
		{
			changeGroundTimer+=deltaTime;
			float completion=changeGroundTimer/changeGroundDuration;
			if (completion>=1f)
			{
				groundSpeedPct=targetGround;
				isGroundPctChanging=false;
			}
			else
			{
				groundSpeedPct=baseGround+deltaGround*completion;
			}
		}

		if (rainbowSpawner)
		{
			// Last guardian destroyed.
			if (rainbowSpawner.AreAllGuardiansDestroyed() && !changingLevel)
			{
				exitRainbowCountdown-=deltaTime;
				if (exitRainbowCountdown<=0f)
				{
					// nextLevelCountdown is still 3 here, so the fade lasts as long as the wait
					// below.
					GUICamera.Instance.FadeToBlack(nextLevelCountdown);
					changingLevel=true;
					HeroController.Instance.GoToState(HeroState.RainbowJet);
					heroAway=true;
				}
			}

			// Wait for rainbow jet to go.
			if (heroAway)
			{
				nextLevelCountdown-=deltaTime;
				if (nextLevelCountdown<=0f)
				{
					AppManager.Instance.GoToNextLevel();
				}
			}
		}
	}

	public void ResumeAfterRevivingHero() {
		// If boss is still on screen, shouldn't resume the stage!
		
		if (!isBossBattleActive)
		{
			// Resume world.
			// Resume movement.
			SetGroundSpeedPct(1f,2f);
			SetLevelTimeScale(1f,2f);
		}
	}

	public void SetGroundSpeedPct(float targetSpeed,float duration) {
		// A zero or negative duration applies the value now and cancels any ramp in progress.
		if (duration<=0f)
		{
			isGroundPctChanging=false;
			groundSpeedPct=targetSpeed;
		}
		else
		{
			isGroundPctChanging=true;
			// The ramp starts from the current value, so a new call made mid-ramp carries on from
			// wherever the old ramp had reached.
			baseGround=groundSpeedPct;
			targetGround=targetSpeed;
			changeGroundDuration=duration;
			changeGroundTimer=0f;
			deltaGround=targetGround-groundSpeedPct;
		}
	}

	public void SetLevelTimeScale(float targetTime,float duration) {
		if (duration<=0f)
		{
			isTimeScaleChanging=false;
			_levelTimeScale=targetTime;
		}
		else
		{
			isTimeScaleChanging=true;
			baseTimeScale=_levelTimeScale;
			targetTimeScale=targetTime;
			changeTimeScaleDuration=duration;
			changeTimeScaleTimer=0f;
			deltaTimeScale=targetTimeScale-_levelTimeScale;
		}
	}

	public void SpawnHero() {
		// Freezes ground and time immediately.
		SetGroundSpeedPct(0f,0f);
		SetLevelTimeScale(0f,0f);
	}

}
