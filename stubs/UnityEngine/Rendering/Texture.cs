// Stand-in for the Unity engine's Texture, Texture2D and Sprite (no Unity here): pixels kept in memory, PNG through BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height);
        }

        void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>The pixel at (x, y), y up from the bottom row; coordinates repeat outside the texture.</summary>
        public Color GetPixel(int x, int y) => pixels[(int)Mathf.Repeat(y, height) * width + (int)Mathf.Repeat(x, width)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>Copies the screen rect to (destX, destY); this stand-in draws nothing, so the screen is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.clear);
        }

        static byte B(float v) => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);

        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    png.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
                }
            return png.Save(new PngBuilder.SaveOptions());
        }

        /// <summary>Replaces size and pixels with the PNG in data; false when it is not one.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data, new PngOpenerSettings()); }
            catch (Exception) { return false; }
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture ? texture.name : "" };
        }
    }
}
