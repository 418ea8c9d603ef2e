/*
 * Keeps one score and death tally that survive scene loads and shows the score in a spawned text
 * mesh. Each continue costs more as deaths grow, and the true score is the score minus the current
 * continue cost.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
  const string persistentName = "ScoreManager (PERSISTENT)";

  const int baseScore = 100;

  public static ScoreManager Instance;
  public GameObject scoreTextObject;

  public ObscuredInt score { get; private set; }
  public ObscuredInt deathCount { get; private set; }

  TextMesh scoreText;

  void Awake ()
  {
    // A copy with the persistent name survives from an earlier scene, so this duplicate removes
    // itself.
    if(GameObject.Find(persistentName))
    {
      Destroy(gameObject);
    }
    else
    {
      gameObject.name = persistentName;
      DontDestroyOnLoad(gameObject);

      Instance = this;

      score = 0;
      deathCount = 0;

      GameObject scoreTextInstance = (GameObject)Instantiate(scoreTextObject);
      scoreTextInstance.transform.parent = transform;
      scoreText = scoreTextInstance.GetComponent<TextMesh>();
      scoreText.text = "SCORE: 0";
    }
  }

  public void NewGame ()
  {
    score = 0;
    deathCount = 0;
    scoreText.text = string.Empty;
    AppManager.Instance.ResetDifficulty();
  }

  public void AddScore (float multiplier)
  {
    // The cast truncates: a multiplier of 1.5 adds 150, and 0.999 adds 99.
    score += (int)(baseScore * multiplier);
    SetScoreText();
  }

  public void SubtractContinueCost ()
  {
    score -= GetContinueCost();
    SetScoreText();
  }

  void SetScoreText ()
  {
    scoreText.text = "SCORE: " + score.ToString("#,#");
  }

  public void AddDeath ()
  {
    deathCount++;
  }

  public int GetContinueCost ()
  {
    if(AppManager.Instance.isInfiniteContinueMode)
    {
      return 0;
    }
    else
    {
      // The first death is free: three deaths give two paid continues, costing 2 × 2 × 100 = 400.
      int continueCount = Mathf.Max((int)deathCount - 1, 0);
      return continueCount * continueCount * baseScore;
    }
  }

  public int GetTrueScore ()
  {
    return score - GetContinueCost();
  }

  public void ShowFinalScore ()
  {
    scoreText.text = "FINAL SCORE: " + score.ToString("#,#") + "\nTRUE SCORE: " + GetTrueScore().ToString("#,#");
  }
}
