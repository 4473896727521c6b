// The start's scenes: what Unity's scene files held for each stage, as far as the code needs it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public static class Scenes
{
	/// <summary>
	/// Row N−1 holds stage N's types, each with the manager first, where Player and Keyboard read
	/// it as scene[0].
	/// </summary>
	static readonly Type[][] stages =
	{
		new[] { typeof(Manager01), typeof(OsusumePack) },
		new[] { typeof(Manager02), typeof(OsusumePack), typeof(InputSt02) },
		new[] { typeof(Manager03), typeof(OsusumePack), typeof(InputSt03), typeof(BeastSt03Eye), typeof(Gimmic_Keyboard) },
		new[] { typeof(Manager04), typeof(OsusumePack), typeof(MakeCandyInput) },
		new[] { typeof(Manager05), typeof(OsusumePack), typeof(PokerSt05) },
		new[] { typeof(Manager06), typeof(OsusumePack), typeof(Gimmic_Keyboard) },
		new[] { typeof(Manager07), typeof(OsusumePack), typeof(Gimmic_Keyboard) },
	};

	/// <summary>Loads stage N's scene into a cleared world; the manager comes first.</summary>
	public static List<MonoBehaviour> Load(int stage)
	{
		World.Clear();
		// Stages count from 1; 0 or any number above 7 is out of range for the table.
		return World.Load(Set, stages[stage - 1]);
	}

	/// <summary>
	/// World.Load calls this after filling empty fields and before any Awake, so these values are
	/// in place when the parts start.
	/// </summary>
	static void Set(List<MonoBehaviour> scene)
	{
		foreach (var part in scene)
		{
			switch (part)
			{
				case OsusumePack pack:
					Field(pack, "rate", 10);
					Field(pack, "installed", "com.example.app");
					break;
				case Manager02 manager:
					// Filled lists start empty, so each list gets four new active objects here.
					manager.eggs.AddRange(Objects(4, true));
					manager.up_eggs.AddRange(Objects(4, true));
					break;
				case InputSt02 input:
					input.pushs.AddRange(Objects(9, false));
					break;
				case InputSt03 input:
					// The list holds the TweenColor components of four new active objects, not the
					// objects themselves.
					input.btnmarks.AddRange(Objects(4, true).Select(o => o.AddComponent<TweenColor>()));
					break;
				case BeastSt03Eye eye:
					eye.beasteye.SetActive(false);
					break;
				case Gimmic_Keyboard keyboard:
					Keyboard(keyboard, scene[0]);
					break;
			}
		}
	}

	/// <summary>The keyboards' answers and events: scene data that the source does not hold.</summary>
	static void Keyboard(Gimmic_Keyboard keyboard, MonoBehaviour manager)
	{
		// A manager of any other type leaves the keyboard with no answer and no listeners.
		switch (manager)
		{
			case Manager03 m:
				Answer(keyboard, "order", m.OrderInputOK, m.OrderInputNG);
				break;
			case Manager06 m:
				Answer(keyboard, "table", m.TableInputAfter, null);
				break;
			case Manager07 m:
				Answer(keyboard, "locker", m.LockerInputOk, m.LockerInputNG);
				break;
		}
	}

	static void Answer(Gimmic_Keyboard keyboard, string answer, UnityAction clear, UnityAction faild)
	{
		keyboard.answer_text = new[] { answer };
		Event(keyboard, "clear").AddListener(clear);
		// Stage 6 passes no failure handler, so nothing listens to its faild event.
		if (faild != null) Event(keyboard, "faild").AddListener(faild);
	}

	static UnityEvent Event(Gimmic_Keyboard keyboard, string name)
	{
		// The events are read by name from non-public instance fields.
		return (UnityEvent)typeof(Gimmic_Keyboard).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
	}

	static List<GameObject> Objects(int count, bool active)
	{
		return Enumerable.Range(0, count).Select(i => { var o = new GameObject("obj" + i); o.SetActive(active); return o; }).ToList();
	}

	static void Field(object target, string name, object value)
	{
		// The field is looked up on the runtime type, public or not; a private field declared in a
		// base type is not found.
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
