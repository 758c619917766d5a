// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat, FilterMode):
// images as pixel arrays. Nothing is drawn, so pixels read from the screen are black.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
		Bilinear,
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
	}

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		readonly int m_Width;
		readonly int m_Height;
		readonly Color[] m_Pixels;
		byte[] m_Image;     // the encoded image it was loaded from, if any

		/// <summary>
		/// Format and mipmap are ignored and pixels are always Color values, whereas Unity
		/// allocates the given format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
		}

		// A texture from an encoded image (WWW.texture); its size is read from a PNG header.
		internal static Texture2D FromImage(byte[] image)
		{
			int w = 0, h = 0;
			if (image.Length >= 24 && image[1] == 'P' && image[2] == 'N' && image[3] == 'G')
			{
				w = (image[16] << 24) | (image[17] << 16) | (image[18] << 8) | image[19];
				h = (image[20] << 24) | (image[21] << 16) | (image[22] << 8) | image[23];
			}
			Texture2D t = new Texture2D(w, h, TextureFormat.RGBA32, false);
			t.m_Image = image;
			return t;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
					m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
			}
			m_Image = null;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height && destY + j < m_Height; j++)
			{
				for (int i = 0; i < (int)source.width && destX + i < m_Width; i++)
					m_Pixels[(destY + j) * m_Width + destX + i] = Color.black;
			}
			m_Image = null;
		}

		/// <summary>
		/// Empty here; Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		// An RGBA PNG of the pixels (rows from the top, as PNG stores them).
		public byte[] EncodeToPNG()
		{
			// Bytes loaded by FromImage come back unchanged, PNG or not; Unity encodes the pixel
			// data anew.
			if (m_Image != null)
				return m_Image;
			MemoryStream raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color c = m_Pixels[y * m_Width + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, m_Width);
			WriteInt(header, 4, m_Height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc32(body));
			s.Write(crc, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The arguments are ignored and no render target is made, unlike Unity.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
		}

		public static RenderTexture active { get; set; }
	}
}
