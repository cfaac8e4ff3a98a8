// Stand-in for Unity's Texture2D (engine stand-in: no pixels; LoadImage reads the size from a PNG or JPEG header).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which decodes pixels, only the size is read: PNG from bytes 16 to 23, JPEG
    /// from its first start-of-frame segment.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadSize(data, out w, out h))
                return false;
            width = w;
            height = h;
            return true;
        }

        static int Big(byte[] d, int i, int n)
        {
            int v = 0;
            for (int k = 0; k < n; k++)
                v = (v << 8) | d[i + k];
            return v;
        }

        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = Big(d, 16, 4);
                h = Big(d, 20, 4);
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                    return false;
                byte m = d[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = Big(d, i + 5, 2);
                    w = Big(d, i + 7, 2);
                    return true;
                }
                i += 2 + Big(d, i + 2, 2);
            }
            return false;
        }
    }
}
