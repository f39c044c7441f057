// Stand-in for UnityEngine (textures): real JPEG for EncodeToJPG/LoadImage through the package BitMiracle.LibJpeg.NET.
using System;
using System.IO;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
    internal static class JpegCodec
    {
        // JPEG has no alpha; rows are written top first.
        internal static byte[] Encode(Texture2D tex, int quality)
        {
            int w = tex.width, h = tex.height;
            var rows = new SampleRow[h];
            for (int y = 0; y < h; y++)
            {
                var line = new byte[w * 3];
                for (int x = 0; x < w; x++)
                {
                    Color32 c = tex.pixels[(h - 1 - y) * w + x];
                    line[3 * x] = c.r;
                    line[3 * x + 1] = c.g;
                    line[3 * x + 2] = c.b;
                }
                rows[y] = new SampleRow(line, w, 8, 3);
            }
            using var img = new JpegImage(rows, Colorspace.RGB);
            using var ms = new MemoryStream();
            img.WriteJpeg(ms, new CompressionParameters { Quality = Math.Clamp(quality, 1, 100) });
            return ms.ToArray();
        }

        internal static bool Decode(Texture2D tex, byte[] data)
        {
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            try
            {
                using var img = new JpegImage(new MemoryStream(data));
                int w = img.Width, h = img.Height, n = img.ComponentsPerSample;
                var px = new Color32[w * h];
                for (int y = 0; y < h; y++)
                {
                    SampleRow row = img.GetRow(y);
                    for (int x = 0; x < w; x++)
                    {
                        Sample s = row[x];
                        byte r = (byte)s[0], g = n >= 3 ? (byte)s[1] : r, b = n >= 3 ? (byte)s[2] : r;
                        px[(h - 1 - y) * w + x] = new Color32(r, g, b, 255);
                    }
                }
                tex.Allocate(w, h);
                tex.pixels = px;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
