// The start's input: plays the player's actions on a loaded scene and prints the status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Player
{
	readonly List<MonoBehaviour> scene;
	readonly GameManager manager;

	public Player(List<MonoBehaviour> scene)
	{
		this.scene = scene;
		// Status reads the manager through this cast, so the first scene part must be a
		// GameManager or construction throws.
		manager = (GameManager)scene[0];
	}

	/// <summary>`wait S`, or `NAME [ARGS]`: a public method of the first scene part that has it.</summary>
	public void Act(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are skipped, and no status line is printed for
		// them.
		if (line.Length == 0 || line.StartsWith("#")) return;
		// The line splits into two pieces at most, so "wait 2" gives ["wait", "2"].
		string[] words = line.Split(' ', 2);
		if (words[0] == "wait")
		{
			World.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		}
		else
		{
			// The first part in scene order that has a public instance method of that name wins;
			// if no part has one, the result is a pair of nulls.
			var (target, method) = scene.Select(part => (part, part.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public))).FirstOrDefault(found => found.Item2 != null);
			if (method == null)
			{
				Console.WriteLine("no such action: " + words[0]);
				return;
			}
			var parameters = method.GetParameters();
			// The argument text splits into one piece per parameter at most, so the last parameter
			// takes the rest of the line, spaces included.
			string[] given = words.Length > 1 ? words[1].Split(' ', Math.Max(parameters.Length, 1)) : new string[0];
			// A parameter with no piece takes its declared default value.
			var args = parameters.Select((p, i) => i < given.Length ? Convert.ChangeType(given[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
			var result = method.Invoke(target, args);
			if (method.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
		}
		Console.WriteLine(Status());
	}

	public string Status()
	{
		// A hidden text box reports empty text, though its label keeps the last line.
		string text = manager.ui.text.obj.activeSelf ? manager.ui.text.label.text : "";
		return $"up={Or(manager.up_screen.now_up)} | text={Or(text)} | items={Or(string.Join(",", manager.item.item_state))}";
	}

	static string Or(string value)
	{
		return string.IsNullOrEmpty(value) ? "-" : value;
	}
}
