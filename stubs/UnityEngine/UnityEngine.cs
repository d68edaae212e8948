// Plain stand-in for the Unity engine: the objects, components, textures, sounds and coroutines that the mod and the game stand-in use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// The copy is shallow here, so a cloned GameObject shares its component list and transform
        /// with the original; Unity copies the whole object with its components.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// This takes effect at once and removes the component from its object right away, whereas
        /// Unity defers destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Unity calls the new component's Awake at once
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public List<T> GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public List<T> GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        // runs the routine to its end at once, stepping into every IEnumerator it yields
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested) StartCoroutine(nested);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class AnimationCurve { }

    public class WaitForSeconds
    {
        /// <summary>
        /// The delay is ignored, so yielding this in a coroutine does not pause it here, unlike
        /// Unity.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // reads the size from the PNG header
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG") return false;
            width = ReadBigEndian(data, 16);
            height = ReadBigEndian(data, 20);
            return true;
        }

        private static int ReadBigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public float time;
        public float volume = 1f;

        /// <summary>
        /// Playback never ends here: isPlaying stays true and time never advances until Stop,
        /// unlike Unity.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() { isPlaying = false; time = 0f; }
    }
}
