// Stand-in for UnityEngine.Color and UnityEngine.Color32: plain colour values and their conversions.
namespace UnityEngine
{
    /// <summary>
    /// Only white and yellow are named here; Unity's Color also has black, red, clear and others,
    /// plus arithmetic operators and Lerp.
    /// </summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        static byte ToByte(float f) => (byte)System.Math.Round(Mathf.Clamp01(f) * 255f);

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }
}
