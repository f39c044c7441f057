// Stand-in for UnityEngine (textures): Texture2D with real pixels, RenderTexture, Graphics.Blit, Sprite, PNG through ImageConversion.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderTextureReadWrite { Default = 0, sRGB = 2 }

    public class Texture : Object
    {
        internal Color32[] pixels = new Color32[4];
        internal int w = 2, h = 2;
        public virtual int width => w;
        public virtual int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        internal void Allocate(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException($"Texture size must be positive, got {width}x{height}");
            w = width;
            h = height;
            pixels = new Color32[width * height];
        }
    }

    // Rows are stored bottom first, as Unity's texture coordinates run.
    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            Allocate(width, height);
        }

        /// <summary>
        /// mipChain is ignored: no mip levels are kept, while Unity allocates them when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
            format = textureFormat;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Math.Clamp(x, 0, w - 1);
                y = Math.Clamp(y, 0, h - 1);
            }
            else
            {
                x = ((x % w) + w) % w;
                y = ((y % h) + h) % h;
            }
            return y * w + x;
        }

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
        }

        /// <summary>
        /// Empty here: Unity uploads pixel changes to the GPU; here the pixel array is all there
        /// is.
        /// </summary>
        public void Apply() { }

        // RGBA32 bytes, four per pixel, first row at the bottom.
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null || data.Length < w * h * 4) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < w * h; i++) pixels[i] = new Color32(data[4 * i], data[4 * i + 1], data[4 * i + 2], data[4 * i + 3]);
        }

        // Copies from RenderTexture.active into this texture.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture src = RenderTexture.active;
            if (src == null) throw new InvalidOperationException("ReadPixels: no active RenderTexture");
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int y = 0; y < sh; y++)
                for (int x = 0; x < sw; x++)
                {
                    int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
                    if (fx < 0 || fy < 0 || fx >= src.w || fy >= src.h || tx < 0 || ty < 0 || tx >= w || ty >= h) continue;
                    pixels[ty * w + tx] = src.pixels[fy * src.w + fx];
                }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height);
        }

        /// <summary>
        /// Always a new texture here; Unity may hand back a pooled one released earlier.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null) temp.pixels = new Color32[temp.w * temp.h];
        }
    }

    public static class Graphics
    {
        // Copies source into dest, scaled to dest's size by nearest sample.
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null) return;
            for (int y = 0; y < dest.h; y++)
                for (int x = 0; x < dest.w; x++)
                    dest.pixels[y * dest.w + x] = source.pixels[(y * source.h / dest.h) * source.w + x * source.w / dest.w];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Sprite()
        {
            texture = new Texture2D();
            rect = new Rect(0, 0, 2, 2);
            pivot = new Vector2(1, 1);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var png = PngBuilder.Create(tex.width, tex.height, true);
            for (int y = 0; y < tex.height; y++)
                for (int x = 0; x < tex.width; x++)
                {
                    Color32 c = tex.pixels[y * tex.width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, tex.height - 1 - y);
                }
            using var ms = new MemoryStream();
            png.Save(ms, new PngBuilder.SaveOptions());
            return ms.ToArray();
        }

        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75) => JpegCodec.Encode(tex, quality);

        // Reads a PNG (or what JpegCodec reads) into the texture, which takes the image's size. False (texture unchanged) for other data.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            if (tex == null || data == null || data.Length < 8) return false;
            if (data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return JpegCodec.Decode(tex, data);
            Png png;
            try
            {
                png = Png.Open(data, new PngOpenerSettings());
            }
            catch (Exception)
            {
                return false;
            }
            tex.Allocate(png.Width, png.Height);
            for (int y = 0; y < png.Height; y++)
                for (int x = 0; x < png.Width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    tex.pixels[(png.Height - 1 - y) * png.Width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
    }
}
