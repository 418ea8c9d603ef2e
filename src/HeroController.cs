/*
 * Runs the player hero as a state machine over HeroState. GoToState does each state's entry work,
 * such as rigidbody and collider settings, sounds, tombs and effects, then shows only child
 * renderers named after the new state. Update runs the per-state logic, and FixedUpdate moves the
 * hero by its velocities, clamped to the play area. A hit without invincibility leads to Dying, a
 * fall, then to Plowing, which drops small tombs while the time scale ramps to 0, and finally to
 * Dead. Reviving clears tombs and nearby enemies, then after 1.5 s resumes the level and returns
 * to Flying with brief invincibility.
 */
using UnityEngine;
using System.Collections;

public class HeroController : MonoBehaviour {

	public static HeroController Instance;

	public GameObject HeroBulletObject;
	public GameObject StartTombObject;
	public GameObject SpawnHeroEffectObject;
	public GameObject ContinueMenuObject;
	
	public float velocityX {
		get;
		private set;
	}
	public float MAX_VELOCITY_X=7f;

	float velocityY;
	public float MAX_VELOCITY_Y=2f;
	
	public bool isUnderPlayerControl
	{
		get;
		set;
	}
	public bool canShoot
	{
		get;
		set;
	}
	
	private bool isInvincible=false;
	private float invincibleCountdown;

	private ArrayList startTombs;
	private GameObject _spawnHeroEffect;
	private float spawnHeroDuration=1.5f;
	private float spawnHeroTimer;
	private float dropTombDelay=0.1f;
	private float dropTombCountdown;
	private float returnToFlyingAfterShootingDelay=1f;
	private float returnToFlyingCountdown; // Used to return to flying state after a few moments of displaying shooting state.

	private float deltaTime {
		get {
			return TimeManager.Instance.DeltaGameTime();
		}
	}

	public HeroState heroState
	{
		get; 
		private set;
	}

	void Awake() {
		Instance=this;
		startTombs=new ArrayList();

		// Scene index 1 starts with the hero already dead.
		if (Application.loadedLevel==1)
		{
			GoToState(HeroState.Dead);
		}
		else {
			GoToState(HeroState.Flying);
		}
	}

	void Update() {
		if (isInvincible)
		{
			invincibleCountdown-=deltaTime;
			if (invincibleCountdown<=0f)
			{
				isInvincible=false;
			}
		}

		// Movement instructions.
		if (heroState!=HeroState.RainbowJet)
		{
			velocityX=0;
			velocityY=0;
		}

		switch (heroState)
		{
		case HeroState.Dying:
			HitObjectsWhilePassingThrough(1f);
			Vector3 pos=transform.position;
			// Below 0.5 the fall ends, and the level slows to a stop over 1 s of game time.
			if (pos.y<0.5f)
			{
				GameManager.Instance.SetLevelTimeScale(0f,1f);
				GoToState(HeroState.Plowing);
			}
			break;
		case HeroState.Flying:
			ProcessShootInput();
			ProcessMoveInput();
			break;
		case HeroState.Plowing:
			HitObjectsWhilePassingThrough(1f);
			dropTombCountdown-=deltaTime;
			// The time-scale ramp ends at exactly 0, which makes groundSpeed exactly 0 and moves
			// the hero to Dead. Until then a tomb drops each time the 0.1 s countdown runs out.
			if (GameManager.Instance.groundSpeed==0f)
			{
				GoToState(HeroState.Dead);
			}
			else if (dropTombCountdown<=0f)
			{
				DropTomb(false);
			}
			break;
		case HeroState.RainbowJet:
			transform.Translate(Vector3.forward*10f*deltaTime,Space.World);
			break;
		case HeroState.Reviving:
			spawnHeroTimer-=deltaTime;
			if (spawnHeroTimer<=0f)
			{
				Destroy(_spawnHeroEffect);
				
				GameManager.Instance.ResumeAfterRevivingHero();
				// The hero is set to height 0.6 and gets 1 s during which Hit is ignored.
				transform.position=new Vector3(transform.position.x,0.6f,transform.position.z);
				SetInvincible(1f);
				GoToState(HeroState.Flying);
			}
			break;
		case HeroState.Shooting:
			ProcessShootInput();
			ProcessMoveInput();
			// A second shot here does not restart this countdown, because GoToState ignores a move
			// to the current state. The pose therefore ends 1 s after the first shot.
			returnToFlyingCountdown-=deltaTime;
			if (returnToFlyingCountdown<=0f)
			{
				GoToState(HeroState.Flying);
			}
			break;
		}
	}

	private void HitObjectsWhilePassingThrough(float distance) {
		RaycastHit hit;
		// The ray starts 0.1 above the hero and reaches distance forward; only the first collider
		// hit gets Hit.
		if (Physics.Raycast(transform.position+Vector3.up*0.1f,Vector3.forward,out hit,distance))
		{
			hit.collider.gameObject.BroadcastMessage("Hit",SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ProcessShootInput() {
		if (Input.GetKeyDown(KeyCode.Space))
		{
			SoundManager.Instance.PlaySound(SoundName.HeroFire);
			// The state change comes first, and the bullet spawns even if the hero is already
			// Shooting.
			GoToState(HeroState.Shooting);
			Instantiate(HeroBulletObject,transform.position,HeroBulletObject.transform.rotation);
		}
	}

	private void ProcessMoveInput() {
		// Later checks win: with Left and Right both held the hero goes right, and with Up and
		// Down held it goes down.
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			velocityX=-MAX_VELOCITY_X;
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			velocityX=MAX_VELOCITY_X;
		}
		if (Input.GetKey(KeyCode.UpArrow))
		{
			velocityY=MAX_VELOCITY_Y;
		}
		if (Input.GetKey(KeyCode.DownArrow))
		{
			velocityY=-MAX_VELOCITY_Y;
		}
	}

	private void DropTomb(bool fullHeight) {
		// Plowing tombs sit between 0.07 and 0.12 high; the tomb dropped on death sits at 0.25.
		float y=Random.Range(0.07f,0.12f);
		float z=transform.position.z+0.7f;
		if (fullHeight)
		{
			y=0.25f;
		}
		
		GameObject newTomb=(GameObject)Instantiate(StartTombObject,new Vector3(transform.position.x*1.1f,y,z),Quaternion.identity);
		// GroundMover makes the tomb scroll away with the ground and removes it behind the camera.
		newTomb.AddComponent<GroundMover>();
		startTombs.Add(newTomb);

		dropTombCountdown=dropTombDelay;
		
		if (!GameObject.Find("PlutoIntro"))
		{
			SoundManager.Instance.PlaySound(SoundName.EnemyDie);
		}
	}

	private void FixedUpdate() {
		if (heroState!=HeroState.RainbowJet)
		{
			float xMove=(velocityX*deltaTime);
			// Example: with the hero 0.05 short of FAR_MAX_X and a step of 7*0.02=0.14, xMove
			// becomes 0.05 and the hero stops at the edge.
			if (transform.position.x+xMove>Constants.FAR_MAX_X)
			{
				xMove=Constants.FAR_MAX_X-transform.position.x;
			}
			else if (transform.position.x+xMove<-Constants.FAR_MAX_X)
			{
				xMove=-Constants.FAR_MAX_X-transform.position.x;
			}
			
			float yMove=velocityY*deltaTime;
			if (transform.position.y+yMove>Constants.NEAR_CEILING)
			{
				yMove=Constants.NEAR_CEILING-transform.position.y;
			}
			else if (transform.position.y+yMove<Constants.NEAR_FLOOR)
			{
				yMove=Constants.NEAR_FLOOR-transform.position.y;
			}
			
			transform.Translate(Vector3.right*xMove);
			transform.Translate(Vector3.up*yMove);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.collider.tag.Equals("Enemy"))
		{
			collision.collider.gameObject.BroadcastMessage("Hit",SendMessageOptions.DontRequireReceiver);
			Hit();
		}
	}

	void OnCollisionStay(Collision collision) {
		// Staying in contact keeps hitting both the enemy and the hero; invincibility and the
		// collider being off in Dying stop repeats.
		OnCollisionEnter(collision);
	}

	public void GoToState(HeroState newState) {
		// A repeated request does nothing, so entry work runs once per real change of state.
		if (newState==heroState)
		{
			return;
		}
		
		switch (newState)
		{
		case HeroState.Dead:
			if (!GameObject.Find("PlutoIntro"))
			{
				Instantiate(ContinueMenuObject);
			}
			
			DropTomb(true);
			
			rigidbody.isKinematic=true;
			rigidbody.useGravity=true;
			collider.enabled=false;
			break;
		case HeroState.Dying:
			MusicManager.Instance.StopSong();
			SoundManager.Instance.PlaySound(SoundName.GuitarFart);
			// A non-kinematic body with gravity lets the hero fall. With the collider off it falls
			// through everything until Update sees y below 0.5.
			rigidbody.isKinematic=false;
			rigidbody.useGravity=true;
			collider.enabled=false;

			ScoreManager.Instance.AddDeath();
			break;
		case HeroState.Invisible:
			rigidbody.isKinematic=true;
			rigidbody.useGravity=false;
			collider.enabled=false;
			break;
		case HeroState.Flying:
			rigidbody.isKinematic=true;
			rigidbody.useGravity=false;
			collider.enabled=true;
			break;
		case HeroState.Plowing:
			// A fresh list means only tombs dropped from here on are destroyed on revive.
			startTombs=new ArrayList();
			break;
		case HeroState.RainbowJet:
			rigidbody.isKinematic=true;
			rigidbody.useGravity=false;
			collider.enabled=false;
			break;
		case HeroState.Reviving:
			if (!GameObject.Find("PlutoIntro"))
			{
				MusicManager.Instance.FadeInToSongForThisLevel(2f);
			}
			SoundManager.Instance.PlaySound(SoundName.HeroRevive);

			rigidbody.isKinematic=true;
			rigidbody.useGravity=false;
			collider.enabled=false;

			spawnHeroTimer=spawnHeroDuration;
			_spawnHeroEffect=(GameObject)Instantiate(SpawnHeroEffectObject);
			_spawnHeroEffect.transform.position=new Vector3(transform.position.x*1.1f,
				_spawnHeroEffect.transform.position.y,
				_spawnHeroEffect.transform.position.z);

			// Destroy start tombs.
			foreach (GameObject tomb in startTombs)
			{
				if (tomb!=null) {
					Destroy(tomb);
				}
			}
			startTombs=new ArrayList();

			// Bonus: kill nearby enemies.
			GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
			for (int i=0;i<enemies.Length;i++)
			{
				// Enemies within 4 units of the hero get Hit.
				if (Vector3.Distance(enemies[i].transform.position,transform.position)<=4f)
				{
					enemies[i].BroadcastMessage("Hit",SendMessageOptions.DontRequireReceiver);
				}
			}
			
			break;
		case HeroState.Shooting:
			returnToFlyingCountdown=returnToFlyingAfterShootingDelay;

			rigidbody.isKinematic=true;
			rigidbody.useGravity=false;
			collider.enabled=true;
			break;
		default:
			break;
		}

		heroState=newState;

		// A child renderer is shown only if its GameObject name equals the state name, for example
		// a child named Flying. Every other renderer under the hero is hidden.
		Renderer[] sprites=GetComponentsInChildren<Renderer>();
		foreach (Renderer sprite in sprites)
		{
			if (sprite.gameObject.name==heroState.ToString())
			{
				sprite.enabled=true;
			}
			else {
				sprite.enabled=false;
			}
		}
	}

	public void Hit() {
		if (isInvincible==false)
		{
			GoToState(HeroState.Dying);
		}
	}
	private void Die() {
		GoToState(HeroState.Dying);
	}

	public void SetInvincible(float duration) {
		// A new call replaces any remaining time rather than adding to it.
		isInvincible=true;
		invincibleCountdown=duration;
	}

}
