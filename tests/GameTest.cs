using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts the game as the start does: empty PlayerPrefs, the game's statics back to their first values, the scene built.
public abstract class GameTest
{
	/// <summary>
	/// A copy of every writable static as it stood before the first test, restored before each
	/// test.
	/// </summary>
	static Dictionary<FieldInfo, object> first;

	protected GameTest()
	{
		PlayerLoop.Reset();
		if (first == null)
		{
			// One folder per test process, so separate runs don't share save files.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
			Directory.CreateDirectory(Application.persistentDataPath);
			first = Statics().ToDictionary(f => f, f => Copy(f.GetValue(null)));
		}
		// Arrays and generic lists are copied on save and on restore, so a test that changes them
		// leaves the saved value intact. Other objects come back by reference, with whatever inner
		// state earlier tests left.
		foreach (var f in first) f.Key.SetValue(null, Copy(f.Value));
		PlayerPrefs.DeleteAll();
		PlayerLoop.exceptions = 0;
		Scene.Load();
	}

	static IEnumerable<FieldInfo> Statics()
	{
		// readonly and const fields are left out because SetValue cannot reset them.
		foreach (Type a in new[] { typeof(StoreGeneral), typeof(Billing), typeof(Program) })
			foreach (Type t in a.Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) yield return f;
	}

	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (v is IList l && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), l);
		return v;
	}

	// Runs the start's commands (press, touch, wait, ...) one line each.
	protected static void Do(params string[] lines)
	{
		foreach (string l in lines) Program.Do(l);
	}

	// Leaves the language popup and the start popups the way a first start does.
	protected static void Begin()
	{
		Do("wait 5", "press UI/languagepopup SetLanguage 0", "press UI/languagepopup Continue", "wait 5");
	}

	// Runs the lines and returns what the start printed.
	protected static string Out(params string[] lines)
	{
		var w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		// finally puts Console.Out back even when a command throws, so later output isn't
		// captured.
		try { Do(lines); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	protected static void NoErrors()
	{
		Assert.Equal(0, PlayerLoop.exceptions);
		Assert.Equal(0, Program.errors);
	}
}
