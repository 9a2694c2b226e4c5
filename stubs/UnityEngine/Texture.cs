// Stand-in for UnityEngine's textures, Graphics and GL (Unity is not on this machine): a Texture2D
// keeps its pixels and EncodeToPNG writes a real PNG of them; nothing is ever drawn, so reading
// pixels back gives a blank (black) frame.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3, RGBA32 = 4, ARGB32 = 5
    }

    public enum FilterMode
    {
        Point, Bilinear, Trilinear
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        // Bottom row first, as Unity numbers pixels.
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public TextureFormat format { get; }

        // The contents are cleared.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
            return true;
        }

        /// <summary>
        /// Coordinates outside the texture are silently ignored here, whereas Unity clamps or
        /// repeats them according to the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        // Reads from RenderTexture.active or the screen, where nothing was drawn.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        // CPU and GPU copies are the same here.
        public void Apply(bool updateMipmaps = true)
        {
        }

        // 8-bit RGB for RGB24, RGBA otherwise; rows top first, filter 0, one zlib IDAT.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    if (alpha)
                    {
                        raw.WriteByte(c.a);
                    }
                }
            }
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            MemoryStream ihdr = new MemoryStream();
            WriteInt(ihdr, width);
            WriteInt(ihdr, height);
            ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 });
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, long v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
                }
            }
            WriteInt(s, data.Length);
            s.Write(body);
            WriteInt(s, ~crc);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; }

        public static RenderTexture active { get; set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub: Unity draws source through mat into dest and leaves dest as
        /// RenderTexture.active, but here the active target is left unchanged.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void SetRenderTarget(RenderTexture rt)
        {
            RenderTexture.active = rt;
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }
    }

    public static class GL
    {
        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }
}
