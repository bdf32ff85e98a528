// Stand-in for the Unity engine: renderers, materials, particles, lines, textures (PNG encoding), sprites and the animator; they hold values and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        Material mat;
        /// <summary>
        /// The first access by this renderer copies the shared material and keeps its name as is,
        /// whereas Unity's per-renderer copy gets " (Instance)" appended to its name.
        /// </summary>
        public Material material { get { if (mat == null || mat.owner != this) mat = new Material(mat) { owner = this }; return mat; } set { mat = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Material : Object
    {
        internal Renderer owner;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source) { if (source == null) return; name = source.name; colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float f; floats.TryGetValue(property, out f); return f; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10, startSize = 1, startLifetime = 5, duration = 5;
        public bool loop = true, playOnAwake = true;
        List<float> deaths = new List<float>();
        bool playing;
        [NonCopied] bool live;
        float playStart, lastStep, carry;
        internal void Sync() { bool run = gameObject.activeInHierarchy; if (run && !live && playOnAwake) { Clear(); Play(); } live = run; }
        void Step()
        {
            float now = Time.timeSinceLevelLoad, end = loop ? now : Math.Min(now, playStart + duration);
            if (playing && end > lastStep)
            {
                carry += emissionRate * (end - lastStep);
                for (; carry >= 1; carry--) deaths.Add(end + startLifetime);
            }
            lastStep = now;
            if (!loop && now >= playStart + duration) playing = false;
            deaths.RemoveAll(d => d <= now);
        }
        public bool isPlaying { get { Step(); return playing; } }
        public int particleCount { get { Step(); return deaths.Count; } }
        public bool IsAlive() { Step(); return playing || deaths.Count > 0; }
        public void Play() { Step(); if (!playing) { playing = true; playStart = lastStep; carry = 0; } }
        public void Stop() { Step(); playing = false; }
        public void Clear() { deaths.Clear(); }
        public void Emit(int count) { Step(); for (int i = 0; i < count; i++) deaths.Add(Time.timeSinceLevelLoad + startLifetime); }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        TextureFormat format;
        Color[] pixels;
        Color[] Pixels => pixels ?? (pixels = new Color[width * height]);
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Pixels.Length); }
        /// <summary>
        /// Empty body: in Unity this uploads pixel changes to the GPU, and here nothing is uploaded
        /// or drawn.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Fills the destination area with black instead of copying from the active render target
        /// as Unity does; the source rect supplies only its width and height, clipped to the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
                    Pixels[y * width + x] = Color.black;
        }
        public byte[] EncodeToPNG()
        {
            int channels = format == TextureFormat.RGB24 ? 3 : 4;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = Pixels[y * width + x];
                        z.WriteByte(c.r); z.WriteByte(c.g); z.WriteByte(c.b);
                        if (channels == 4) z.WriteByte(c.a);
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            Big(header, 0, (uint)width); Big(header, 4, (uint)height);
            header[8] = 8; header[9] = (byte)(channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Big(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static uint[] crcTable;
        static void Chunk(Stream s, string type, byte[] data)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; crcTable[n] = c; }
            }
            var buf = new byte[12 + data.Length];
            Big(buf, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++) crc = crcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            Big(buf, 8 + data.Length, crc ^ 0xFFFFFFFF);
            s.Write(buf, 0, buf.Length);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(100, 100);
    }

    public class Animator : Behaviour
    {
        public string state;
        /// <summary>
        /// Only the state name is recorded; layer and normalizedTime are ignored, whereas Unity
        /// uses them to pick the layer and the starting point within the state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }
}
