using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a stage through play's scene and plays taps on it the way play/ does.</summary>
public sealed class Stage
{
	readonly List<MonoBehaviour> scene;
	readonly Player player;
	readonly StringWriter output = new StringWriter();

	public Stage(int number)
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		scene = Scenes.Load(number);
		player = new Player(scene);
	}

	public GameManager Manager => (GameManager)scene[0];

	public T Part<T>() => scene.OfType<T>().First();

	/// <summary>Plays the taps, one a line, and returns what was printed on the way.</summary>
	public string Play(string taps)
	{
		output.GetStringBuilder().Clear();
		foreach (var line in taps.Split('\n')) player.Act(line);
		return output.ToString();
	}

	public string Status => player.Status();
}
