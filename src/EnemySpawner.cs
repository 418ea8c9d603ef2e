// EnemySpawner

using UnityEngine;
using System.Collections;

/// <summary>
/// Activate builds a timeline of spawn events for the current level. Update then fires each event
/// once the level-scaled timer passes its time, and removes it. Activate relies on the list created
/// in Awake.
/// </summary>
public class EnemySpawner : MonoBehaviour {
	const int trainingEntries = 40;

	public GameObject FlatFloater;
	public GameObject LowObstacle;
	public GameObject SquareFloater;
	public GameObject SquareObstacle;
	public GameObject ThinObstacle;
	public GameObject StarBridgeObject;
	public GameObject BossObject;

	public static EnemySpawner Instance;

	private float deltaTime {
		get {return TimeManager.Instance.DeltaGameTime();}
	}
	
	/// <summary>
	/// The timer advances only while this is true, so the whole timeline pauses when it is false.
	/// </summary>
	public bool allowEnemiesToSpawn { get; set; } 

	/// <summary>
	/// Holds EnemySpawnEvent objects. Their times rise in the order they were added, because
	/// _timePosition only grows.
	/// </summary>
	private ArrayList enemySpawnEvents;
    private float timer;
	/// <summary>
	/// This is the cumulative timeline position that the NextTime overloads advance. It is never
	/// reset, so a second Activate call would append events after the first batch.
	/// </summary>
	private float _timePosition;

	void Awake () {
		Instance = this;
		enemySpawnEvents = new ArrayList();
	}

	public void Activate () {
		// Each level sets how many random entries to create; Uranus uses 40 in both modes. A level
		// not listed here gets no random entries, but it still gets the boss entry.
		switch (AppManager.Instance.appState) {
		case AppState.Pluto:
			CreateRandomEntries(20);
			break;
		case AppState.Neptune:
			CreateRandomEntries(30);
			break;
		case AppState.Uranus:
			CreateRandomEntries(trainingEntries);
			break;
		case AppState.Saturn:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(50);
			}

			break;
		case AppState.Jupiter:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(60);
			}

			break;
		case AppState.Mars:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(60);
			}
			
			break;
		case AppState.Earth:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(60);
			}
			
			break;
		case AppState.Venus:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(60);
			}
			
			break;
		case AppState.Mercury:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(60);
			}
			
			break;
		case AppState.Sun:
			if (AppManager.Instance.isTrainingMode) {
				CreateRandomEntries(trainingEntries);
			} else {
				CreateRandomEntries(90);
			}
			
			break;
		}

		// The boss wave comes 5 seconds after the last random entry's time.
		AddBossEntry(5f);
	}
	
	void Update () {
		if (allowEnemiesToSpawn) {
			// Game time is scaled by levelTimeScale. Example: a scale of 2 plays the same timeline
			// twice as fast.
			timer += GameManager.Instance.levelTimeScale * deltaTime;

			// Iterating backward keeps RemoveAt from skipping entries. Every event that is due
			// fires in the same frame.
			for (int i = enemySpawnEvents.Count - 1; i >= 0; i--) {
				EnemySpawnEvent esEvent = (EnemySpawnEvent)enemySpawnEvents[i];

				if (timer >= esEvent.spawnTime) {
					esEvent.Activate();
					enemySpawnEvents.RemoveAt(i);
				}
			}
		}
    }

	private float NextTime (float delay) {
		_timePosition += delay;
		return _timePosition;
	}

	private float NextTime (float min, float max) {
		_timePosition += Random.Range(min, max);
		return _timePosition;
	}

	private void AddBossEntry (float delay) {
		// Random.Range(0, 0) returns 0, so this reads the current position without advancing it.
		// Three bosses spawn at X -0.5, 0 and 0.5, and the star bridge follows 0.2 seconds later
		// at the centre.
		var spawnTime = NextTime(0, 0) + delay;
		
		enemySpawnEvents.Add(new EnemySpawnEvent(BossObject, spawnTime, -0.5f));
		enemySpawnEvents.Add(new EnemySpawnEvent(BossObject, spawnTime, 0f));
		enemySpawnEvents.Add(new EnemySpawnEvent(BossObject, spawnTime, 0.5f));

		enemySpawnEvents.Add(new EnemySpawnEvent(StarBridgeObject, spawnTime + 0.2f, 0f));
	}

	private void CreateRandomEntries (int count) {
		const float minTime = 0.2f;
		const float maxTime = 1f;
		float randomPctX;
		float randomPctY;
		GameObject randomObject;
		int randomType;
		int patternType;

		for (int i = 0; i < count; i++) {
			// The int overload of Random.Range excludes its maximum, giving 0 to 4. The default
			// branch therefore covers 4, which is ThinObstacle.
			randomType = Random.Range(0, 5);

			switch (randomType) {
			case 0:
				randomObject = FlatFloater;
				break;
			case 1:
				randomObject = LowObstacle;
				break;
			case 2:
				randomObject = SquareFloater;
				break;
			case 3:
				randomObject = SquareObstacle;
				break;
			default:
				randomObject = ThinObstacle;
				break;
			}

			randomPctY = Random.Range(0.3f, 1f);
			// The float overload covers the whole lane, left edge to right edge.
			randomPctX = Random.Range(-1f, 1f);
			// This gives 0 to 7, matching the eight PatternType values. 0 (None) spawns one enemy
			// at a random X; any other value spawns that pattern, a 7-in-8 chance.
			patternType = Random.Range(0, 8);

			switch (patternType) {
			case (int)PatternType.None:
				// Each entry lands 0.2 to 1 second after the previous one. Example: 60 entries
				// span about 36 seconds on average.
				var enemySpawnEvent = new EnemySpawnEvent(randomObject, NextTime(minTime, maxTime), randomPctX, randomPctY);
				enemySpawnEvents.Add(enemySpawnEvent);
				break;
			default:
				var pattern = (PatternType)patternType;
				var enemySpawnEventPattern = new EnemySpawnEvent(randomObject, NextTime(minTime, maxTime), pattern, randomPctY, true);
				enemySpawnEvents.Add(enemySpawnEventPattern);
				break;
			}
		}
	}

	private void CreateEntriesForPluto () {
		enemySpawnEvents.Add(new EnemySpawnEvent(LowObstacle, NextTime(0f), PatternType.Corridor, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(SquareObstacle, NextTime(2f), PatternType.Quad, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(ThinObstacle, NextTime(2f), PatternType.Quint, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(LowObstacle, NextTime(2f), PatternType.TripCenter, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(SquareObstacle, NextTime(2f), PatternType.TripLeft, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(LowObstacle, NextTime(2f), PatternType.TripRight, 0f, true));
		enemySpawnEvents.Add(new EnemySpawnEvent(ThinObstacle, NextTime(2f), PatternType.Walls, 0f, true));
	}

	[System.Serializable]
	public class EnemySpawnEvent {
		public float spawnTime;
		public GameObject enemyObject;
		public float pctX;
		public float pctY;
		private PatternType patternType;

		/// <summary>
		/// This overload leaves pctY at 0, so floaters created from it get a random height in
		/// Spawn.
		/// </summary>
		public EnemySpawnEvent (GameObject enemyObject, float spawnTime, float pctX) {
			this.enemyObject = enemyObject;
			this.spawnTime = spawnTime;
			this.pctX = pctX;
			this.patternType = PatternType.None;
		}

		public EnemySpawnEvent (GameObject enemyObject, float spawnTime, float pctX, float pctY) {
			this.enemyObject = enemyObject;
			this.spawnTime = spawnTime;
			this.pctX = pctX;
			this.pctY = pctY;
			this.patternType = PatternType.None;
		}

		/// <summary>
		/// isPattern only separates this overload from the four-argument one and is never read.
		/// pctX stays 0 here.
		/// </summary>
		public EnemySpawnEvent (GameObject enemyObject, float spawnTime, PatternType patternType, float pctY, bool isPattern) {
			this.enemyObject = enemyObject;
			this.spawnTime = spawnTime;
			this.patternType = patternType;
			this.pctY = pctY;
		}

		/// <summary>
		/// The pattern positions are lane fractions from -1 (left edge) to 1 (right edge).
		/// </summary>
		public void Activate () {
			switch (patternType) {
			case PatternType.None:
				CreateEnemy(pctX);
				break;
			case PatternType.Corridor:
				CreateEnemy(-0.5f);
				CreateEnemy(0.5f);
				break;
			case PatternType.Quad:
				CreateEnemy(-0.75f);
				CreateEnemy(0.75f);
				CreateEnemy(-0.25f);
				CreateEnemy(0.25f);
				break;
			case PatternType.Quint:
				CreateEnemy(-1f);
				CreateEnemy(1f);
				CreateEnemy(-0.5f);
				CreateEnemy(0.5f);
				CreateEnemy(0f);
				break;
			case PatternType.TripCenter:
				CreateEnemy(-0.25f);
				CreateEnemy(0.25f);
				CreateEnemy(0f);
				break;
			case PatternType.TripLeft:
				CreateEnemy(-1f);
				CreateEnemy(-0.75f);
				CreateEnemy(-0.5f);
				break;
			case PatternType.TripRight:
				CreateEnemy(1f);
				CreateEnemy(0.75f);
				CreateEnemy(0.5f);
				break;
			case PatternType.Walls:
				CreateEnemy(-1f);
				CreateEnemy(1f);
				break;
			}
		}

		/// <summary>
		/// Instantiates the prefab and then positions it according to which components it carries.
		/// An object with none of these components keeps the prefab's position.
		/// </summary>
		void CreateEnemy (float thisPctX) {
			var newEnemy = (GameObject)Instantiate(enemyObject);

			if (newEnemy.GetComponent<EnemyFloater>()) {
				newEnemy.GetComponent<EnemyFloater>().Spawn(thisPctX, pctY);
			}

			if (newEnemy.GetComponent<EnemyObstacle>()) {
				newEnemy.GetComponent<EnemyObstacle>().SpawnAtPctX(thisPctX);
			}

			if (newEnemy.GetComponent<BossTurret>() || newEnemy.GetComponent<StarBridge>()) {
				// GetSpawnPosition reads the event's pctX, not thisPctX. For single-enemy events
				// such as the boss entries, the two values are the same.
				newEnemy.transform.position = GetSpawnPosition();
			}
		}

		public Vector3 GetSpawnPosition () {
			float zPosition = MathHelper.Instance.GetPositionZForPctDistance(1f);
			float positionX = MathHelper.Instance.GetMaxXForPctDistance(1f) * pctX;
			Vector3 spawnPosition = new Vector3(positionX, Constants.FAR_FLOOR, zPosition);

			// Objects that carry a GroundMover keep the prefab's Y instead of Constants.FAR_FLOOR.
			if (enemyObject.GetComponent<GroundMover>()) {
				spawnPosition  = new Vector3(positionX, enemyObject.transform.position.y, zPosition);
			}

			return spawnPosition;
		}
	}

	public enum PatternType {None, Quint, Quad, TripLeft, TripCenter, TripRight, Walls, Corridor}
}
