/*
 * Shows Unity's log messages as shadowed on-screen text. While enabled it receives each log
 * message through HandleLog and keeps a newest-first buffer. The buffer is shown only when
 * AppManager allows debug options and no timed message from DisplayText is up. When such a message
 * times out, Update switches back to the log or to blank text. Pressing 0 clears the buffer.
 */
using UnityEngine;

public class PrintOnScreen : MonoBehaviour {

    private string errorLog = string.Empty;

    private const float SHADOW_OFFSET = 0.4f;

    public static PrintOnScreen Instance;

    public GameObject OnScreenTextObject;

    private bool showingDisplayText;
    private float displayTextCountdown;

    private TextMesh textMesh;
    private TextMesh textMeshShadow;

	// Use this for initialization
	void Awake () 
    {
        Instance = this;

        GameObject textObject = (GameObject) Instantiate(OnScreenTextObject, transform.position, Quaternion.identity);
        textObject.name = "Text";
        textObject.transform.parent = transform;
        textMesh = textObject.GetComponent<TextMesh>();

        GameObject textShadow = (GameObject) Instantiate(OnScreenTextObject, transform.position, Quaternion.identity);
        textShadow.name = "Shadow";
        textShadow.transform.Translate(Vector3.left  * SHADOW_OFFSET);
        textShadow.transform.Translate(Vector3.down  * SHADOW_OFFSET);
        textShadow.transform.Translate(Vector3.forward * SHADOW_OFFSET);
        textShadow.transform.parent = transform;
        textMeshShadow = textShadow.GetComponent<TextMesh>();
        textMeshShadow.color = Color.black;

        // A blank message for 2 seconds holds back the log display right after start.
        DisplayText( string.Empty, 2f );

    }

    void OnEnable() 
    {
        // Registered on enable and removed on disable, so a disabled instance gets no messages.
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void HandleLog( string logString, string stackTrace, LogType type )
    {
        // The length is checked before adding, so the buffer can pass 2000 characters by one
        // message. Past that point it is replaced by the newest message and a reset marker. Stack
        // traces and log types are not used.
        if ( errorLog.Length < 2000 )
        {
            errorLog = logString + "\n" + errorLog;
        }
        else
        {
            errorLog = logString + "\n(buffer reset)";
        }

        // While a timed message is up, messages are still stored but not shown until it ends.
        if (AppManager.Instance.AllowDebugOptions && !showingDisplayText)
        {
            SetText(errorLog);
        }
    }

    public void SetText( string text )
    {
        if ( textMesh )
        {
            textMesh.text = text;
            textMeshShadow.text = text;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if ( Input.GetKeyDown(KeyCode.Alpha0) )
        {
            Clear();
        }

        if ( showingDisplayText )
        {
            displayTextCountdown -= Time.deltaTime;
            if ( displayTextCountdown < 0 )
            {
                showingDisplayText = false;
                if (AppManager.Instance.AllowDebugOptions)
                {
                    SetText(errorLog);
                }
                else
                {
                    SetText(string.Empty);
                }
            }
        }
	}

    public void Clear() 
    { 
        errorLog = string.Empty;
        SetText(errorLog);
    }

    public void DisplayText(string text, float duration)
    {
        SetText(text);
        displayTextCountdown = duration;
        showingDisplayText = true;
    }
}
