// Stand-in for the Unity engine: only what the game's scripts and the host program use, behaving as
// Unity does where the scripts rely on it. No renderer, no input system, no physics beyond a ray test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// True for any reference that is not null; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls the named method, of any access, on each script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                var method = script.GetType().GetMethods(Engine.Flags).FirstOrDefault(m => m.Name == methodName &&
                    (m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (method == null) continue;
                received = true;
                Engine.Invoke(method, script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        /// <summary>
        /// A plain field: moving a parent does not move its children, unlike Unity's world
        /// position.
        /// </summary>
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 forward => rotation * Vector3.forward;
        Quaternion rotation => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            // Nothing is adjusted on reparenting, whereas Unity's SetParent keeps the world
            // position by default.
            newParent?.children.Add(this);
        }

        /// <summary>The local rotation as Quaternion.Euler's angles, in degrees from 0 to 360.</summary>
        public Vector3 localEulerAngles
        {
            get
            {
                var q = localRotation;
                double x = Math.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1));
                double y = Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                double z = Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
                float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        /// <summary>Turns by Euler angles in degrees about this transform's own axes.</summary>
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            Engine.pending.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.time + time });

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Pending { owner = this, routine = routine });

        public void StopAllCoroutines() => Engine.pending.RemoveAll(p => p.owner == this && p.routine != null);
    }

    /// <summary>
    /// The host's part that Unity keeps inside itself: the build list of scenes, the current scene's
    /// objects and the frame loop, with time scaled by Time.timeScale.
    /// </summary>
    public static class Engine
    {
        public static readonly List<Action> scenes = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static double time;
        internal static int nextLevel = -1;
        internal static AsyncOperation nextLoad;
        static bool loading;
        internal static readonly List<Pending> pending = new List<Pending>();

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public object wait;
            public double due;
        }

        /// <summary>Runs one frame: Start where due, Update, then the Invokes and coroutines whose wait is over.</summary>
        public static void Frame(float seconds)
        {
            time += seconds * Time.timeScale;
            RunStarts();
            foreach (var script in Scripts())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) Call(script, "Update");
            foreach (var p in pending.ToArray())
            {
                if (!pending.Contains(p) || time < p.due || p.wait is AsyncOperation op && !op.isDone) continue;
                if (p.routine != null) Step(p);
                else
                {
                    pending.Remove(p);
                    Call(p.owner, p.method);
                }
            }
            EndFrame();
        }

        /// <summary>
        /// Ends the frame: new scripts get their Start and a pending scene load happens; a load that the
        /// new scene asks for at once waits for the next frame's end.
        /// </summary>
        public static void EndFrame()
        {
            RunStarts();
            if (nextLevel >= 0)
            {
                Application.loadedLevel = nextLevel;
                nextLevel = -1;
                objects.Clear();
                pending.Clear();
                loading = true;
                scenes[Application.loadedLevel]();
                loading = false;
                foreach (var o in objects.ToArray())
                    if (o.transform.parent == null) Awaken(o);
                if (nextLoad != null) nextLoad.isDone = true;
                nextLoad = null;
                RunStarts();
            }
        }

        internal static void Awaken(GameObject o)
        {
            if (loading || !o.activeInHierarchy) return;
            foreach (var script in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (script.awoken) continue;
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (var child in o.transform.children.ToList()) Awaken(child.gameObject);
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var script in Scripts())
                {
                    if (!script.awoken || script.started || !script.enabled || !script.gameObject.activeInHierarchy) continue;
                    script.started = again = true;
                    if (Call(script, "Start") is IEnumerator routine) script.StartCoroutine(routine);
                }
            }
        }

        internal static void Step(Pending p)
        {
            pending.Remove(p);
            bool more;
            try { more = p.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(p.owner.GetType().Name + ": " + e); more = false; }
            if (!more) return;
            p.wait = p.routine.Current;
            p.due = time + (p.wait is WaitForSeconds w ? w.seconds : 0);
            pending.Add(p);
        }

        static object Call(MonoBehaviour script, string method)
        {
            var m = script.GetType().GetMethod(method, Flags, Type.EmptyTypes);
            return m == null ? null : Invoke(m, script, null);
        }

        /// <summary>Calls a script's method; as in Unity, an exception is logged and the game goes on.</summary>
        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.Log(method.DeclaringType.Name + "." + method.Name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return null;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => Engine.nextLevel = index;

        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return Engine.nextLoad = new AsyncOperation();
        }

        /// <summary>The phone's browser is the host: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;
        /// <summary>
        /// Values live in memory only and are lost when the program exits, whereas Unity saves them
        /// between runs.
        /// </summary>
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the editor.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers that code may overwrite; Unity's values are read-only and give the real
        /// screen size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Ignores the viewport point: the ray always leaves the camera's position along its
        /// forward, while Unity's passes through the given point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>
        /// Plays nothing; the clip is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Animator : Behaviour { }
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider that the ray meets within maxDistance, from outside it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var o in Engine.objects)
            {
                var sphere = o.GetComponent<SphereCollider>();
                if (sphere == null || !o.activeInHierarchy) continue;
                var toCentre = o.transform.position - origin;
                float along = Vector3.Dot(toCentre, dir);
                float offSquared = Vector3.Dot(toCentre, toCentre) - along * along;
                if (offSquared > sphere.radius * sphere.radius) continue;
                float distance = along - (float)Math.Sqrt(sphere.radius * sphere.radius - offSquared);
                if (distance < 0 || distance > maxDistance) continue;
                maxDistance = distance;
                hitInfo.collider = sphere;
            }
            return hitInfo.collider != null;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color cyan => new Color(0, 1, 1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        /// <summary>
        /// A zero vector gives NaN components here; Unity returns a zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / (float)Math.Sqrt(Dot(this, this)));
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees: z about the z axis, then x about the x axis, then y about the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}
