// Stands in for UnityEngine.Texture2D: a width x height array of colours. LoadImage reads the
// size from a PNG header (no decoding: the pixels stay blank).
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public TextureFormat format { get; private set; }

        /// <summary>A blank placeholder texture (for a prefab's texture field).</summary>
        Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            format = textureFormat;
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        static int ReadInt(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            return GetPixel((int)(u * width), (int)(v * height));
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public void Apply() { }

        /// <summary>A PNG signature and header of this size (no pixel data: nothing here draws it).</summary>
        public byte[] EncodeToPNG()
        {
            byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < 4; i++) { png[16 + i] = (byte)(width >> (24 - 8 * i)); png[20 + i] = (byte)(height >> (24 - 8 * i)); }
            return png;
        }
    }
}
