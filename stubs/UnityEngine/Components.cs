// Stand-in for the game engine's built-in components and assets (Camera, Collider2D and Physics2D, silent
// AudioSource and AudioClip, Animator, AnimationCurve, Sprite, Texture2D) and JsonUtility over Newtonsoft.Json;
// written from what the scripts in src/ call, it is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera: orthographicSize world units from the screen's middle to its top edge.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                GameObject tagged = Engine.objects.FirstOrDefault(go => go.tag == "MainCamera" && go.activeInHierarchy);
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
            return transform.position + transform.rotation * offset;
        }
    }

    /// <summary>
    /// A circle trigger of the given radius around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c => Distance(c.transform.position, point) <= radius + c.radius).ToArray();
        }

        /// <summary>
        /// Sends OnTriggerEnter2D to both objects of each pair of colliders that began to overlap this frame.
        /// </summary>
        internal static void Step()
        {
            Collider2D[] colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    (Collider2D, Collider2D) pair = (colliders[i], colliders[j]);
                    if (Distance(pair.Item1.transform.position, pair.Item2.transform.position) > pair.Item1.radius + pair.Item2.radius)
                        continue;
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                foreach (Component c in a.gameObject.components.ToArray())
                    Engine.Send(c, "OnTriggerEnter2D", b);
                foreach (Component c in b.gameObject.components.ToArray())
                    Engine.Send(c, "OnTriggerEnter2D", a);
            }
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        static Collider2D[] Colliders()
        {
            return Engine.objects.SelectMany(go => go.components).OfType<Collider2D>().Where(c => c.live).ToArray();
        }

        static float Distance(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, 0).magnitude;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Makes no sound: it is playing from Play until its clip's length has passed in unscaled time, unless stopped
    /// or paused.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float volumeLevel = 1;
        bool playing;
        bool paused;
        float startedAt;
        float pausedAfter;

        public float volume
        {
            get { return volumeLevel; }
            set { volumeLevel = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && Time.unscaledTime - startedAt < clip.length; }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            paused = true;
            pausedAfter = Time.unscaledTime - startedAt;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            startedAt = Time.unscaledTime - pausedAfter;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// A curve through its keys, straight between them and flat beyond the first and the last.
    /// </summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public enum CursorMode
    {
        Auto, ForceSoftware
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Throws ArgumentException for text that is not JSON of T's shape.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
