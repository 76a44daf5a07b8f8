// Stand-in for the Unity engine, no part of the game: only the members that the scripts in src/ call,
// plus what the host (ejemplo/) needs to drive and read them. No rendering, audio, physics or scenes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        readonly List<Component> components = new List<Component>();
        public string name;
        public string tag;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        // Calls the method, private ones too, on every script of the object, with the value if it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A method that no component has is silently skipped here, unlike Unity, whose
                // default SendMessage logs an error when nothing receives it.
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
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

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Time
    {
        /// <summary>
        /// A writable field that the host sets; in Unity, Time.deltaTime is read-only and set by
        /// the engine each frame.
        /// </summary>
        public static float deltaTime;
    }

    public enum KeyCode { Space, LeftShift, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        // Set by the host each frame: the keys held, and those pressed in that frame.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>
        /// This returns -1, 0 or 1 at once, with no smoothing, unlike Unity's keyboard GetAxis,
        /// which ramps. Any name other than "Horizontal" reads the vertical keys, where Unity
        /// throws for an undefined axis.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow) : Axis(KeyCode.DownArrow, KeyCode.UpArrow);

        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Camera : Component
    {
        public static Camera main;
        public float orthographicSize = 5;
    }

    public class Collider2D : Component { }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Gizmos
    {
        public static Color color;
        // The lines drawn, for the host to show.
        public static List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host replaces the scene at the end of the frame.
        public static event Action<string> loading;
        public static void LoadScene(string sceneName) => loading?.Invoke(sceneName);
    }
}
