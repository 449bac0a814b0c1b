// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (pixels in memory, PNG/JPG decoded
// by the StbImageSharp package) and Sprite. Written from what the scripts in src/ call; not Unity's source.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        /// <summary>Repeat for a texture made in code; a sprite's imported texture is Clamp.</summary>
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Pixels row by row from the bottom row up, as Unity keeps them.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Coordinates outside the texture repeat it, or take its edge under Clamp.</summary>
        public Color GetPixel(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp) { x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1); }
            x %= width; y %= height;
            if (x < 0) x += width;
            if (y < 0) y += height;
            return pixels[y * width + x];
        }

        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);
        /// <summary>Uploads to the GPU in Unity: nothing to do here.</summary>
        public void Apply() { }

        /// <summary>Decodes a PNG or JPG into this texture, taking its size; false when the data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            width = img.Width;
            height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    // stb's first row is the top one; Unity's is the bottom one.
                    int s = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(img.Data[s] / 255f, img.Data[s + 1] / 255f, img.Data[s + 2] / 255f, img.Data[s + 3] / 255f);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
}
