// A stand-in for the Unity engine: cameras, sprites, renderers, 2D physics components, audio and particles.
// Nothing is drawn or heard and no collision is detected: these components hold their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 1f;

        public static Camera main => FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Sprite : Object
    {
        /// <summary>A placeholder sprite: a name and a size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height));
        }

        public Bounds bounds { get; }
    }

    public class Material
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Vector2 GetTextureOffset(string name)
        {
            return _offsets.GetValueOrDefault(name);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get
            {
                // Only scale is applied and the box is centred on the position, unlike Unity,
                // whose renderer bounds also take in rotation.
                var size = sprite == null ? Vector3.zero : sprite.bounds.size;
                var scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds => new Bounds(transform.position, new Vector3(radius * 2, radius * 2));
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public class AudioClip : Object
    {
        /// <summary>A placeholder clip: a name only.</summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying;

        /// <summary>What was played, in order (the stand-in's record in place of sound).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            // Nothing here clears isPlaying, unlike Unity, where it turns false once a non-looping
            // clip ends.
            isPlaying = true;
            played.Add(clip);
        }

        public void PlayDelayed(float delay)
        {
            // The delay is ignored and the clip is recorded at once, unlike Unity, which starts it
            // after delay seconds.
            Play();
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public MinMaxGradient startColor;
        public MinMaxCurve startSize;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxGradient startColor
            {
                get => _system.startColor;
                set => _system.startColor = value;
            }

            public MinMaxCurve startSize
            {
                get => _system.startSize;
                set => _system.startSize = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }
    }
}
