// A plain stand-in for the part of Unity that the game's scripts and the player call: objects,
// components, the scene's hierarchy and the lifecycle (Awake, Start, Update) that the engine runs.
// It is not Unity; World holds what the engine would, and World.Frame runs one frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// A GameObject leaves the world with its children and their components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if(go)
			{
				Transform parent = go.transform.parent;
				(parent is null ? World.roots : parent.children).Remove(go.transform);
				foreach(GameObject g in World.Tree(go.transform, false))
				{
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				}
			}
		}

		static bool Dead(Object obj)
		{
			return obj is null || obj.destroyed;
		}

		// As in Unity, a destroyed or missing object is false and equals null.
		public static implicit operator bool(Object obj)
		{
			return !Dead(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			return Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute
	{
		public System.Type type;

		public RequireComponent(System.Type type)
		{
			this.type = type;
		}
	}

	public class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject()
		{
			name = "New Game Object";
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			World.roots.Add(transform);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			World.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			foreach(RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
			{
				if(!components.Any(required.type.IsInstanceOfType))
					Add((Component)System.Activator.CreateInstance(required.type));
			}
			return (T)Add(new T());
		}

		Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			World.Wake(this);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		public static GameObject Find(string name)
		{
			return World.Active().FirstOrDefault(g => g.name == name);
		}

		/// <summary>
		/// Calls the method, public or not, on every behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				received |= World.Call(behaviour, methodName, value);
			if(!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		/// <summary>
		/// The angle about the z axis, in degrees.
		/// </summary>
		public float angle;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				(parentTransform is null ? World.roots : parentTransform.children).Remove(this);
				parentTransform = value;
				(value is null ? World.roots : value.children).Add(this);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}

		/// <summary>
		/// Only the z axis turns; the angle is in radians, as in Unity's old call.
		/// </summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			this.angle += axis.z * angle * 180f / (float)System.Math.PI;
		}
	}

	/// <summary>
	/// What the engine holds and does: the scene's root objects, the lifecycle and the frame.
	/// </summary>
	public static class World
	{
		internal static List<Transform> roots = new List<Transform>();
		static bool loading;

		/// <summary>
		/// The objects under these transforms, depth first; with onlyActive, the active ones.
		/// </summary>
		internal static IEnumerable<GameObject> Tree(Transform top, bool onlyActive)
		{
			if(onlyActive && !top.gameObject.activeSelf)
				yield break;
			yield return top.gameObject;
			foreach(Transform child in top.children.ToArray())
				foreach(GameObject g in Tree(child, onlyActive))
					yield return g;
		}

		public static IEnumerable<GameObject> Active()
		{
			return roots.ToArray().SelectMany(root => Tree(root, true));
		}

		static MonoBehaviour[] Behaviours(IEnumerable<GameObject> objects)
		{
			return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		/// <summary>
		/// Runs Awake once on each behaviour under go that is active in the hierarchy; during a
		/// scene load only once the whole scene is built.
		/// </summary>
		internal static void Wake(GameObject go)
		{
			if(loading || !go.activeInHierarchy)
				return;
			foreach(MonoBehaviour behaviour in Behaviours(Tree(go.transform, true)))
			{
				if(!behaviour.awake && !behaviour.destroyed)
				{
					behaviour.awake = true;
					Call(behaviour, "Awake");
				}
			}
		}

		/// <summary>
		/// Destroys the objects of the scene, then builds the next one.
		/// </summary>
		public static void Load(System.Action build)
		{
			foreach(Transform root in roots.ToArray())
				Object.Destroy(root.gameObject);
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach(Transform root in roots.ToArray())
				Wake(root.gameObject);
		}

		/// <summary>
		/// Runs a frame of dt seconds: Start before a behaviour's first Update, then Update on each
		/// behaviour active in the hierarchy. The touches last one frame.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			foreach(MonoBehaviour behaviour in Behaviours(Active()))
			{
				if(!behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach(MonoBehaviour behaviour in Behaviours(Active()))
			{
				if(behaviour.started && behaviour.gameObject.activeInHierarchy)
					Call(behaviour, "Update");
			}
			Input.touches = new Touch[0];
		}

		/// <summary>
		/// As in Unity, an exception in a script is logged and the game goes on.
		/// </summary>
		internal static bool Call(MonoBehaviour behaviour, string methodName, object value = null)
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch(System.Exception e)
			{
				Debug.LogError((e.InnerException ?? e).ToString());
			}
			return method != null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scenes in the build, by name: the player's scene loader fills it.
		/// </summary>
		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();

		public static void LoadScene(string sceneName)
		{
			if(scenes.TryGetValue(sceneName, out System.Action build))
				World.Load(build);
			else
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}
	}
}
