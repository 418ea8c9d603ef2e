using UnityEngine;

/// <summary>
/// Shown once the hero is dead: tells the continue cost; Return pays it and revives the hero.
/// </summary>
public class ContinueMenu : MonoBehaviour {

	void Start() {
		GetComponent<TextMesh>().text="CONTINUE? COST: "+ScoreManager.Instance.GetContinueCost()+"\nPRESS ENTER";
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Return))
		{
			ScoreManager.Instance.SubtractContinueCost();
			GameManager.Instance.SpawnHero();
			HeroController.Instance.GoToState(HeroState.Reviving);
			Destroy(gameObject);
		}
	}
}
