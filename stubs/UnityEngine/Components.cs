// A stand-in for the Unity engine: bodies, colliders, sound, sprites, the animator, the line and the
// UI's Text and Button. They only record what the scripts do; there is no physics and no drawing,
// so the host makes the Collision2D and Collision of each contact.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;

        /// <summary>No physics: the force adds to the recorded velocity at once, in either mode.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>No physics: the force, turned by the body's rotation, adds to the velocity.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            velocity += transform.rotation * force;
        }
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { }
    public class Collider : Component { }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }

        public GameObject gameObject { get; }
        public Collider2D collider { get; }
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
        }

        public GameObject gameObject { get; }
        public Collider collider { get; }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order, for the host to read.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class LineRenderer : Behaviour
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
