// Stand-ins for UnityEngine's Texture, Texture2D and RenderTexture: sizes and state, no pixels. A Texture2D
// keeps the encoded image it was loaded from: LoadImage takes the size from a PNG or JPEG header, and
// EncodeToJPG gives back the loaded JPEG, or else a header-only JPEG stream that carries the size.
using System;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] m_Encoded;

        public Texture2D(int width, int height)
        {
            base.width = width;
            base.height = height;
        }

        public override int width
        {
            get { return base.width; }
            set { throw new InvalidOperationException("Texture2D.width is read-only."); }
        }

        public override int height
        {
            get { return base.height; }
            set { throw new InvalidOperationException("Texture2D.height is read-only."); }
        }

        /// <summary>
        /// The body is empty here, while Unity's Apply uploads the texture's changed pixels to the
        /// GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Only the header size is read here and the bytes are kept, while Unity decodes the pixels
        /// into the texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h)))
                return false;
            base.width = w;
            base.height = h;
            m_Encoded = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        /// <summary>
        /// The quality argument is ignored here, while Unity encodes the current pixels at that
        /// quality.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            int w, h;
            if (m_Encoded != null && ReadJpegSize(m_Encoded, out w, out h))
                return (byte[])m_Encoded.Clone();
            // SOI, a baseline frame header (SOF0: 8-bit samples, height, width, 3 components), EOI.
            return new byte[]
            {
                0xFF, 0xD8,
                0xFF, 0xC0, 0x00, 0x11, 0x08,
                (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width,
                0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01,
                0xFF, 0xD9
            };
        }

        private static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24)
                return false;
            for (int i = 0; i < signature.Length; i++)
                if (d[i] != signature[i])
                    return false;
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0;
        }

        private static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF)
                    return false;
                byte marker = d[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                    continue;
                }
                if (marker == 0xD9 || marker == 0xDA)
                    return false;
                int length = (d[i + 2] << 8) | d[i + 3];
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame && i + 8 < d.Length)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        private bool m_Created;
        private int m_AntiAliasing = 1;

        /// <summary>
        /// Depth and format are ignored here, while Unity uses them for the depth buffer and the
        /// pixel layout.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public int antiAliasing
        {
            get { return m_AntiAliasing; }
            set
            {
                if (value != 1 && value != 2 && value != 4 && value != 8)
                    throw new ArgumentException("RenderTexture.antiAliasing must be 1, 2, 4 or 8.");
                m_AntiAliasing = value;
            }
        }

        public bool IsCreated() { return m_Created; }

        /// <summary>
        /// Only a flag is set here, while Unity allocates the GPU resource.
        /// </summary>
        public bool Create()
        {
            m_Created = true;
            return true;
        }
    }
}
