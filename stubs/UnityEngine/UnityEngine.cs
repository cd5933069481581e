// A plain stand-in for the Unity engine, which cannot run here: only the members the game calls, and
// Engine, which does the engine's own part (scene loading and the frame loop). It draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        /// <summary>A critically damped spring that settles on target in about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            float w = 2f / smoothTime, dt = Time.deltaTime, e = MathF.Exp(-w * dt);
            Vector3 offset = current - target, k = velocity + offset * w;
            velocity = (velocity - k * (w * dt)) * e;
            return target + (offset + k * dt) * e;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float distance = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion;

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new(1f, 1f, 1f);
        public override string ToString() => $"({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// For negative t the remainder is negative and the result falls to zero or below, while
        /// Unity's PingPong keeps it between 0 and length.
        /// </summary>
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2f * length) - length);
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, timeSinceLevelLoad;
    }

    /// <summary>Kept in a key=value file beside the program, so it outlasts a launch.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;

        internal static void Load() => prefs = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.GetValueOrDefault(key);
        /// <summary>
        /// Each SetInt and DeleteKey rewrites the file at once, while Unity writes its preferences
        /// only on PlayerPrefs.Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
        public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
    }

    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) : Attribute
    {
        public RuntimeInitializeLoadType loadType = loadType;
    }

    public class HideInInspectorAttribute : Attribute;

    public class GameObject
    {
        internal static List<GameObject> scene = new();
        internal readonly List<Component> components = new();
        public string tag;
        public Transform transform;

        /// <summary>
        /// Unity treats this argument as the object's name and sets tag to Untagged; this stub
        /// stores it as the tag, which is what FindGameObjectWithTag matches.
        /// </summary>
        public GameObject(string tag)
        {
            this.tag = tag;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        /// <summary>
        /// Unity calls Awake on the new component at once when its object is active; this stub does
        /// not, and Awake runs only when Engine loads a scene.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new() { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are ignored, so a routine yielding WaitForSeconds resumes on the next
            // frame here, unlike Unity, which waits out the time.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add(routine);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// The engine's own part: runs the start-up methods, loads scenes and runs the frames. Each scene builder
    /// creates its objects and sets their fields, as Unity's scene data would.
    /// </summary>
    public static class Engine
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<IEnumerator> coroutines = new();
        internal static int activeScene, sceneToLoad = -1;
        static Action[] builders;

        public static void Launch(Assembly game, params Action[] sceneBuilders)
        {
            builders = sceneBuilders;
            Time.time = 0f;
            PlayerPrefs.Load();
            foreach (MethodInfo method in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | Any)))
            {
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                {
                    method.Invoke(null, null);
                }
            }
            LoadScene(0);
        }

        static void LoadScene(int index)
        {
            GameObject.scene.Clear();
            coroutines.Clear();
            activeScene = index;
            sceneToLoad = -1;
            Time.timeSinceLevelLoad = 0f;
            builders[index]();
            Call("Awake", b => true);
        }

        /// <summary>Calls the private method of that name, as Unity does, on each behaviour that passes.</summary>
        static void Call(string name, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour b in GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (filter(b))
                {
                    b.GetType().GetMethod(name, BindingFlags.Instance | Any)?.Invoke(b, null);
                }
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            // A routine started during this frame has run to its first yield already and resumes next frame.
            List<IEnumerator> waiting = coroutines.ToList();
            Call("Start", b => b.enabled && !b.started && (b.started = true));
            Call("Update", b => b.enabled);
            coroutines.RemoveAll(r => waiting.Contains(r) && !r.MoveNext());
            if (sceneToLoad >= 0)
            {
                LoadScene(sceneToLoad);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new(Engine.activeScene);
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
