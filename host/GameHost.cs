// The host's part of Unity: registers scenes and prefabs, builds the boot scene, runs frames and turns typed
// commands into the calls a touch or a key would make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public static partial class GameHost
{
	public static string ServerUrl;

	public static void Boot(string serverUrl, string dataDir)
	{
		Engine.Reset();
		ServerUrl = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
		Facebook.Unity.FB.StandInPictureUrl = ServerUrl + "images/fb_{0}.png";
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		// Scenes and prefabs are registered before the boot scene loads, so it can ask for them.
		RegisterScenes();
		RegisterPrefabs();
		SceneManager.LoadScene("boot");
		// One frame is run so the boot scene is live before the first command.
		Engine.Frame();
	}

	/// <summary>Runs one command line; false when the host should end.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		// At most four words: command, target, method, and the rest as one argument that may hold
		// spaces. "tap A#1 M x y" gives "x y" as the argument.
		string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		// An empty line or a "#" line is skipped, and the host keeps running.
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "show": output.Write(Show()); break;
				// "key" always presses Escape, whatever words follow.
				case "key": Engine.PressKey(KeyCode.Escape); Engine.Run(0.1f); break;
				// Each touch is followed by 0.1 s of run time, so its effects show before the next
				// command.
				case "tap": Tap(w, false); Engine.Run(0.1f); break;
				case "send": Tap(w, true); Engine.Run(0.1f); break;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			// Invoke wraps a thrown exception, so the inner message is the one reported.
			output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
		}
		// Any command, not only "quit", ends the host once the game has asked to quit.
		return !Engine.QuitRequested;
	}

	static void Tap(string[] w, bool message)
	{
		// A target reads "Type" or "Type#n". "UIButton#2" is the third active UIButton, and a
		// missing "#n" means the first.
		string[] target = w[1].Split('#');
		// The name must be a full type name, and the first assembly that knows it wins.
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(target[0])).FirstOrDefault(t => t != null);
		if (type == null) throw new Exception("no type " + target[0]);
		int n = target.Length > 1 ? int.Parse(target[1]) : 0;
		Object[] found = Object.FindObjectsOfType(type);
		if (n >= found.Length) throw new Exception("no active " + w[1]);
		Component c = (Component)found[n];
		string arg = w.Length > 3 ? w[3] : null;
		if (message)
		{
			c.gameObject.SendMessage(w[2], arg == null ? null : MessageArg(arg), SendMessageOptions.DontRequireReceiver);
			return;
		}
		// Methods whose parameter count fits the argument (one with it, none without) sort first.
		// Among those, GetMethods order decides.
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.Where(x => x.Name == w[2]).OrderByDescending(x => x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
		if (m == null) throw new Exception("no method " + w[2]);
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType, c) };
		// A disabled button takes no touch on a device: neither the tapped object's nor the child named in the argument.
		foreach (GameObject g in new[] { c.gameObject, values == null ? null : values[0] as GameObject })
			if (g != null && g.GetComponents<UIButton>().Any(b => !b.isEnabled)) throw new Exception("tap refused: " + g.name + "'s button is disabled");
		m.Invoke(m.IsStatic ? null : c, values);
	}

	/// <summary>
	/// Tried in order: a bool, then "x,y" as a Vector2, then a float. "1.5,2" gives (1.5, 2) and
	/// "3" gives 3f.
	/// </summary>
	static object MessageArg(string arg)
	{
		bool b;
		if (bool.TryParse(arg, out b)) return b;
		string[] xy = arg.Split(',');
		if (xy.Length == 2) return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		return Convert(arg, typeof(float), null);
	}

	static object Convert(string arg, Type t, Component c)
	{
		// A GameObject argument is first looked up among the object's own descendants, inactive
		// ones included, and only then across the scene.
		if (t == typeof(GameObject))
			return c.GetComponentsInChildren<Transform>(true).Select(x => x.gameObject).FirstOrDefault(g => g.name == arg) ?? GameObject.Find(arg);
		if (t.IsEnum) return Enum.Parse(t, arg);
		return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
	}

	/// <summary>The screen as text: scene, open dialogs, every active label and reel symbol (in brackets while lit) with its object path.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		if (DialogManager.current != null)
		{
			DialogManager.current.ClearNullDialogs();
			sb.AppendLine("dialogs: " + string.Join(", ", DialogManager.current.dialogsList.Select(d => d.GetType().Name)));
		}
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text)) sb.AppendLine("  " + PathOf(label.transform) + ": " + label.text.Replace("\n", " / "));
		foreach (UISymbol s in Object.FindObjectsOfType<UISymbol>())
			if (s.symbol != null) sb.AppendLine("  " + PathOf(s.transform) + ": " + (Lit(s) ? "[" + s.symbol.id + "]" : s.symbol.id.ToString()));
		return sb.ToString();
	}

	// A reel symbol is lit while UISymbol draws its sprite at its active depth.
	static bool Lit(UISymbol s)
	{
		BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
		// Reads UISymbol's private fields by name, so renaming "spriteSymbol" or "activeDepth"
		// breaks this.
		return ((SpriteRenderer)typeof(UISymbol).GetField("spriteSymbol", f).GetValue(s)).sortingOrder == (int)typeof(UISymbol).GetField("activeDepth", f).GetValue(s);
	}

	static string PathOf(Transform t)
	{
		// A path from the root down, such as "Root/window/label".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
