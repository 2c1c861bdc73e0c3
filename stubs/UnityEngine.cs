// Stand-in for the Unity engine (namespace UnityEngine), which is not here: no rendering, no physics.
// Only the members the game's scripts call, kept in memory, and the host's side (class Host) that
// builds a scene and plays its frames the way the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones a GameObject (or a component's GameObject) with its children and components.
		/// Fields that point into the original hierarchy point into the clone; Awake runs on it.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(null, map);
			clone.name = source.name + "(Clone)";
			foreach (Object copy in map.Values)
			{
				if (copy is Component && !(copy is Transform))
					Remap(copy, map);
			}
			Host.Woken(clone, true);
			return map[original];
		}

		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(copy);
					Object o = v as Object;
					Array a = v as Array;
					if (o != null && map.ContainsKey(o))
						f.SetValue(copy, map[o]);
					else if (a != null)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e))
								a.SetValue(map[e], i);
						}
						f.SetValue(copy, a);
					}
				}
			}
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// Neither this nor the queued Destroy ever calls OnDestroy, which Unity calls on
		/// behaviours as they are destroyed. Only OnDisable runs here, and only for behaviours that
		/// were running.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
					Host.Woken(go, false);
				foreach (GameObject g in go.Tree())
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
					Host.objects.Remove(g);
				}
				go.transform.SetParent(null);
				return;
			}
			Component comp = (Component)obj;
			Behaviour b = comp as Behaviour;
			if (b != null && b.awoken && b.enabled && comp.gameObject.activeInHierarchy)
				Host.Call(b, "OnDisable");
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		internal object CloneObject() { return MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool self = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy)
				Host.Woken(this, value);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(name) { tag = tag, self = self };
			map[this] = go;
			map[transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			t.SetParent(parent);
			foreach (Component c in components.Skip(1))
			{
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// and any List field stays shared with the original. Unity's Instantiate copies
				// only serialized data, and the clone gets its own copies of serialized lists.
				Component copy = (Component)c.CloneObject();
				copy.gameObject = go;
				Behaviour b = copy as Behaviour;
				if (b != null)
				{
					b.awoken = false;
					b.started = false;
				}
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform.children)
				child.gameObject.CloneTree(t, map);
			return go;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.TypeNamed(className)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && activeInHierarchy && !Host.loading && Host.objects.Contains(this))
				Host.Wake(b);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string className) { return GetComponent(Host.TypeNamed(className)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		public Component[] GetComponentsInChildren(Type type)
		{
			return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Host.Deliver(new[] { this }, methodName, new object[0], options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Deliver(new[] { this }, methodName, new[] { value }, options); }

		public void BroadcastMessage(string methodName)
		{
			Host.Deliver(Tree().Where(g => g.activeInHierarchy), methodName, new object[0], SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// Matches exact names only. Unity's GameObject.Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (awoken && gameObject.activeInHierarchy)
					Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		/// <summary>
		/// Only WaitForSeconds sets a delay. Any other yielded value, including a Coroutine
		/// returned by StartCoroutine, resumes on the next frame. Unity, by contrast, waits for a
		/// yielded Coroutine to finish.
		/// </summary>
		internal void Step()
		{
			frame = Host.frame;
			if (!routine.MoveNext())
				Host.coroutines.Remove(this);
			else if (routine.Current is WaitForSeconds)
				resumeAt = Time.time + ((WaitForSeconds)routine.Current).seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it re-parents and keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale, false);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale, true);
				return parent == null ? local : local * parent.worldToLocalMatrix;
			}
		}

		/// <summary>
		/// Looks only at direct children, by exact name. Unity's Transform.Find also follows a path
		/// through several levels.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public void Set(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Matrix4x4
	{
		float[,] m;

		static Matrix4x4 Empty() { return new Matrix4x4 { m = new float[4, 4] }; }

		/// <summary>Translation, rotation and scale, or (inverse) the matrix that undoes them.</summary>
		internal static Matrix4x4 TRS(Vector3 t, Quaternion q, Vector3 s, bool inverse)
		{
			float[,] r = {
				{ 1 - 2 * (q.y * q.y + q.z * q.z), 2 * (q.x * q.y - q.z * q.w), 2 * (q.x * q.z + q.y * q.w) },
				{ 2 * (q.x * q.y + q.z * q.w), 1 - 2 * (q.x * q.x + q.z * q.z), 2 * (q.y * q.z - q.x * q.w) },
				{ 2 * (q.x * q.z - q.y * q.w), 2 * (q.y * q.z + q.x * q.w), 1 - 2 * (q.x * q.x + q.y * q.y) } };
			float[] sv = { s.x, s.y, s.z }, tv = { t.x, t.y, t.z };
			Matrix4x4 res = Empty();
			res.m[3, 3] = 1;
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					res.m[i, j] = inverse ? r[j, i] / sv[i] : r[i, j] * sv[j];
			}
			for (int i = 0; i < 3; i++)
			{
				res.m[i, 3] = tv[i];
				if (inverse)
					res.m[i, 3] = -(res.m[i, 0] * tv[0] + res.m[i, 1] * tv[1] + res.m[i, 2] * tv[2]);
			}
			return res;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 res = Empty();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						res.m[i, j] += a.m[i, k] * b.m[k, j];
			return res;
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float[] v = { p.x, p.y, p.z, 1 }, o = new float[4];
			for (int i = 0; i < 4; i++)
				for (int k = 0; k < 4; k++)
					o[i] += m[i, k] * v[k];
			return new Vector3(o[0] / o[3], o[1] / o[3], o[2] / o[3]);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public class Mesh : Object
	{
		internal List<int[]> submeshes = new List<int[]>();
		public Vector3[] vertices = new Vector3[0];
		public int subMeshCount { get { return submeshes.Count; } }
		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }

		public void SetTriangles(int[] triangles, int submesh)
		{
			while (submeshes.Count <= submesh)
				submeshes.Add(new int[0]);
			submeshes[submesh] = triangles;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives back the shared mesh itself, so a change made through it reaches every filter that
		/// shares the mesh. Unity's mesh getter first gives the filter its own copy of the shared
		/// mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		/// <summary>
		/// Gives back the first shared material itself, so a texture set through it changes every
		/// renderer that shares the material. Unity's material getter gives the renderer its own
		/// copy.
		/// </summary>
		public Material material
		{
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }.Concat(sharedMaterials.Skip(1)).ToArray(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		internal Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class Collider : Component { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class Camera : Behaviour
	{
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class AudioSource : Behaviour
	{
		internal List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// Plays nothing, unlike Unity; it only records the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.ContainsKey(key) ? (string)values[key] : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			// The values live in memory for the whole run: there is no disk behind them to write.
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message + " (" + context.name + ")"); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		/// <summary>TextAssets from the game's Resources folder; other objects the host registered.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// A registered object is returned whatever type is asked for, and an unregistered path
			// gives null for any type but TextAsset. Unity's Resources.Load returns the asset at
			// the path only when it is of the asked type.
			if (Host.prefabs.ContainsKey(path))
				return Host.prefabs[path];
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(dir))
				return null;
			string found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault();
			return found == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(found) };
		}
	}

	public enum KeyCode { Space, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
		internal static float unscaledDeltaTime;
	}

	public enum SystemLanguage { English, Portuguese }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName = "";

		/// <summary>Ends the current scene; the host then builds the level named.</summary>
		public static void LoadLevel(string name)
		{
			// Destroys every root object at once, inside the call, and the next Host.Frame wakes
			// whatever has been built since. Unity loads the level at the end of the current
			// frame, so the old objects stay alive until then.
			foreach (GameObject go in Host.objects.Where(g => g.transform.parent == null).ToList())
				Object.DestroyImmediate(go);
			Host.coroutines.Clear();
			Host.destroyQueue.Clear();
			Host.loading = true;
			loadedLevelName = name;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>The host's side, not Unity's API: what the engine does around the scripts.</summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static bool loading = true;
		internal static int frame;
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/// <summary>Starts over: empty scene, no saved preferences, no prefabs, time at 0.</summary>
		public static void Reset()
		{
			Application.LoadLevel("");
			prefabs.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Time.time = 0;
			Screen.width = 1280;
			Screen.height = 720;
			Application.systemLanguage = SystemLanguage.English;
			AudioListener.pause = false;
		}

		/// <summary>Takes a prefab out of the scene; with a path, Resources.Load finds it there.</summary>
		public static void Prefab(GameObject go, string path = null)
		{
			foreach (GameObject g in go.Tree())
				objects.Remove(g);
			if (path != null)
				prefabs[path] = go;
		}

		/// <summary>The key counts as pressed during the next frame.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }

		/// <summary>Plays one frame: Awake and OnEnable of a new scene, Start, Update, coroutines, timed Destroy.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			frame++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = pressed;
			pressed = new HashSet<KeyCode>();
			if (loading)
			{
				loading = false;
				foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
					Woken(go, true);
			}
			List<Behaviour> waiting;
			// Repeats the Start pass until nothing is left unstarted. A behaviour that wakes
			// during another's Start therefore also gets its Start in this frame.
			while ((waiting = Running().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (Behaviour b in waiting)
				{
					b.started = true;
					if (Runs(b))
						Call(b, "Start");
				}
			}
			// Only Update is called each frame. FixedUpdate, LateUpdate and OnGUI, which Unity's
			// loop also calls, are never called here.
			foreach (Behaviour b in Running().ToList())
			{
				if (Runs(b))
					Call(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < frame && Time.time >= c.resumeAt)
					c.Step();
			}
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToList())
			{
				if (Time.time >= d.Value)
				{
					destroyQueue.Remove(d);
					Object.DestroyImmediate(d.Key);
				}
			}
			Input.down.Clear();
		}

		static IEnumerable<Behaviour> Running() { return objects.ToList().SelectMany(g => g.components.ToList()).OfType<Behaviour>().Where(Runs); }
		static bool Runs(Behaviour b) { return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>A hierarchy became active (Awake on first time, then OnEnable) or inactive (OnDisable).</summary>
		internal static void Woken(GameObject go, bool on)
		{
			if (loading || !objects.Contains(go))
				return;
			foreach (GameObject g in go.Tree().ToList())
			{
				// Going off, a child was running only when every object between it and go was active.
				bool was = true;
				for (GameObject t = g; t != go; t = t.transform.parent.gameObject)
					was &= t.activeSelf;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (on && g.activeInHierarchy)
						Wake(b);
					else if (!on && was && b.awoken && b.enabled)
						Call(b, "OnDisable");
				}
			}
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		internal static bool Call(object target, string methodName, params object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == methodName && x.GetParameters().Length <= args.Length)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				if (m == null)
					continue;
				object result = m.Invoke(target, args.Take(m.GetParameters().Length).ToArray());
				if (result is IEnumerator)
					((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
				return true;
			}
			return false;
		}

		internal static void Deliver(IEnumerable<GameObject> targets, string methodName, object[] args, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					received |= Call(b, methodName, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static Type TypeNamed(string name) { return typeof(Host).Assembly.GetTypes().First(t => t.Name == name); }
	}
}
