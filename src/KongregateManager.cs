/*
 * Keeps one persistent component that receives the player's id and name from the hosting web page
 * and sends two score values back through JavaScript run in that page. The page calls
 * OnKongregateWebAPILoaded, which stores the player data and schedules SubmitLeaderboardData one
 * second later. SubmitLeaderboardData reads ScoreManager and passes each value through SubmitStat.
 */
using UnityEngine;

public class KongregateManager : MonoBehaviour
{
    private const string persistentName = "KongregateManager (PERSISTENT)";

    public static KongregateManager Instance;

    public bool UseDebugMode;

    private bool isPlayerSignedIn;
    private long currentKongregatePlayerID;
    private string unsignedPlayerID;
    private bool isKongregateWebAPIReady;
    private string webUsername = "Guest";

    void Awake()
    {
        // A later copy finds the first one by its renamed name and destroys itself, so only the
        // first survives scene loads.
        if (GameObject.Find(persistentName))
        {
            Destroy(gameObject);
        }
        else
        {
            name = persistentName;
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        isPlayerSignedIn = false;
    }

    public bool IsUserAuthenticated()
    {
        return false;
    }

    public void OnKongregateWebAPILoaded( string userInfoString )
    {
        Application.ExternalEval("console.log('Epic Skater: OnKongregateWebAPILoaded has been called');");
        isKongregateWebAPIReady = true;

        // Expects "id|name". A non-numeric id makes long.Parse throw, and a string with no '|'
        // fails at userInfo[1].
        string[] userInfo = userInfoString.Split('|');
        currentKongregatePlayerID = long.Parse(userInfo[0]);
        Application.ExternalEval("console.log('Epic Skater: currentKongregatePlayerID is " + currentKongregatePlayerID.ToString() + "');");

        webUsername = userInfo[1];
        // Backslashes are doubled before quotes are escaped. In the other order the backslash
        // added before each quote would be doubled too, and the quote would end the JavaScript
        // string.
        string escapedUsername = webUsername.Replace("\\", "\\\\").Replace("'", "\\'");
        Application.ExternalEval("console.log('Epic Skater: webUsername is " + escapedUsername + "');");

        // Invoke looks the method up by name on this component.
        Invoke("SubmitLeaderboardData", 1f);
    }

    public string GetUsername()
    {
        return string.Empty;
    }

    public void SubmitLeaderboardData()
    {
        SubmitStat("Final Score", (int) ScoreManager.Instance.score);
        SubmitStat("True Score", ScoreManager.Instance.GetTrueScore());
    }

    /// <summary>
    /// Submits to the page's leaderboard through its API, kongregate.stats.submit(name, value).
    /// </summary>
    public void SubmitStat( string leaderboardName, int value )
    {
        Application.ExternalEval("kongregate.stats.submit('" + leaderboardName + "', " + value.ToString() + ");");
    }
}
