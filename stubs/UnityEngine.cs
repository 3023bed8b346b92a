// Stand-in for the Unity engine (the host): scene objects, components and the engine messages, kept in memory; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject copy = Copy(original.gameObject);
            return (T)copy.compL[original.gameObject.compL.IndexOf(original)];
        }
        static GameObject Copy(GameObject original)
        {
            // Keeps the original's name and shallow-copies each component, so fields still point
            // at the original's objects; Unity adds "(Clone)" and remaps references inside the
            // copied hierarchy.
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.compL.Skip(1))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is Button b) b.onClick = new UnityEvent();
                copy.compL.Add(k);
            }
            for (int ii = 0; ii < original.transform.childCount; ii++)
                Copy(original.transform.GetChild(ii).gameObject).transform.SetParent(copy.transform);
            return copy;
        }
        /// <summary>
        /// Only deactivates, and only a GameObject can be passed; Unity destroys the object at
        /// frame end and accepts components too.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).SetActive(false);
    }

    public class GameObject : Object
    {
        internal List<Component> compL = new List<Component>();
        public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
        public Transform transform => (Transform)compL[0];
        public bool activeSelf { get; internal set; } = true;
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            // Only this object's MonoBehaviours get OnEnable or OnDisable; in Unity the change
            // reaches every component in the active hierarchy below.
            foreach (MonoBehaviour m in compL.OfType<MonoBehaviour>().ToList())
                if (value) m.Enable(); else m.Send("OnDisable");
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            compL.Add(c);
            if (activeSelf && c is MonoBehaviour m) m.Enable();
            return c;
        }
        public T GetComponent<T>() where T : Component => compL.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component
        {
            T c = GetComponent<T>();
            for (int ii = 0; c == null && ii < transform.childCount; ii++)
                c = transform.GetChild(ii).GetComponentInChildren<T>();
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        bool started;
        // Unity calls its messages by name, private ones too
        internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        internal void Enable()
        {
            Send("OnEnable");
            // Start runs at once on the first enable; Unity defers it until just before the first
            // Update.
            if (!started) { started = true; Send("Start"); }
        }
    }

    public class Transform : Component
    {
        List<Transform> childL = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => childL.Count;
        public Transform GetChild(int index) => childL[index];
        public void SetParent(Transform p)
        {
            parent?.childL.Remove(this);
            parent = p;
            p?.childL.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => prefs.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        internal float[] data;
        public void GetData(float[] d, int offsetSamples)
        {
            for (int ii = 0; ii < d.Length; ii++) d[ii] = data[(offsetSamples + ii) % data.Length];
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f, volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class LineRenderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder, positionCount;
        public void SetPosition(int index, Vector3 position) { }
    }
}
