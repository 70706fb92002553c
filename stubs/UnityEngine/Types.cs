// Stand-in for the Unity engine (UnityEngine): math types, attributes and the plain components the
// game's scripts read and write. No rendering, physics or sound: they only hold their values.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion q;

        /// <summary>Rotates about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            var t = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(t.X, t.Y, t.Z);
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
            Degrees(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
            Degrees(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

        static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        /// <summary>Lerp between angles in degrees, the short way round.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 360) % 360;
            return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    /// <summary>
    /// No members in this stub, while Unity's Random offers Range, value and more.
    /// </summary>
    public static class Random { }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Camera : Component
    {
        public float orthographicSize;
        public Rect rect;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets isPlaying, which nothing here clears; in Unity it also needs a clip and
        /// turns false when playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
