// Stands in for the engine components and assets the game touches: Canvas, CanvasGroup,
// SpriteRenderer, ParticleSystem, AudioSource, AudioClip, Sprite and Texture2D (real pixels, PNG).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class SpriteRenderer : Component
    {
        public string sortingLayerName { get; set; }

        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public int lifetimeFrames; // set by the host: frames the particles live after activation
        int born;

        public bool IsAlive()
        {
            // Alive here means fewer than lifetimeFrames frames have passed since the last
            // activation, whereas Unity reports whether the system still has live particles or
            // will emit more.
            return Engine.frame - born < lifetimeFrames;
        }

        internal override void Activated(bool active)
        {
            born = Engine.frame;
        }
    }

    public sealed class AudioClip : Object
    {
    }

    // Plays nothing; a started sound is printed as "♪ <clip name>".
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public void Play()
        {
            Sound(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Sound(clip);
        }

        public void Stop()
        {
        }

        static void Sound(AudioClip clip)
        {
            if (clip != null)
            {
                Engine.Print("♪ " + clip.name);
            }
        }
    }

    public sealed class Sprite : Object
    {
    }

    // Pixels are kept bottom row first, as in the engine. The screen is a blank black frame.
    public sealed class Texture2D : Object
    {
        readonly Color[] pixels;

        public int width { get; }

        public int height { get; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < Screen.width && sy < Screen.height && dx < width && dy < height)
                    {
                        pixels[dy * width + dx] = Color.black;
                    }
                }
            }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void Apply()
        {
        }

        // An 8-bit RGBA PNG, top row first.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var line = new byte[1 + width * 4];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var c = pixels[y * width + x];
                        line[1 + x * 4] = Byte(c.r);
                        line[2 + x * 4] = Byte(c.g);
                        line[3 + x * 4] = Byte(c.b);
                        line[4 + x * 4] = Byte(c.a);
                    }
                    z.Write(line, 0, line.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                b[4 + i] = (byte)type[i];
            }
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
                }
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }
}
