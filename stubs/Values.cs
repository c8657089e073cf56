// Stand-in for Unity's UnityEngine (not Unity itself): colours, textures held in memory, the
// maths helpers, the log, and the device and screen, which here never turn or get touched.
using System;

namespace UnityEngine
{
    public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }

    public enum ScreenOrientation { Unknown, LandscapeLeft, LandscapeRight }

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

        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    /// <summary>Pixels kept in memory; nothing is drawn on a screen.</summary>
    public class Texture2D
    {
        private readonly Color[] pixels_;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels_ = new Color[width * height];
        }

        public int width { get; private set; }

        public int height { get; private set; }

        /// <summary>Coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y)
        {
            return pixels_[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        /// <summary>Coordinates outside the texture are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels_[y * width + x] = color;
        }

        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            Array.Copy(colors, pixels_, Math.Min(colors.Length, pixels_.Length));
        }

        /// <summary>Would upload the pixels to the graphics card; there is none here.</summary>
        public void Apply()
        {
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Cos(float f) { return (float)Math.Cos(f); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        public static int Abs(int value) { return Math.Abs(value); }

        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }

        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }

        public static bool fullScreen { get; set; }
    }

    /// <summary>A sound; nothing is played here.</summary>
    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
    }
}
