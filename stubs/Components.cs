/*
 * Stand-in of Unity's camera, 2D physics, sprites, animator, audio and Resources, with the
 * behaviour the game relies on: circle colliders that send trigger and collision messages after
 * each fixed step and keep solid ones apart, a raycast under a point, an animator that plays a clip
 * of timed events, audio that plays for its clip's length, and blank placeholder sprites.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Array.Find(FindObjectsOfType<Camera>(), c => c.tag == "MainCamera"); }
        }

        // One screen unit is one world unit.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        /// <summary>
        /// The ray starts at the screen point itself and points along +z, where Unity's ray starts
        /// from the camera and passes through the point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position, new Vector3(0f, 0f, 1f));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float Reach
        {
            get { return 0f; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Reach
        {
            get { return radius; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
        // Where each solid collider stood after the last step.
        static Dictionary<Collider2D, Vector3> solids = new Dictionary<Collider2D, Vector3>();

        /// <summary>
        /// Unlike Unity, direction and distance are ignored: the hit is the nearest collider on a
        /// masked layer whose centre lies within its own reach of the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D c in UnityPlayer.Running<Collider2D>())
            {
                float d = Vector2.Distance(origin, c.transform.position);
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && d <= c.Reach
                    && (hit.collider == null || d < Vector2.Distance(origin, hit.collider.transform.position)))
                {
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Pairs that start to overlap get OnTriggerEnter2D (either a trigger) or OnCollisionEnter2D;
        // trigger pairs that stop get OnTriggerExit2D. A collider never touches its own object tree.
        // A solid collider that moved into another solid one then goes back to touching distance along
        // the line between their centres (the other stays), and the two are no longer in contact.
        internal static void Step()
        {
            // Contacts here need no Rigidbody2D, whereas Unity sends none of these messages
            // between two colliders when neither object has a Rigidbody2D.
            List<Collider2D> all = UnityPlayer.Running<Collider2D>();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i].id < all[j].id ? all[i] : all[j];
                    Collider2D b = a == all[i] ? all[j] : all[i];
                    if (UnityPlayer.Root(a.gameObject) != UnityPlayer.Root(b.gameObject)
                        && Vector2.Distance(a.transform.position, b.transform.position) < a.Reach + b.Reach)
                    {
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                    }
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> p in now)
            {
                if (contacts.Contains(p))
                {
                    continue;
                }
                if (p.Key.isTrigger || p.Value.isTrigger)
                {
                    UnityPlayer.SendToObject(p.Key.gameObject, "OnTriggerEnter2D", p.Value);
                    UnityPlayer.SendToObject(p.Value.gameObject, "OnTriggerEnter2D", p.Key);
                }
                else
                {
                    UnityPlayer.SendToObject(p.Key.gameObject, "OnCollisionEnter2D", new Collision2D { collider = p.Value });
                    UnityPlayer.SendToObject(p.Value.gameObject, "OnCollisionEnter2D", new Collision2D { collider = p.Key });
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> p in contacts)
            {
                if (!now.Contains(p) && (p.Key.isTrigger || p.Value.isTrigger) && p.Key && p.Value)
                {
                    UnityPlayer.SendToObject(p.Key.gameObject, "OnTriggerExit2D", p.Value);
                    UnityPlayer.SendToObject(p.Value.gameObject, "OnTriggerExit2D", p.Key);
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> p in new List<KeyValuePair<Collider2D, Collider2D>>(now))
            {
                if (!p.Key.isTrigger && !p.Value.isTrigger && (Separate(p.Key, p.Value) || Separate(p.Value, p.Key)))
                {
                    now.Remove(p);
                }
            }
            solids.Clear();
            foreach (Collider2D c in all)
            {
                if (!c.isTrigger)
                {
                    solids[c] = c.transform.position;
                }
            }
            contacts = now;
        }

        static bool Separate(Collider2D mover, Collider2D other)
        {
            Vector3 before;
            if (!solids.TryGetValue(mover, out before) || before == mover.transform.position)
            {
                return false;
            }
            Vector2 away = (Vector2)mover.transform.position - (Vector2)other.transform.position;
            if (away.magnitude == 0f)
            {
                away = (Vector2)before - (Vector2)other.transform.position;
            }
            // A hair beyond touching, so that rounding does not count the two as touching still.
            Vector2 to = (Vector2)other.transform.position + away / away.magnitude * (mover.Reach + other.Reach + 0.0001f);
            mover.transform.position = new Vector3(to.x, to.y, mover.transform.position.z);
            return true;
        }

        internal static void Clear()
        {
            contacts.Clear();
            solids.Clear();
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop = true;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // The clip plays while the animator is enabled and its object active; re-activation restarts it.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimationClip clip;
        [NonSerialized] internal float playTime;

        public void SetTrigger(string name)
        {
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Animator a in UnityPlayer.Running<Animator>())
            {
                if (a.clip != null && a.clip.length > 0f)
                {
                    a.Play(deltaTime);
                }
            }
        }

        void Play(float deltaTime)
        {
            float from = playTime;
            playTime += deltaTime * speed;
            while (true)
            {
                foreach (AnimationEvent e in clip.events)
                {
                    if (e.time > from && e.time <= playTime && enabled && gameObject.activeInHierarchy)
                    {
                        UnityPlayer.SendToObject(gameObject, e.functionName);
                    }
                }
                if (playTime < clip.length)
                {
                    return;
                }
                if (!clip.loop)
                {
                    playTime = clip.length;
                    return;
                }
                playTime -= clip.length;
                from = 0f;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Any path gives a new blank Sprite and any other type gives null; Unity returns null only
        /// when nothing is stored at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
        }

        /// <summary>
        /// This always returns twelve entries named path_0 to path_11, where Unity returns what is
        /// actually stored at the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T[] all = new T[12];
            for (int i = 0; i < all.Length; i++)
            {
                all[i] = Load<T>(path + "_" + i);
            }
            return all;
        }
    }
}
