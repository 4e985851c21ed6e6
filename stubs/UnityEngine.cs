// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts,
// the example and the tests use, and a small player loop in place of Unity's. It renders nothing
// and plays no sound; PlayerLoop, Input.SetAxis and SceneManager.requestedScene face the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>()
        {
            return GameObject.all.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only this object's own components are refreshed; children keep their state, unlike
        /// Unity, where deactivating a parent disables the behaviours of its children too.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // This includes components on inactive children, unlike Unity's default, which skips
            // them.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject Find(string name)
        {
            // Only the object's own active flag is checked, whereas Unity also skips objects under
            // an inactive parent.
            return all.FirstOrDefault(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static List<Scheduled> scheduled = new List<Scheduled>();
        bool awoken;
        internal bool started;

        internal class Scheduled
        {
            public MonoBehaviour owner;
            public float due;
            public float repeatRate;
            public string methodName;
            public IEnumerator routine;
        }

        // Awake once the object is first active; OnEnable and OnDisable as it goes live or not.
        internal void Refresh()
        {
            if (gameObject.activeSelf && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool isLive = gameObject.activeSelf && enabled;
            if (isLive != live.Contains(this))
            {
                if (isLive)
                {
                    live.Add(this);
                }
                else
                {
                    live.Remove(this);
                }
                Send(isLive ? "OnEnable" : "OnDisable");
            }
        }

        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            scheduled.Add(new Scheduled { owner = this, due = Time.time + time, repeatRate = repeatRate, methodName = methodName });
        }

        public void CancelInvoke()
        {
            scheduled.RemoveAll(s => s.owner == this && s.methodName != null);
        }

        public void CancelInvoke(string methodName)
        {
            scheduled.RemoveAll(s => s.owner == this && s.methodName == methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // The routine runs to its first yield at once, as in Unity. But it keeps running after
            // its object is deactivated, unlike Unity, which stops coroutines then.
            Resume(new Scheduled { owner = this, routine = routine });
        }

        internal static void Resume(Scheduled coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.due = Time.time + (wait != null ? wait.seconds : 0);
                scheduled.Add(coroutine);
            }
        }
    }

    // The host's side of the player loop.
    public static class PlayerLoop
    {
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in MonoBehaviour.live.ToList())
            {
                if (!behaviour.started && MonoBehaviour.live.Contains(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in MonoBehaviour.live.ToList())
            {
                if (MonoBehaviour.live.Contains(behaviour))
                {
                    behaviour.Send("Update");
                }
            }
            foreach (MonoBehaviour.Scheduled due in MonoBehaviour.scheduled.Where(s => s.due <= Time.time).ToList())
            {
                if (!MonoBehaviour.scheduled.Remove(due))
                {
                    continue;
                }
                if (due.routine != null)
                {
                    MonoBehaviour.Resume(due);
                    continue;
                }
                if (due.repeatRate > 0)
                {
                    due.due += due.repeatRate;
                    MonoBehaviour.scheduled.Add(due);
                }
                due.owner.Send(due.methodName);
            }
        }

        // As a scene change does: every object disabled and dropped.
        public static void Unload()
        {
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                gameObject.SetActive(false);
            }
            GameObject.all.Clear();
            MonoBehaviour.scheduled.Clear();
            Time.time = 0;
            Input.axes.Clear();
            SceneManager.requestedScene = null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            // This only records the child in the parent's list. The child's position never follows
            // the parent, unlike Unity.
            parent.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        static Quaternion AngleAxis(float angle, float x, float y, float z)
        {
            double half = angle * Math.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
        }

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis never set reads 0 here, while Unity throws for an axis that is not set up.
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The prefs are kept in a text file in the working directory, read on first use and
        /// written only by Save.
        /// </summary>
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, object> saved;

        static Dictionary<string, object> Saved
        {
            get
            {
                if (saved == null)
                {
                    saved = new Dictionary<string, object>();
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        string[] parts = line.Split(' ');
                        saved[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                }
                return saved;
            }
        }

        public static int GetInt(string key)
        {
            object value;
            return Saved.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static float GetFloat(string key)
        {
            object value;
            return Saved.TryGetValue(key, out value) && value is float ? (float)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Saved[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Saved[key] = value;
        }

        public static void DeleteAll()
        {
            Saved.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(path, Saved.Select(p => (p.Value is int ? "int " : "float ") + p.Key + " " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only prints the URL; nothing is opened.
            Console.WriteLine("OpenURL " + url);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, whereas in Unity it turns false when a clip without
            // looping ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string requestedScene;

        public static void LoadScene(string sceneName)
        {
            // Only records the name; no scene is unloaded or loaded.
            requestedScene = sceneName;
            Console.WriteLine("LoadScene " + sceneName);
        }
    }
}
