// Stands in for the Unity engine: Texture, Texture2D (pixels kept in memory, PNG read and
// written) and ImageConversion.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public class Texture : Object
	{
		internal int m_Width;

		internal int m_Height;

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

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	/// <summary>
	/// A texture whose pixels are kept in memory, row 0 at the bottom as in the engine.
	/// </summary>
	public class Texture2D : Texture
	{
		internal Color32[] m_Pixels;

		private TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// In this stub mipChain is ignored and only one level of pixels is kept, while the engine
		/// builds a mip chain when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Format = textureFormat;
			Resize(width, height);
		}

		public TextureFormat format
		{
			get { return m_Format; }
		}

		internal void Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		/// <summary>
		/// Copies pixels of RenderTexture.active into this texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture active = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x;
					int sy = (int)source.y + y;
					Color32 c = active != null && sx >= 0 && sy >= 0 && sx < active.width && sy < active.height ? active.m_Pixels[sy * active.width + sx] : new Color32(0, 0, 0, 255);
					SetPixel(destX + x, destY + y, c);
				}
			}
		}

		/// <summary>
		/// The engine uploads pixel changes made on the CPU to the GPU here. This stub does
		/// nothing, because SetPixel, ReadPixels and EncodeToPNG all work on m_Pixels directly.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// The texture of an image file: PNG is read; other images, which the stand-in does not
		/// read, give the engine's 8x8 "not an image" texture.
		/// </summary>
		internal static Texture2D FromFile(byte[] data)
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(data);
			return texture;
		}
	}

	public static class ImageConversion
	{
		private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		private static uint[] s_CrcTable;

		/// <summary>
		/// Replaces the texture with the PNG image in data (true), or with an 8x8 texture if
		/// data is not an image the stand-in reads (false).
		/// </summary>
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
		{
			// markNonReadable is ignored in this stub, so m_Pixels always stays readable. When it
			// is true, the engine frees its CPU copy of the pixels after loading.
			try
			{
				if (DecodePng(tex, data))
				{
					return true;
				}
			}
			catch (Exception)
			{
			}
			tex.Resize(8, 8);
			return false;
		}

		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			bool alpha = tex.format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			int w = tex.width;
			int h = tex.height;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * channels];
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
					{
						Color32 c = tex.m_Pixels[y * w + x];
						int o = 1 + x * channels;
						row[o] = c.r;
						row[o + 1] = c.g;
						row[o + 2] = c.b;
						if (alpha)
						{
							row[o + 3] = c.a;
						}
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(s_Signature, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static bool DecodePng(Texture2D tex, byte[] data)
		{
			if (data == null || data.Length < 8)
			{
				return false;
			}
			for (int i = 0; i < 8; i++)
			{
				if (data[i] != s_Signature[i])
				{
					return false;
				}
			}
			int w = 0, h = 0, depth = 0, colorType = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			MemoryStream idat = new MemoryStream();
			for (int pos = 8; pos + 8 <= data.Length;)
			{
				int length = ReadInt(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (type == "IHDR")
				{
					w = ReadInt(data, start);
					h = ReadInt(data, start + 4);
					depth = data[start + 8];
					colorType = data[start + 9];
					if (data[start + 12] != 0)
					{
						return false;
					}
				}
				else if (type == "PLTE")
				{
					palette = new byte[length];
					Array.Copy(data, start, palette, 0, length);
				}
				else if (type == "tRNS")
				{
					paletteAlpha = new byte[length];
					Array.Copy(data, start, paletteAlpha, 0, length);
				}
				else if (type == "IDAT")
				{
					idat.Write(data, start, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos = start + length + 4;
			}
			int channels = colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 1;
			int bitsPerPixel = channels * depth;
			int stride = (w * bitsPerPixel + 7) / 8;
			int bpp = Math.Max(1, bitsPerPixel / 8);
			byte[] pixels = new byte[stride * h];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				byte[] previous = new byte[stride];
				byte[] row = new byte[stride];
				for (int y = 0; y < h; y++)
				{
					int filter = z.ReadByte();
					z.ReadExactly(row, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int left = i >= bpp ? row[i - bpp] : 0;
						int up = previous[i];
						int upLeft = i >= bpp ? previous[i - bpp] : 0;
						int predictor = filter == 1 ? left : filter == 2 ? up : filter == 3 ? (left + up) / 2 : filter == 4 ? Paeth(left, up, upLeft) : 0;
						row[i] = (byte)(row[i] + predictor);
					}
					Array.Copy(row, 0, pixels, y * stride, stride);
					byte[] swap = previous;
					previous = row;
					row = swap;
				}
			}
			tex.Resize(w, h);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int s0 = Sample(pixels, y * stride, x * channels, depth);
					Color32 c;
					switch (colorType)
					{
						case 2:
							c = new Color32((byte)s0, (byte)Sample(pixels, y * stride, x * 3 + 1, depth), (byte)Sample(pixels, y * stride, x * 3 + 2, depth), 255);
							break;
						case 3:
							c = new Color32(palette[s0 * 3], palette[s0 * 3 + 1], palette[s0 * 3 + 2], paletteAlpha != null && s0 < paletteAlpha.Length ? paletteAlpha[s0] : (byte)255);
							break;
						case 4:
							c = new Color32((byte)s0, (byte)s0, (byte)s0, (byte)Sample(pixels, y * stride, x * 2 + 1, depth));
							break;
						case 6:
							c = new Color32((byte)s0, (byte)Sample(pixels, y * stride, x * 4 + 1, depth), (byte)Sample(pixels, y * stride, x * 4 + 2, depth), (byte)Sample(pixels, y * stride, x * 4 + 3, depth));
							break;
						default:
							int g = depth < 8 ? s0 * 255 / ((1 << depth) - 1) : s0;
							c = new Color32((byte)g, (byte)g, (byte)g, 255);
							break;
					}
					tex.m_Pixels[(h - 1 - y) * w + x] = c;
				}
			}
			return true;
		}

		/// <summary>
		/// Sample number index of a row; 16-bit samples give their high byte.
		/// </summary>
		private static int Sample(byte[] pixels, int rowStart, int index, int depth)
		{
			if (depth == 8)
			{
				return pixels[rowStart + index];
			}
			if (depth == 16)
			{
				return pixels[rowStart + index * 2];
			}
			int bit = index * depth;
			return (pixels[rowStart + bit / 8] >> (8 - depth - bit % 8)) & ((1 << depth) - 1);
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		private static int ReadInt(byte[] data, int pos)
		{
			return (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
		}

		private static void WriteInt(byte[] data, int pos, int value)
		{
			data[pos] = (byte)(value >> 24);
			data[pos + 1] = (byte)(value >> 16);
			data[pos + 2] = (byte)(value >> 8);
			data[pos + 3] = (byte)value;
		}

		private static void WriteChunk(Stream stream, string type, byte[] body)
		{
			byte[] chunk = new byte[12 + body.Length];
			WriteInt(chunk, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Array.Copy(body, 0, chunk, 8, body.Length);
			WriteInt(chunk, 8 + body.Length, (int)Crc(chunk, 4, 4 + body.Length));
			stream.Write(chunk, 0, chunk.Length);
		}

		private static uint Crc(byte[] data, int start, int length)
		{
			if (s_CrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				s_CrcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + length; i++)
			{
				crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
