// Stand-in for UnityEngine.Texture2D: a size without pixels; PNG in and out (see README).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // For blank placeholders (made by reflection): 2x2.
        Texture2D()
        {
        }

        /// <summary>
        /// The format and mipmap flag are ignored and no pixels are allocated, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width;
            h = height;
        }

        public void Apply(bool updateMipmaps = true) { }

        // Takes the size from a PNG header; other data gives a 2x2 texture and false.
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            // Only the PNG signature is checked, then the size is read big-endian from the IHDR at
            // bytes 16 and 20; Unity also decodes JPG and loads the pixels.
            bool png = data != null && data.Length >= 24;
            for (int i = 0; png && i < sig.Length; i++)
            {
                png = data[i] == sig[i];
            }
            w = png ? ReadInt(data, 16) : 2;
            h = png ? ReadInt(data, 20) : 2;
            return png;
        }

        // A valid PNG of this size, every pixel transparent black.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, w);
            WriteInt(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Shelf-packs the textures in order into this one and returns their rects in 0..1 UV space.
        public Rect[] PackTextures(Texture2D[] textures, int padding)
        {
            int maxW = 1;
            long area = 0;
            foreach (Texture2D t in textures)
            {
                if (t != null)
                {
                    maxW = Math.Max(maxW, t.width);
                    area += (long)(t.width + padding) * (t.height + padding);
                }
            }
            // Unity caps the atlas at a maximum size, 2048 by default, and copies the pixels; this
            // only lays out rects and sets the size.
            int atlasW = Pow2(Math.Max(maxW, (int)Math.Ceiling(Math.Sqrt(area))));
            int[] xs = new int[textures.Length], ys = new int[textures.Length];
            int x = 0, y = 0, rowH = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                int tw = t != null ? t.width : 0, th = t != null ? t.height : 0;
                if (x > 0 && x + tw > atlasW)
                {
                    x = 0;
                    y += rowH + padding;
                    rowH = 0;
                }
                xs[i] = x;
                ys[i] = y;
                x += tw + padding;
                rowH = Math.Max(rowH, th);
            }
            w = atlasW;
            h = Pow2(Math.Max(1, y + rowH));
            Rect[] rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                if (t != null)
                {
                    rects[i] = new Rect((float)xs[i] / w, (float)ys[i] / h, (float)t.width / w, (float)t.height / h);
                }
            }
            return rects;
        }

        static int Pow2(int n)
        {
            int p = 1;
            while (p < n)
            {
                p *= 2;
            }
            return p;
        }

        static int ReadInt(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] buf = new byte[12 + data.Length];
            WriteInt(buf, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                buf[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, buf, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            WriteInt(buf, 8 + data.Length, (int)~crc);
            s.Write(buf, 0, buf.Length);
        }
    }
}
