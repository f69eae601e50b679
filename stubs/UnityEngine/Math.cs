// Stand-in for the Unity engine, written from the scripts' calls: vectors, rotations, colours and
// the maths helpers. Rotations turn about z alone, all a 2D game needs.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float _x, float _y) { x = _x; y = _y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);
        public static Vector2 operator -(Vector2 _a, Vector2 _b) => new Vector2(_a.x - _b.x, _a.y - _b.y);
        public static Vector2 operator *(Vector2 _a, float _f) => new Vector2(_a.x * _f, _a.y * _f);
        public static Vector2 operator *(float _f, Vector2 _a) => _a * _f;
        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t) => _a + (_b - _a) * Mathf.Clamp01(_t);
        public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y);
        public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float _x, float _y, float _z = 0) { x = _x; y = _y; z = _z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exact zero length is left as it is; Unity returns the zero vector for any length
        /// below 1e-5, which this stub still scales up to unit length.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public void Scale(Vector3 _s) { x *= _s.x; y *= _s.y; z *= _s.z; }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { _a.Scale(_b); return _a; }
        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => _a + -_b;
        public static Vector3 operator -(Vector3 _a) => _a * -1;
        public static Vector3 operator *(Vector3 _a, float _f) => new Vector3(_a.x * _f, _a.y * _f, _a.z * _f);
        public static Vector3 operator *(float _f, Vector3 _a) => _a * _f;
    }

    /// <summary>A turn about z, in degrees.</summary>
    public struct Quaternion
    {
        private float m_z;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float _x, float _y, float _z) => new Quaternion { m_z = _z };
        public static Quaternion Inverse(Quaternion _q) => Euler(0, 0, -_q.m_z);
        public Vector3 eulerAngles => new Vector3(0, 0, m_z - 360 * (float)Math.Floor(m_z / 360));
        public static Quaternion operator *(Quaternion _a, Quaternion _b) => Euler(0, 0, _a.m_z + _b.m_z);
        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            double angle = _q.m_z * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
            return new Vector3((float)(_v.x * cos - _v.y * sin), (float)(_v.x * sin + _v.y * cos), _v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color Lerp(Color _from, Color _to, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Color(_from.r + (_to.r - _from.r) * _t, _from.g + (_to.g - _from.g) * _t,
                _from.b + (_to.b - _from.b) * _t, _from.a + (_to.a - _from.a) * _t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static int RoundToInt(float _f) => (int)Math.Round(_f);
        public static float Clamp(float _v, float _min, float _max) => _v < _min ? _min : _v > _max ? _max : _v;
        public static float Clamp01(float _v) => Clamp(_v, 0, 1);
        public static float Max(float _a, float _b) => Math.Max(_a, _b);
        public static float Abs(float _f) => Math.Abs(_f);
        public static float Sin(float _f) => (float)Math.Sin(_f);
        public static float Atan2(float _y, float _x) => (float)Math.Atan2(_y, _x);
        public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Clamp01(_t);
        /// <summary>Lerps the short way round the circle.</summary>
        public static float LerpAngle(float _a, float _b, float _t)
        {
            float delta = (_b - _a) - 360 * (float)Math.Floor((_b - _a) / 360);
            return _a + (delta > 180 ? delta - 360 : delta) * Clamp01(_t);
        }
    }

    public static class Random
    {
        private static readonly System.Random m_random = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1, so _max is never returned, whereas Unity's float Range
        /// includes _max.
        /// </summary>
        public static float Range(float _min, float _max) => _min + (float)m_random.NextDouble() * (_max - _min);
    }
}
