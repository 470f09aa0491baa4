// Stand-in for the Unity engine, not Unity itself: vectors, turns and colours for a flat game.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 right => new Vector3(1f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f);
        public static Vector3 up => new Vector3(0f, 1f);
        public static Vector3 down => new Vector3(0f, -1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// Exact comparison, where Unity's == treats vectors that differ by less than about 1e-5 as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        /// <summary>A critically damped ease toward target that takes about smoothTime; velocity carries over between calls.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float omega = 2f / Math.Max(0.0001f, smoothTime), dt = Time.deltaTime, decay = MathF.Exp(-omega * dt);
            Vector3 offset = current - target, pull = currentVelocity + offset * omega;
            currentVelocity = (currentVelocity - pull * (omega * dt)) * decay;
            return target + (offset + pull * dt) * decay;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    /// <summary>The game is flat, so a turn is an angle about z, in degrees.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// Only a turn about z is held, in degrees, where Unity's Quaternion is a full 3D rotation;
        /// LookRotation here ignores its forward argument.
        /// </summary>
        internal float angle;

        public static Quaternion identity => default;

        /// <summary>The turn that points the up axis along upwards.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
            new Quaternion { angle = MathF.Atan2(-upwards.x, upwards.y) * 180f / MathF.PI };
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion { angle = -rotation.angle };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { angle = a.angle + b.angle };
        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            float radians = rotation.angle * MathF.PI / 180f, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
            return new Vector3(cos * v.x - sin * v.y, sin * v.x + cos * v.y, v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
    }
}
