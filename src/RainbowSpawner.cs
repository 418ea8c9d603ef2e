/*
 * Schedules and spawns guardian enemies. Start fills a list of spawn events, six per batch, with
 * more batches for later app states; each event has a time and a side of the screen. Update
 * advances a scaled game-time timer and spawns each event whose time has passed while fewer than
 * maxActiveGuardians are alive. Other code reports kills through GuardianDestroyed.
 * AreAllGuardiansDestroyed is true once nothing is alive and nothing is waiting.
 */
using UnityEngine;
using System.Collections;

public class RainbowSpawner: MonoBehaviour
{
    [System.Serializable]
    public class EnemySpawnEvent
    {
        public float spawnTime;
        public GameObject enemyObject;
        public float pctX;

        public EnemySpawnEvent( GameObject enemyObject, float spawnTime, float pctX )
        {
            this.enemyObject = enemyObject;
            this.spawnTime = spawnTime;
            this.pctX = pctX;
        }

        public Vector3 GetSpawnPosition()
        {
            // Depth fraction 1 is the far edge, z = 15 through MathHelper. A pctX from -1 to 1
            // spreads across the far width.
            float spawnDepth = MathHelper.Instance.GetPositionZForPctDistance( 1f );
            float spawnX = MathHelper.Instance.GetMaxXForPctDistance( 1f ) * pctX;
            Vector3 invisibleFarSpawnPoint = new Vector3( spawnX, Constants.FAR_FLOOR, spawnDepth );

            // Prefabs with a GroundMover keep their own authored height instead of the far floor.
            if( enemyObject.GetComponent<GroundMover>() )
            {
                invisibleFarSpawnPoint = new Vector3( spawnX, enemyObject.transform.position.y, spawnDepth );
            }

            return invisibleFarSpawnPoint;
        }
    }

    public static RainbowSpawner Instance;

    public GameObject EnemyObstacleObject;
    public GameObject GuardianObject;

    /// <summary>
    /// Raised to 3 from app state 7 and to 4 from app state 13 in Start.
    /// </summary>
    private int maxActiveGuardians = 2;

    ArrayList guardianSpawnEvents;
    float timer;
    int activeGuardians;

    int _prevPosition = 0;
    float _timePosition = 0;

    float deltaTime
    {
        get
        {
            return TimeManager.Instance.DeltaGameTime();
        }
    }

    float leftSide
    {
        get
        {
            return Random.Range(-1f, -0.5f);
        }
    }

    float rightSide
    {
        get
        {
            return Random.Range(0.5f, 1f);
        }
    }

    float center
    {
        get
        {
            return Random.Range(-0.25f, 0.25f);
        }
    }

    bool rollHigh
    {
        get
        {
            if (Random.Range(0f, 1f) < 0.5f)
            {
                return true;
            }

            return false;
        }
    }

    float nextOpenPosition
    {
        get
        {
            int nextPosition = 0;

            // Lanes are -1 for left, 0 for center and 1 for right. Each call picks one of the two
            // lanes other than the previous one at random, so two guardians in a row never share a
            // lane. Starting from 0 means the first guardian goes left or right.
            switch (_prevPosition)
            {
                case -1:
                    if (rollHigh)
                    {
                        nextPosition = 0;
                    }
                    else
                    {
                        nextPosition = 1;
                    }
                    break;
                case 0:
                    if (rollHigh)
                    {
                        nextPosition = 1;
                    }
                    else
                    {
                        nextPosition = -1;
                    }
                    break;
                case 1:
                    if (rollHigh)
                    {
                        nextPosition = -1;
                    }
                    else
                    {
                        nextPosition = 0;
                    }
                    break;
            }

            float result = 0f;

            switch(nextPosition)
            {
                case -1:
                    result = leftSide;
                    break;
                case 0:
                    result = center;
                    break;
                case 1:
                    result = rightSide;
                    break;
            }

            _prevPosition = nextPosition;

            return result;
        }
    }

    float nextTimePosition
    {
        get
        {
            // The int overload excludes its upper bound, so each event comes 0 or 1 second after
            // the previous one, and times can repeat.
            _timePosition += Random.Range(0, 2);
            return _timePosition;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
	void Start () 
    {
        // This is integer division: app state 7 gives levelInt 3.
        int levelInt = (int) AppManager.Instance.appState / 2;

        if ((int) AppManager.Instance.appState >= 7)
        {
            maxActiveGuardians = 3;
        }

        if ((int) AppManager.Instance.appState >= 13)
        {
            maxActiveGuardians = 4;
        }

        activeGuardians = 0;

        guardianSpawnEvents = new ArrayList();

        int levelCutoff = 1;

		// Each batch is followed by a check that stops once levelInt is at most the number of
		// batches so far. So the batch count is levelInt clamped to 1 through 9; for levelInt 3
		// that is three batches, or 18 guardians. Training mode stops after six batches.
		AddGuardians( 6 );
		
		if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;
        
        AddGuardians( 6 );

        if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;

        AddGuardians( 6 );
        
		if ( levelInt <= levelCutoff )
            return;
            
        levelCutoff++;

        AddGuardians( 6 );

        if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;

        AddGuardians( 6 );

        if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;

        AddGuardians( 6 );

        if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;
        
        if (AppManager.Instance.isTrainingMode) 
            return;

        AddGuardians( 6 );
        
		if ( levelInt <= levelCutoff )
            return;

        levelCutoff++;

        AddGuardians( 6 );
        
		if ( levelInt <= levelCutoff )
            return;
            
        levelCutoff++;
        
        AddGuardians( 6 );
        
		if ( levelInt <= levelCutoff )
            return;

        levelCutoff ++;
	}
	
    void AddGuardians( int count ) 
    {
        for (int i = 0; i < count; i ++)
        {
            guardianSpawnEvents.Add( new EnemySpawnEvent( GuardianObject, nextTimePosition, nextOpenPosition ) );
        }
    }

	// Update is called once per frame
	void Update ()
    {
        timer += GameManager.Instance.levelTimeScale * deltaTime;

        if (activeGuardians < maxActiveGuardians)
        {

            // Going backwards lets RemoveAt run inside the loop without skipping items; each spawn
            // checks the limit, so one frame never spawns past maxActiveGuardians.
            for (int i = guardianSpawnEvents.Count - 1; i >= 0; i--)
            {
                // Spawn times never decrease along the list, so walking from the end spawns the
                // latest due events first when the limit holds some back.
                EnemySpawnEvent eventData = (EnemySpawnEvent)guardianSpawnEvents[i];
                if (timer >= eventData.spawnTime && activeGuardians < maxActiveGuardians) 
                {
                    activeGuardians ++;
                    GameObject enemyObject = (GameObject) Instantiate( eventData.enemyObject, 
                        eventData.GetSpawnPosition(), eventData.enemyObject.transform.rotation );
                    enemyObject.GetComponent<EnemyGuardian>().SpawnAtPctX( eventData.pctX );
                    guardianSpawnEvents.RemoveAt( i );
                }
                
            }
        }
	}

    public void GuardianDestroyed()
    {
        // Called from outside for each guardian removed. Spawning resumes on the next frame once
        // the count is below the limit.
        activeGuardians --;
    }

    public bool AreAllGuardiansDestroyed()
    {
        if ( activeGuardians > 0 )
        {
            return false;
        }

        // Events still waiting count as not done, so a gap between spawns with no guardian alive
        // does not end the wave.
        if (guardianSpawnEvents.Count > 0)
		{
			return false;
		}
		
		return true;
    }
}
