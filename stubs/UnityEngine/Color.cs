// Stand-in for Unity's Color value type (fields r, g, b, a and the named colours).
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color cyan => new Color(0, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color gray => grey;
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        /// <summary>
        /// Channels are compared exactly here, unlike Unity, whose Color equality allows a tiny
        /// overall difference.
        /// </summary>
        public static bool operator ==(Color p, Color q) => (p.r, p.g, p.b, p.a) == (q.r, q.g, q.b, q.a);
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
    }
}
