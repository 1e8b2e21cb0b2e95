// Stand-in for Unity's Quaternion (fields x, y, z, w; Euler angles in Unity's Z, X, Y order).
using System;
namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Euler(float x, float y, float z)
        {
            float h = Mathf.Deg2Rad / 2;
            return new Quaternion(0, Mathf.Sin(y * h), 0, Mathf.Cos(y * h)) * new Quaternion(Mathf.Sin(x * h), 0, 0, Mathf.Cos(x * h)) * new Quaternion(0, 0, Mathf.Sin(z * h), Mathf.Cos(z * h));
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public Vector3 eulerAngles
        {
            get
            {
                float s = Mathf.Clamp(2 * (w * x - y * z), -1, 1), ex, ey, ez;
                ex = (float)Math.Asin(s);
                if (Math.Abs(s) > 0.99999f) { ez = 0; ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)); }
                else { ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)); ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)); }
                return new Vector3(A(ex), A(ey), A(ez));
            }
        }
        static float A(float r) { float d = (r * Mathf.Rad2Deg % 360 + 360) % 360; return d > 359.9999f ? 0 : d; }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }
}
