using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene of the host's from a clean engine and drives it with the host's own commands.
/// </summary>
public abstract class HostTest
{
	protected readonly List<string> lines = new List<string>();

	protected void Start(string scene, bool debug = false)
	{
		Engine.Reset();
		Engine.Output = lines.Add;
		Random.seed = 1;
		Engine.SetScreen(1280, 720);
		Scenes.Register(debug);
		Engine.Start(scene);
	}

	/// <summary>
	/// A level reached from the title, with training mode set first; none of its frames has run.
	/// </summary>
	protected void StartWith(string level, bool training)
	{
		Start("Title");
		AppManager.Instance.isTrainingMode = training;
		Application.LoadLevel(level);
		Engine.Step();
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, at most the given seconds; true if it held.
	/// </summary>
	protected static bool Until(System.Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
		{
			Engine.Step();
		}
		return condition();
	}

	/// <summary>
	/// One enemy placed by the spawner's own event, as the timeline would.
	/// </summary>
	protected static GameObject Spawn(GameObject prefab, float pctX, float pctY)
	{
		new EnemySpawner.EnemySpawnEvent(prefab, 0, pctX, pctY).Activate();
		GameObject[] all = GameObject.FindGameObjectsWithTag(prefab.tag);
		return all[all.Length - 1];
	}

	/// <summary>
	/// Puts the hero where its bullet's own aim (MathHelper's target point) meets the still target,
	/// then fires.
	/// </summary>
	protected static void ShootAt(GameObject target)
	{
		Vector3 t = target.transform.position;
		float k = (t.z + 8.7f) / 23.7f;
		System.Func<float, float> missBy = y => System.Math.Abs(y + (MathHelper.Instance.GetTargetPosition(0, (y - 0.5f) / 1.05f).y - y) * k - t.y);
		float best = 0.5f;
		for (float y = 0.5f; y <= 1.55f; y += 0.01f)
		{
			best = missBy(y) < missBy(best) ? y : best;
		}
		HeroController.Instance.transform.position = new Vector3(t.x, best, -8.7f);
		Engine.KeyDown(KeyCode.Space);
		Engine.Step();
		Engine.KeyUp(KeyCode.Space);
	}

	/// <summary>
	/// A planet level with the camera's drop-in skipped, the timeline stopped and the hero at x 0
	/// and the given height.
	/// </summary>
	protected void Fly(string level, float heroY)
	{
		Start(level);
		Do("press Return");
		EnemySpawner.Instance.allowEnemiesToSpawn = false;
		HeroController.Instance.transform.position = new Vector3(0, heroY, -8.7f);
	}
}
