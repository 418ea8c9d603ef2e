/*
 * Runs a short opening on the Pluto level as a small state machine in Update. It waits 1 second,
 * then shows the first line with a voice sound, and adds the second line after 2.5 seconds. After
 * 3 more seconds it hides both lines, shows the level title, revives the hero, lets enemies spawn
 * and destroys itself. Space or Return skips the current wait.
 */
using UnityEngine;

public class PlutoIntro : MonoBehaviour
{
    private enum IntroState
    {
        WaitingToStart,
        Text1,
        Text2,
        Inactive
    }

    public GameObject IntroText1;
    public GameObject IntroText2;
    public GameObject LevelTitle;

    /// <summary>
    /// Starts at WaitingToStart, the enum's first value.
    /// </summary>
    private IntroState introState;

    private float waitToStartCountdown = 1f;
    private float text1Countdown = 2.5f;
    private float text2Countdown = 3f;

    void Awake()
    {
        IntroText1.SetActive(false);
        IntroText2.SetActive(false);
    }

	// Use this for initialization
	void Start () 
    {
        LevelTitle.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (introState)
        {
            case IntroState.WaitingToStart:

                waitToStartCountdown -= Time.deltaTime;
                // GetKeyDown is true only in the frame of the press, so one press advances one
                // step.
                if (waitToStartCountdown <= 0 || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) )
                {
                    introState = IntroState.Text1;
                    IntroText1.SetActive(true);
                    SoundManager.Instance.PlaySound(SoundName.AriseVox);
                }
                 
                break;

            case IntroState.Text1:

                text1Countdown -= Time.deltaTime;

                if (text1Countdown <= 0 || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) )
                {
                    introState = IntroState.Text2;
                    // The first line stays visible, so both lines show together.
                    IntroText2.SetActive(true);
                }

                break;

            case IntroState.Text2:

                text2Countdown -= Time.deltaTime;

                if (text2Countdown <= 0 || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
                {
                    introState = IntroState.Inactive;
                    IntroText1.SetActive(false);
                    IntroText2.SetActive(false);
                    LevelTitle.SetActive(true);

                    HeroController.Instance.GoToState( HeroState.Reviving );
                    EnemySpawner.Instance.allowEnemiesToSpawn = true;

                    // Removing the object ends the sequence, so Inactive needs no case.
                    Destroy(gameObject);
                }

                break;
        }
	}
}
