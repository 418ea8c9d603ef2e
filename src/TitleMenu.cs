/*
 * Runs the title screen. Start plays the title song and hides the planet titles. Holding Return
 * starts a new score, hides the menu, fades into the intro song and sets the camera flying to a
 * point in front of Pluto. On arrival it shows the planet title and subtitle, then fades music and
 * screen over 4 seconds and loads the next level. A fresh Return press during the flight skips
 * straight there.
 */
using UnityEngine;

public class TitleMenu : MonoBehaviour {

    public GameObject planetPluto;

    public GameObject title;
    public GameObject btn_start;
    public GameObject planetTitle;
    public GameObject planetSubtitle;
    
    public GameObject credits;
    public GameObject ludumdare;

    private float cameraSpeed;

    private bool isMovingToPluto;
    private float baseCameraSpeed = 100f;
    private float minCameraSpeed = 1f;
    private float slowDistance = 100f;

    private Vector3 plutoPosition;

    private float subtitleCountdown = 0.75f;

    private bool isCountingDownToLevelLoad;
    private float loadPlutoCountdown = 4f;

    void Start() 
    {
        // The camera stops 20 units back from Pluto and 4 units above it.
        plutoPosition = planetPluto.transform.position + Vector3.back * 20f + Vector3.up * 4f;

        planetTitle.SetActive(false);
        planetSubtitle.SetActive(false);

        MusicManager.Instance.PlaySong( SongName.Title );
    }


	// Warning: Magic Numbers Galore.
	void Update () 
    {
        if( isMovingToPluto )
        {
            // GetKeyDown fires only on the frame of a press, and that frame was used by the branch
            // below. So holding Return from the menu does not skip; it needs a second press.
            if( Input.GetKeyDown(KeyCode.Return) )
            {
                MusicManager.Instance.StopSong();
                AppManager.Instance.GoToNextLevel();
                return;
            }

           // Measured before this frame's move, so the thresholds below use the previous position.
           float distance =  Vector3.Distance( Camera.main.transform.position, plutoPosition );

            if( distance < slowDistance )
            {
                // Within 100 units, speed falls with distance: 50 units away gives 50 units per
                // second, and 0.5 away gives 0.5, which is raised to the floor of 1. MoveTowards
                // never goes past the target.
                cameraSpeed = ( distance / slowDistance ) * baseCameraSpeed;
                if( cameraSpeed < minCameraSpeed )
                {
                    cameraSpeed = minCameraSpeed;
                }
            }
            else
            {
                cameraSpeed = baseCameraSpeed;
            }

            Camera.main.transform.position = Vector3.MoveTowards( Camera.main.transform.position, plutoPosition, cameraSpeed * Time.deltaTime );

            if( distance < 1.5f )
            {
                planetTitle.SetActive(true);
            }

            if( distance < 0.1f )
            {
                subtitleCountdown -= Time.deltaTime;
                if( subtitleCountdown <= 0f )
                {
                    subtitleCountdown = 0f;
                    planetSubtitle.SetActive(true);

                    if (!isCountingDownToLevelLoad)
                    {
                        // The flag starts the music and screen fades only once. The screen fades
                        // in 0.95 of 4 seconds, which is 3.8, so it is black before the load.
                        isCountingDownToLevelLoad = true;
                        MusicManager.Instance.FadeOut(loadPlutoCountdown);
                        GUICamera.Instance.FadeToBlack(loadPlutoCountdown * 0.95f);
                    }

                    loadPlutoCountdown -= Time.deltaTime;
                    if (loadPlutoCountdown <= 0)
                    {
                        AppManager.Instance.GoToNextLevel();
                    }
                }
            }
        }

        else if( Input.GetKey( KeyCode.Return ) )
        {
            // The score reset happens only when a ScoreManager exists.
            if (ScoreManager.Instance)
            {
                ScoreManager.Instance.NewGame();
            }
            ludumdare.SetActive(false);
            credits.SetActive(false);
            title.SetActive(false);
            btn_start.SetActive(false);
            isMovingToPluto = true;

            MusicManager.Instance.FadeInToSong(SongName.Intro, 1f);
        }
    }
}
