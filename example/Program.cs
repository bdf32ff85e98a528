/*
 * Reads game commands from standard input, one per line, and plays them against a scene that
 * Scene.Load builds in code. Each command either sets input state or calls a method on a scene
 * object, and then advances the game by running PlayerLoop frames. Objects are named by
 * "root/child/..." paths that Scene.Find resolves. A failed command prints an error, adds to
 * errors and runs no frame. The "screen" command prints active texts, looping sounds and sections.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Counts failed commands and exceptions thrown by pressed methods.
	/// </summary>
	public static int errors;

	static void Main()
	{
		// GAME_DATA sets the save folder, with "./data" as the fallback.
		string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? "./data";
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		Scene.Load();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) Do(line);
		// Runs whether the loop ended by a quit request or at end of input.
		PlayerPrefs.Save();
	}

	public static void Do(string line)
	{
		// Repeated spaces yield no empty tokens, so a blank line gives zero tokens and runs no
		// frame.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Unless a command changes it, each command advances one frame.
		int frames = 1;
		try
		{
			switch (a.Length > 0 ? a[0] : "")
			{
				case "": frames = 0; break;
				// "wait 30" runs 30 frames, and a negative count runs none.
				case "wait": frames = int.Parse(a[1]); break;
				case "press": Press(a); break;
				case "touch":
					Input.mousePosition = Camera.main.WorldToScreenPoint(Obj(a[1]).transform.position);
					PlayerLoop.Touch(Obj(a[1]));
					break;
				case "drag": case "mouse": Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0); break;
				case "release": PlayerLoop.Release(); break;
				case "down": case "up": Input.SetMouseButton(0, a[0] == "down"); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
				case "tilt": Input.acceleration = new Vector3(F(a[1]), 0, 0); frames = 0; break;
				case "pause": case "resume": PlayerLoop.ApplicationPause(a[0] == "pause"); break;
				case "screen": Show(); frames = 0; break;
				default: throw new Exception("unknown command");
			}
		}
		catch (Exception e)
		{
			// Missing arguments throw index errors, which are reported here as well.
			Console.WriteLine("error: " + line + ": " + e.Message);
			errors++;
			frames = 0;
		}
		// A quit request stops a long wait early.
		for (int i = 0; i < frames && !Application.quitRequested; i++) PlayerLoop.RunFrame();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Obj(string path)
	{
		GameObject go = Scene.Find(path);
		if (go == null || !go.activeInHierarchy) throw new Exception("no active object there");
		return go;
	}

	static void Press(string[] a)
	{
		GameObject go = Obj(a[1]);
		if (go.GetComponents<Button>().Any(b => !b.interactable)) throw new Exception("the button is not interactable");
		// Searches the object's own components first and then each ancestor's, so the nearest
		// method with a matching name is used.
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
			{
				// Counts the arguments after "press path method": "press UI/home Play 2" gives n =
				// 1.
				int n = a.Length - 3;
				MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == a[2] && x.GetParameters().Length >= n && x.GetParameters().Count(p => !p.IsOptional) <= n);
				if (m == null) continue;
				// Arguments are converted to the parameter types, and any further parameters get
				// their defaults. An exception thrown by the method is counted and printed but
				// does not stop the command's frame. A failed conversion falls through to Do's
				// catch instead.
				try { m.Invoke(c, m.GetParameters().Select((p, i) => i < n ? Convert.ChangeType(a[3 + i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray()); }
				catch (TargetInvocationException e) { errors++; Console.Error.WriteLine("Exception in " + a[2] + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace?.Split('\n')[0]); }
				return;
			}
		throw new Exception("no method " + a[2]);
	}

	static void Show()
	{
		foreach (GameObject r in Scene.roots) Walk(r.transform, r.name);
	}

	static void Walk(Transform t, string path)
	{
		if (!t.gameObject.activeSelf) return;
		foreach (Text x in t.GetComponents<Text>()) if (x.enabled) Console.WriteLine(path + ": " + x.text);
		foreach (AudioSource x in t.GetComponents<AudioSource>()) if (x.loop && x.isPlaying) Console.WriteLine("playing " + x.clip.name);
		foreach (Section s in t.GetComponents<Section>()) Console.WriteLine("section " + path + " (" + s.GetType().Name + ")");
		// Child paths use the same "/" form that Scene.Find accepts.
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + t.GetChild(i).name);
	}
}
