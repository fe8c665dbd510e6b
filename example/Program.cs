using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays Unity's part for the title scene and reads typed lines (README, "The start"). `net off|on`
/// lines before the first other line set the network of the launch; the title scene starts at that line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		TitleScenes.Register();
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] loaded " + scene.name + " (" + mode + ")");
		bool started = false;
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if (w[0] == "net")
			{
				EngineHost.SetReachability(w.Length > 1 && w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
				continue;
			}
			if (!started) { started = true; EngineHost.Start("Intro"); }
			if (w[0] == "quit") return;
			else if (w[0] == "back") { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }
			else if (w[0] == "wait" && w.Length > 1) EngineHost.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
			else if (w[0] == "tap" && w.Length > 1) { Tap(w[1], w.Length > 2 ? w[2] : null); EngineHost.Frame(); }
			else Console.WriteLine("lines: tap Class.Method [arg] | back | wait SECONDS | net off|on | quit");
		}
		if (!started) EngineHost.Start("Intro");
	}

	// As a UI button: the public method on the live, active component of the class (or on the active object of that name).
	static void Tap(string target, string arg)
	{
		string[] parts = target.Split('.');
		Type type = typeof(Intro).Assembly.GetType(parts[0]);
		Component c = type != null ? (Component)UnityEngine.Object.FindObjectOfType(type)
			: GameObject.Find(parts[0])?.GetComponents<MonoBehaviour>().FirstOrDefault(m => m.GetType().GetMethod(parts[parts.Length - 1]) != null);
		MethodInfo method = c?.GetType().GetMethod(parts[parts.Length - 1]);
		if (method == null) { Console.WriteLine("no live " + target); return; }
		ParameterInfo[] ps = method.GetParameters();
		try { method.Invoke(c, ps.Length == 0 ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) }); }
		catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
	}
}
