// Stand-in for the Unity engine: physics, sound, animation, sprites and vectors, kept as plain values.
// Bodies move by their velocity each frame (Engine.Frame); contacts come from the host (Engine.Touch);
// nothing is heard or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only velocity is kept here: no gravity, mass or body type, whereas Unity's default
        /// dynamic body also falls under a gravity scale of 1.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1;
        bool playing;
        float end;

        public void Play()
        {
            playing = clip != null;
            end = Engine.clock + (clip?.length ?? 0);
        }

        public void Stop() => playing = false;

        // From Play until the clip's length has passed, unless it loops.
        public bool isPlaying => playing && (loop || Engine.clock < end);
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) => this.name = name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        /// <summary>
        /// Only records the name in this stub; Unity would switch the animation to that state.
        /// </summary>
        public void Play(string stateName) => state = stateName;

        internal override void Copied() => parameters = new Dictionary<string, object>(parameters);
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public Vector2 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y);
                return length > 1e-5f ? new Vector2(x / length, y / length) : zero;
            }
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }
}
