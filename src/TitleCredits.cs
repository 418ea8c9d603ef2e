/*
 * Changes the credit line every three seconds, writing the same text to the main text mesh and its
 * child shadow so both stay in step.
 */
using UnityEngine;

public class TitleCredits : MonoBehaviour
{
  const float duration = 3;

  string[] credits;
  int creditIndex;

  float timer;

  TextMesh textMesh;
  TextMesh shadowMesh;

  void Start ()
  {
    credits = new string[4];
    credits[0] = "GAME BY JORDAN LANE (GAMESTUDIO.EXAMPLE)";
    credits[1] = "MUSIC BY SAM RIVERS (MUSICHOUSE.EXAMPLE)";
    credits[2] = "SOUND BY CASEY HOLT (AUDIOWORKS.EXAMPLE)";
    credits[3] = "VOICE BY ROBIN ASH (VOICEACTOR.EXAMPLE)";

    textMesh = gameObject.GetComponent<TextMesh>();
    shadowMesh = transform.Find("shadow").GetComponent<TextMesh>();
  }

  void Update ()
  {
    timer += Time.deltaTime;

    if(timer >= duration)
    {
      timer = 0;
      // The first change shows the second entry, since the mesh's starting text shows first; after
      // the fourth entry it wraps back to the first.
      creditIndex++;
      if(creditIndex >= credits.Length)
      {
        creditIndex = 0;
      }
      textMesh.text = credits[creditIndex];
      shadowMesh.text = credits[creditIndex];
    }
  }
}
