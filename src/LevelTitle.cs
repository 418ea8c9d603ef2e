/*
 * Shows the level name as a text mesh with a black shadow copy, then shrinks it into a smaller
 * heading at the top center. Start builds both text objects and displays the name for 3 seconds;
 * on Pluto it moves the text to the top right away. Update counts down and calls MoveToTop when
 * time runs out, and after that it does nothing more.
 */
using UnityEngine;

public class LevelTitle : MonoBehaviour {

    private string errorLog = string.Empty;

    private const float SHADOW_OFFSET = 0.4f;

    public static LevelTitle Instance;

    public GameObject OnScreenTextObject;
    public string levelName;

    private bool showingDisplayText;
    private bool movedToTop;
    private float displayTextCountdown;

    private TextMesh textMesh;
    private TextMesh textMeshShadow;

    void Start () 
    {
        Instance = this;

        GameObject textObject = (GameObject) Instantiate(OnScreenTextObject, transform.position, Quaternion.identity);
        textObject.name = "Text";
        textObject.transform.parent = transform;
        textMesh = textObject.GetComponent<TextMesh>();

        GameObject textShadow = (GameObject) Instantiate(OnScreenTextObject, transform.position, Quaternion.identity);
        textShadow.name = "Shadow";
        // Each of the three moves is 0.4 units, putting the shadow down and to the left of the
        // text and further along z.
        textShadow.transform.Translate(Vector3.left  * SHADOW_OFFSET);
        textShadow.transform.Translate(Vector3.down  * SHADOW_OFFSET);
        textShadow.transform.Translate(Vector3.forward * SHADOW_OFFSET);
        textShadow.transform.parent = transform;
        textMeshShadow = textShadow.GetComponent<TextMesh>();
        textMeshShadow.color = Color.black;

        DisplayText( levelName, 3f  );
        if ( AppManager.Instance.appState == AppState.Pluto )
        {
            MoveToTop();
        }
	}

    public void SetText( string text )
    {
        // textMesh is set only in Start, so calls before it are ignored. The shadow is set at the
        // same time, so checking one covers both.
        if ( textMesh )
        {
            textMesh.text = text;
            textMeshShadow.text = text;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (movedToTop )
        {
            return;
        }

        if ( showingDisplayText )
        {
            displayTextCountdown -= Time.deltaTime;
            if ( displayTextCountdown < 0 && !movedToTop )
            {
                MoveToTop();
            }
        }
	}

    public void MoveToTop()
    {
        // Halves the size, anchors to the upper center through GUIPosition, then shifts 2 units
        // down from that anchor.
        transform.localScale = Vector3.one * 0.5f;
        gameObject.GetComponent<GUIPosition>().SetPosition( TextAnchor.UpperCenter );
        gameObject.transform.position += Vector3.down * 2f;
        movedToTop = true;
    }

    public void Clear() 
    { 
        // errorLog is never filled here, so Clear just blanks both meshes.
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
