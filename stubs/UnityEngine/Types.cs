// Stand-in for the Unity engine: values, components and services, done plainly. Not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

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

        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0.0f)
            {
                return target;
            }
            return current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    /// <summary>
    /// Kept as Euler angles in degrees; a point is turned about z, then x, then y, as in Unity.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 e = rotation.eulerAngles;
            return Turn(Turn(Turn(point, e.z, 2), e.x, 0), e.y, 1);
        }

        private static Vector3 Turn(Vector3 v, float degrees, int axis)
        {
            float c = (float)Math.Cos(degrees * Math.PI / 180.0), s = (float)Math.Sin(degrees * Math.PI / 180.0);
            if (axis == 0)
            {
                return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
            }
            if (axis == 1)
            {
                return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
            }
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    /// <summary>
    /// Looks along +z with a 60 degree field of view.
    /// </summary>
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * Mathf.Tan(30.0f * (float)Math.PI / 180.0f);
            return transform.position + new Vector3((position.x / Screen.width * 2.0f - 1.0f) * halfHeight * Screen.width / Screen.height, (position.y / Screen.height * 2.0f - 1.0f) * halfHeight, position.z);
        }
    }

    /// <summary>
    /// A sphere about its object's position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class ConstantForce : Component
    {
        public Vector3 torque;
    }

    /// <summary>
    /// A name and a length in seconds; no sound is shipped.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays for its clip's length, or on while it loops; no sound device is driven.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        private float level = 1.0f, delay, time;
        private bool playing, paused;

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0.0f, 1.0f); }
        }

        public bool isPlaying { get { return playing && delay <= 0.0f; } }

        // On a paused source Play resumes.
        public void Play()
        {
            PlayDelayed(0.0f);
        }

        public void PlayDelayed(float delay)
        {
            if (!paused)
            {
                time = 0.0f;
            }
            this.delay = delay;
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void Stop()
        {
            playing = paused = false;
        }

        internal void Advance(float seconds)
        {
            if (playing && delay > 0.0f)
            {
                delay -= seconds;
            }
            else if (playing)
            {
                time += seconds;
                playing = loop || time < clip.length;
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Every frame is one fixed step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        // The top is excluded.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        // Halves go to the even number, as in Unity.
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Return, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, S, W, Mouse0
    }

    /// <summary>
    /// What the host holds down.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool anyKey { get { return held.Count > 0; } }

        // True in the first frame a key is held.
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && GetKeyDown(KeyCode.Mouse0);
        }

        // Arrow keys and WASD; both directions at once cancel out.
        public static float GetAxisRaw(string axisName)
        {
            bool horizontal = axisName == "Horizontal";
            float plus = held.Contains(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) || held.Contains(horizontal ? KeyCode.D : KeyCode.W) ? 1.0f : 0.0f;
            float minus = held.Contains(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) || held.Contains(horizontal ? KeyCode.A : KeyCode.S) ? 1.0f : 0.0f;
            return plus - minus;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shield-game")).FullName;

        // The scene is loaded at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.level = name;
        }

        // There is no browser here: the address is written out.
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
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
