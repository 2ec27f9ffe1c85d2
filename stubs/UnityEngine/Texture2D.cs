// A plain stand-in of the Unity engine's Texture2D, written from the plug-in's calls; not the engine.
// It keeps bytes only: nothing is decoded and there is no GPU to upload to.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static readonly byte[] s_pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        private byte[] m_data;

        /// <summary>RGBA32, as the engine's two-argument constructor makes.</summary>
        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            m_data = new byte[width * height * 4];
        }

        public TextureFormat format { get; private set; }

        /// <summary>New size; the old pixels are dropped (zeroed), as their layout no longer fits.</summary>
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_data = new byte[width * height * 4];
            return true;
        }

        /// <summary>Copies size bytes from data into the texture.</summary>
        public void LoadRawTextureData(IntPtr data, int size)
        {
            var bytes = new byte[size];
            Marshal.Copy(data, bytes, 0, size);
            m_data = bytes;
        }

        /// <summary>There is no GPU in the stand-in; the bytes already are what gets drawn.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Takes the size from a PNG's IHDR header and keeps the file's bytes as they are; false,
        /// with the texture unchanged, when the data is not a PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < s_pngSignature.Length; i++)
            {
                if (data[i] != s_pngSignature[i])
                {
                    return false;
                }
            }
            // The first chunk after the signature: 4-byte length, then the type "IHDR".
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            width = ReadBigEndian(data, 16);
            height = ReadBigEndian(data, 20);
            m_data = (byte[])data.Clone();
            return true;
        }

        /// <summary>A copy of the texture's bytes (after LoadImage: the PNG file's bytes).</summary>
        public byte[] GetRawTextureData()
        {
            return (byte[])m_data.Clone();
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
