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

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}
}
