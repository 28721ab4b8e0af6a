// Stand-in for Unity's UnityEngine value types, attributes, time, cameras, textures and audio, and for
// UnityEngine.Audio, UnityEngine.Events and UnityEngine.Pool: not Unity, only what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type m_type;
        public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>
    /// Unlike Unity, where main is the first enabled camera tagged MainCamera, main here takes the
    /// first enabled camera found and ignores tags.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Unlike Unity's, this clip holds no sample data, and channels and stream are ignored.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The host's ear: raised for every sound that starts.</summary>
        public static event Action<AudioSource> played;

        private bool m_playing;
        private float m_startTime;

        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        /// <summary>
        /// Unity reads isPlaying from its audio engine; here it is worked out from Time.time, so a
        /// 0.1 s clip started at 2 with loop off reads false from 2.1 on.
        /// </summary>
        public bool isPlaying => m_playing && clip != null && (loop || Time.time - m_startTime < clip.length);

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
            played?.Invoke(this);
        }

        public void Stop() => m_playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> m_calls = new();
        public void AddListener(TAction call) => m_calls.Add(call);
        public void RemoveListener(TAction call) => m_calls.Remove(call);
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => m_calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => m_calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        T Get();
        void Release(T element);
    }

    public class ObjectPool<T> : IObjectPool<T> where T : class
    {
        private readonly Stack<T> m_pool;
        private readonly Func<T> m_create;
        private readonly Action<T> m_onGet, m_onRelease, m_onDestroy;
        private readonly bool m_collectionCheck;
        private readonly int m_maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet, Action<T> actionOnRelease, Action<T> actionOnDestroy,
            bool collectionCheck, int defaultCapacity, int maxSize)
        {
            // Unlike Unity's ObjectPool, whose constructor throws on a null createFunc or a
            // maxSize of zero or less, this stub checks neither argument.
            m_pool = new Stack<T>(defaultCapacity);
            m_create = createFunc;
            m_onGet = actionOnGet;
            m_onRelease = actionOnRelease;
            m_onDestroy = actionOnDestroy;
            m_collectionCheck = collectionCheck;
            m_maxSize = maxSize;
        }

        /// <summary>Reuses a released element, or creates one.</summary>
        public T Get()
        {
            T element = m_pool.Count > 0 ? m_pool.Pop() : m_create();
            m_onGet?.Invoke(element);
            return element;
        }

        /// <summary>Keeps the element for reuse, or destroys it once the pool holds its maximum.</summary>
        public void Release(T element)
        {
            if (m_collectionCheck && m_pool.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            m_onRelease?.Invoke(element);
            if (m_pool.Count < m_maxSize)
                m_pool.Push(element);
            else
                m_onDestroy?.Invoke(element);
        }
    }
}
