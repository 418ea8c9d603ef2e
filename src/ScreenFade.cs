/*
 * Sets a full-screen overlay's alpha to timer divided by duration. The timer counts up to go
 * opaque and down to go clear, and each public call picks the white or black material.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
  public Material WhiteMaterial;
  public Material BlackMaterial;

  bool isBecomingVisible;
  float duration;
  float timer;

  float deltaTime { get { return TimeManager.Instance.DeltaGameTime(); } }

  public void FadeToWhite (float duration)
  {
    renderer.material = WhiteMaterial;
    BecomeVisible(duration);
  }

  public void FadeToBlack (float duration)
  {
    renderer.material = BlackMaterial;
    BecomeVisible(duration);
  }

  public void FadeFromWhiteToClear (float duration)
  {
    renderer.material = WhiteMaterial;
    BecomeInvisible(duration);
  }

  public void FadeFromBlackToClear (float duration)
  {
    renderer.material = BlackMaterial;
    BecomeInvisible(duration);
  }

  void BecomeVisible (float duration)
  {
    isBecomingVisible = true;
    timer = 0;
    this.duration = duration;
    // Starts clear; a zero duration is opaque at once.
    SetFade(duration > 0 ? 0 : 1);
  }

  void BecomeInvisible (float duration)
  {
    isBecomingVisible = false;
    // Starts at the full duration, so the first Update reads alpha 1 and counts down from there.
    timer = duration;
    this.duration = duration;
    SetFade(1);
  }

  void Update ()
  {
    if(isBecomingVisible)
    {
      timer += deltaTime;
      if(timer > duration)
      {
        timer = duration;
      }
    }
    else
    {
      timer -= deltaTime;
      if(timer < 0)
      {
        timer = 0;
      }
    }

    // With a duration of 2, half a second into fading in gives alpha 0.25.
    float pct = timer / duration;
    SetFade(pct);

    // When fully opaque, updates stop and the overlay stays; when fully clear, the overlay object
    // is destroyed, so a fade to clear ends its life.
    if(pct >= 1)
    {
      enabled = false;
    }
    else if(pct <= 0)
    {
      Destroy(gameObject);
    }
  }

  void SetFade (float pct)
  {
    Color color = renderer.material.color;
    color.a = pct;
    renderer.material.color = color;
  }
}
