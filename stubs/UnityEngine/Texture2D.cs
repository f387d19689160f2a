// Stand-in for the Unity engine (UnityEngine): Texture2D. Nothing is drawn, so pixels stay blank; images are not decoded, only their size is read; PNG output is real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        TextureFormat m_Format;
        byte[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            m_Format = textureFormat;
        }

        void Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new byte[width * height * 4];
        }

        // Takes the size of a PNG or JPEG image; its pixels are not decoded (the texture stays blank).
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h))
            {
                return false;
            }
            Resize(w, h);
            // The format is set to ARGB32 for JPEG input too, whereas Unity loads a JPEG as RGB24;
            // so in this stub, EncodeToPNG on a loaded JPEG writes an RGBA image with alpha, not
            // an RGB one.
            m_Format = TextureFormat.ARGB32;
            return true;
        }

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G')
            {
                return false;
            }
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0;
        }

        static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        // Copies from the screen, where nothing is drawn: the region becomes opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // Only the width and height of source are used. Its x and y, and recalculateMipMaps,
            // are ignored, whereas Unity reads the screen region at source's position.
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x;
                    int py = destY + y;
                    if (px < 0 || py < 0 || px >= m_Width || py >= m_Height)
                    {
                        continue;
                    }
                    int i = (py * m_Width + px) * 4;
                    m_Pixels[i] = 0;
                    m_Pixels[i + 1] = 0;
                    m_Pixels[i + 2] = 0;
                    m_Pixels[i + 3] = 255;
                }
            }
        }

        // Pixels live on the CPU side only; nothing to upload.
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        // An 8-bit PNG: RGB for RGB24 textures, RGBA otherwise; rows top first (Unity's rows start at the bottom).
        public byte[] EncodeToPNG()
        {
            bool alpha = m_Format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            byte[] raw = new byte[m_Height * (1 + m_Width * channels)];
            int o = 0;
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < m_Width; x++)
                {
                    int i = (y * m_Width + x) * 4;
                    for (int c = 0; c < channels; c++)
                    {
                        raw[o++] = m_Pixels[i + c];
                    }
                }
            }
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                byte[] header = new byte[13];
                WriteInt(header, 0, m_Width);
                WriteInt(header, 4, m_Height);
                header[8] = 8;
                header[9] = (byte)(alpha ? 6 : 2);
                WriteChunk(png, "IHDR", header);
                using (MemoryStream packed = new MemoryStream())
                {
                    using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                    {
                        z.Write(raw, 0, raw.Length);
                    }
                    WriteChunk(png, "IDAT", packed.ToArray());
                }
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void WriteInt(byte[] b, int offset, int v)
        {
            b[offset] = (byte)(v >> 24);
            b[offset + 1] = (byte)(v >> 16);
            b[offset + 2] = (byte)(v >> 8);
            b[offset + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32.Compute(chunk, 4, 4 + data.Length));
            s.Write(chunk, 0, chunk.Length);
        }
    }
}
