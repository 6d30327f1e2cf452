// A plain stand-in for Unity's values, sound, input, physics and platform calls that the game's
// scripts make. It is not Unity: the speakers are lines on stdout, the screen is 1280x720, and a
// collider is a rectangle on that screen.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Supplies Unity's value types and static calls as plain fields, simple flags and console
	/// output, with nothing running behind them.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt(x * x + y * y); }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1); }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class ParticleSystemRenderer : Renderer
	{
		public int sortingOrder;
	}

	public class ParticleSystem : Component
	{
		public float time;

		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		public bool ignoreListenerPause;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			// Only sets the flag, so nothing is heard; unlike Unity, isPlaying stays true after a
			// non-looping clip would have ended.
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>
		/// The speakers' stand-in: prints the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			if(!mute)
				Debug.Log("sound: " + clip.name + " (one-shot)");
		}
	}

	public static class Resources
	{
		/// <summary>
		/// An AudioClip for each file in Assets/Resources/path of the build output.
		/// </summary>
		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources", path);
			if(!Directory.Exists(folder))
				return new Object[0];
			return Directory.GetFiles(folder).OrderBy(f => f, System.StringComparer.Ordinal)
				.Select(f => (Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
		public const int width = 1280;
		public const int height = 720;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and are lost when the process exits, unlike Unity, which
		/// keeps them between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Application
	{
		/// <summary>
		/// No browser here: prints the address.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("open URL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	/// <summary>
	/// The rectangle of the screen, in pixels, that the collider covers.
	/// </summary>
	public class Collider : Component
	{
		public Vector2 min;
		public Vector2 max;
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				GameObject camera = World.Active().FirstOrDefault(g => g.tag == "MainCamera");
				return camera ? camera.GetComponent<Camera>() : null;
			}
		}

		/// <summary>
		/// A ray straight into the screen at that pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = position };
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Hits the first active collider whose rectangle holds the ray.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// maxDistance is ignored and the first collider in hierarchy order wins, unlike Unity,
			// which limits the ray's length and reports the nearest hit.
			Vector3 p = ray.origin;
			hitInfo = new RaycastHit
			{
				collider = World.Active().Select(g => g.GetComponent<Collider>())
					.FirstOrDefault(c => c && p.x >= c.min.x && p.x <= c.max.x && p.y >= c.min.y && p.y <= c.max.y)
			};
			return hitInfo.collider;
		}
	}
}
