// The host's part: loads a scene, runs a frame after each command read from stdin, hands the
// input to the objects and prints what the screen and the speakers would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// The length of every frame the player runs, in seconds; wait divides by it, so one second is
	/// 60 frames.
	/// </summary>
	public const float frame = 1 / 60f;

	/// <summary>
	/// Exits with 1 and a usage line unless the one argument names a scene in Scenes.all; otherwise
	/// each stdin line up to end of input is one command.
	/// </summary>
	public static int Main(string[] args)
	{
		if(args.Length != 1 || !Scenes.all.ContainsKey(args[0]))
		{
			Console.WriteLine("usage: Player SCENE, SCENE one of " + string.Join(", ", Scenes.all.Keys));
			return 1;
		}
		Open(args[0]);
		string line;
		while((line = Console.ReadLine()) != null)
			Command(line);
		return 0;
	}

	/// <summary>
	/// Loads the scene and runs its first frame.
	/// </summary>
	public static void Open(string scene)
	{
		SceneManager.scenes = Scenes.all;
		SceneManager.LoadScene(scene);
		// World.Load has already run Awake; this frame runs Start and a first Update before any
		// command arrives.
		World.Frame(frame);
	}

	/// <summary>
	/// Runs one command, then one frame.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return;
		// Bad numbers throw FormatException and unknown touch phases throw ArgumentException from
		// Enum.Parse; either prints unknown command, and no frame runs for that line.
		try
		{
			Run(words);
		}
		catch(Exception e) when (e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("unknown command: " + line);
			return;
		}
		World.Frame(frame);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Run(string[] words)
	{
		int count = words.Length;
		if(words[0] == "look" && count == 1)
		{
			// World.Active already walks into children, so only parentless objects start a walk
			// and Look recurses below them.
			foreach(GameObject root in World.Active().Where(g => g.transform.parent is null))
				Look(root, "");
		}
		else if(words[0] == "wait" && count == 2)
		{
			// The loop runs one frame fewer than the rounded count because Command adds the last
			// one: wait 0.3 rounds to 18, so 17 frames run here and 1 after; wait 0 still gets
			// Command's one frame.
			for(int i = (int)Math.Round(Number(words[1]) / frame); i > 1; i--)
				World.Frame(frame);
		}
		else if(words[0] == "timescale" && count == 2)
			Time.timeScale = Number(words[1]);
		else if(words[0] == "pref" && count == 3)
			PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
		else if(words[0] == "load" && count == 2)
			SceneManager.LoadScene(words[1]);
		else if(words[0] == "touch" && (count == 4 || count == 6))
		{
			Touch touch = new Touch();
			touch.phase = Enum.Parse<TouchPhase>(words[1], true);
			touch.position = new Vector2(Number(words[2]), Number(words[3]));
			if(count == 6)
				touch.deltaPosition = new Vector2(Number(words[4]), Number(words[5]));
			// The single touch lasts for the frame Command runs next, since World.Frame empties
			// Input.touches at its end.
			Input.touches = new[] { touch };
		}
		else if(count == 3 && words[0] == "drag")
		{
			UISlider slider = Find(words[1])?.GetComponent<UISlider>();
			if(slider)
			{
				// The value is set and onDragFinished is called as if a drag had just ended; an
				// object without a UISlider is left unchanged.
				slider.value = Number(words[2]);
				slider.onDragFinished?.Invoke();
			}
		}
		else if(count == 2 || count == 3)
			Find(words[0])?.SendMessage(words[1], count == 3 ? Argument(words[2]) : null);
		else
			throw new FormatException();
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so an inactive one is reported as missing too.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject found = GameObject.Find(name);
		if(!found)
			Console.WriteLine("no object named " + name);
		return found;
	}

	static object Argument(string word)
	{
		// Tried in this order, so true becomes a bool, 2 an int rather than a float, 0.5 a float
		// and anything else stays a string.
		if(bool.TryParse(word, out bool flag))
			return flag;
		if(int.TryParse(word, out int whole))
			return whole;
		if(float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
			return number;
		return word;
	}

	/// <summary>
	/// Prints the object, its components and its active children.
	/// </summary>
	static void Look(GameObject go, string indent)
	{
		Transform t = go.transform;
		// Tag, position and angle are left out at their defaults, so an untagged object at the
		// origin with no turn prints only its name.
		Console.WriteLine(indent + go.name + (go.tag == "Untagged" ? "" : " [" + go.tag + "]")
			+ (t.localPosition.x == 0 && t.localPosition.y == 0 ? "" : " at " + Value(t.localPosition))
			+ (t.angle == 0 ? "" : " angle " + Value(t.angle)));
		foreach(Component c in go.GetComponents<Component>())
		{
			if(c is Transform)
				continue;
			Type type = c.GetType();
			bool engine = type.Assembly == typeof(Component).Assembly;
			var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Where(f => f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(UnityEngine.Object))
				.Where(f => Shown(f.FieldType, engine)).Select(f => f.Name + "=" + Value(f.GetValue(c)))
				.Concat(engine ? type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Select(p => p.Name + "=" + Value(p.GetValue(c))) : Enumerable.Empty<string>());
			Console.WriteLine(indent + "  - " + string.Join(" ", values.Prepend(type.Name)));
		}
		foreach(Transform child in t)
		{
			if(child.gameObject.activeSelf)
				Look(child.gameObject, indent + "  ");
		}
	}

	/// <summary>
	/// The game's own behaviours show their numbers, bools, enums and strings; the engine's parts
	/// their sprites, clips, colours and other values too.
	/// </summary>
	static bool Shown(Type type, bool engine)
	{
		// The engine clause binds tighter than the ors; arrays match no clause, so an array field
		// is never shown.
		return type.IsPrimitive || type.IsEnum || type == typeof(string)
			|| engine && (type.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(type));
	}

	static string Value(object value)
	{
		if(value is UnityEngine.Object obj)
			return obj ? obj.name : "none";
		// Floats print with at most three decimals, 0.7 as 0.7 and 2 as 2; null prints none.
		return value is float number ? number.ToString("0.###", CultureInfo.InvariantCulture) : value?.ToString() ?? "none";
	}
}
