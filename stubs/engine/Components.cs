// Plain stand-in of Unity's 2D physics, camera, particles, sprites, audio, animator, UI and WWW for this game's code;
// not Unity. Nothing is drawn or heard: each keeps the state that the game sets and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    // Moves by its velocity each physics step; no gravity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;

        /// <summary>
        /// In this stub isKinematic has only a setter, which maps to bodyType; Unity's property can
        /// also be read.
        /// </summary>
        public bool isKinematic
        {
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
    }

    // Every collider is an axis-aligned box around its object.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Size is not multiplied by the object's scale in this stub, unlike Unity's colliders.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // The body on this object or the nearest one above it.
        internal Rigidbody2D body
        {
            get
            {
                Rigidbody2D r = null;
                for (Transform t = transform; r == null && t != null; t = t.parent)
                    r = t.GetComponent<Rigidbody2D>();
                return r;
            }
        }

        internal bool Overlaps(Collider2D o)
        {
            Vector2 d = (Vector2)transform.position + offset - ((Vector2)o.transform.position + o.offset);
            return Math.Abs(d.x) * 2 < size.x + o.size.x && Math.Abs(d.y) * 2 < size.y + o.size.y;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool enableEmission = true;
        float distanceRate = 1;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;

            /// <summary>
            /// The rate is only stored in this stub and no particles are emitted; Unity emits by
            /// distance travelled.
            /// </summary>
            public float rateOverDistance
            {
                set { system.distanceRate = value; }
            }
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, (float seconds, string method)> events = new Dictionary<string, (float, string)>();
        string state;
        float played;

        public void Play(string stateName)
        {
            state = stateName;
            played = 0;
        }

        public void StopPlayback() => state = null;

        void Update()
        {
            if (state == null || !events.TryGetValue(state, out var e))
                return;
            played += Time.deltaTime;
            if (played >= e.seconds)
            {
                state = null;
                Host.SendAll(gameObject, e.method);
            }
        }
    }

    // Gizmos draw nothing here.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    // An HTTP GET; the standard http_proxy setting applies.
    public class WWW
    {
        internal static int pending;
        readonly Task task;

        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            Interlocked.Increment(ref pending);
            task = Get(url);
        }

        async Task Get(string url)
        {
            try
            {
                using HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                Interlocked.Decrement(ref pending);
            }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Value is never clamped in this stub; Unity's Slider keeps it between its minValue and
        /// maxValue.
        /// </summary>
        public float value;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void Awake() => current = this;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent { BeforeTransparent, BeforeStack, AfterStack }
}
