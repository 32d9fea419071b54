// Stand-in for the Unity engine: values, static services, parts and attributes that the scripts use.
using System;

namespace UnityEngine
{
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
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => 0;
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public static class Random
    {
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => Engine.random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// This is always timeScale/60, because Engine steps fixed frames; in Unity the value
        /// varies from frame to frame.
        /// </summary>
        public static float deltaTime => Engine.delta;

        public static float timeScale
        {
            get => Engine.scale;
            set
            {
                if (Engine.scale != value) Engine.Show("timeScale " + value);
                Engine.scale = value;
            }
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.TryGetValue(key, out var down) && down == Engine.frame;
    }

    /// <summary>Kept in memory; a missing key gives 0.</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Engine.prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void SetFloat(string key, float value) => Engine.prefs[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Sprite : Object { }
    public class Collider : Component { }
    public class CapsuleCollider : Collider { }
    public class Rigidbody : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Animation : Behaviour
    {
        string clip;

        public void Play(string animation)
        {
            clip = null;
            CrossFade(animation, 0);
        }

        /// <summary>
        /// fadeLength is ignored and the clip switches at once, whereas Unity blends over that
        /// time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            if (clip != animation) Engine.Show(name + " plays " + animation);
            clip = animation;
        }

        public bool IsPlaying(string animation) => clip == animation;
    }

    public class AudioSource : Behaviour
    {
        bool muted, paused;
        public bool isPlaying { get; private set; }

        public bool mute
        {
            get => muted;
            set
            {
                if (muted != value) Engine.Show(name + (value ? " muted" : " unmuted"));
                muted = value;
            }
        }

        public void Play()
        {
            isPlaying = true;
            paused = false;
            Engine.Show(name + " plays its clip");
        }

        public void Pause()
        {
            if (isPlaying) Engine.Show(name + " paused");
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) Engine.Show(name + " resumed");
            isPlaying |= paused;
            paused = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
