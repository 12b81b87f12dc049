// A plain stand-in for Unity's value types and static helpers, written for this project: it is not Unity.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public enum KeyCode
    {
        C,
        I,
        K,
        Space,
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is left out, as Unity's Range(int, int).
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds a frame, where Unity measures each frame's real time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        // No keyboard here.
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace Unity.Mathematics
{
    public struct quaternion
    {
        public static quaternion identity => new quaternion();

        /// <summary>
        /// Every value converts to the identity, unlike Unity.Mathematics, which keeps the
        /// rotation.
        /// </summary>
        public static implicit operator UnityEngine.Quaternion(quaternion value) => UnityEngine.Quaternion.identity;
    }
}
