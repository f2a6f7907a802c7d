// Stand-in for the Unity engine: Texture, Texture2D, TextureFormat, Sprite and Material.
// Nothing is drawn: there is no screen image, so ReadPixels reads black. A Texture2D keeps its
// pixels in memory and EncodeToPNG writes them as a real PNG file image.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width
		{
			get { return m_Width; }
		}

		public virtual int height
		{
			get { return m_Height; }
		}
	}

	public class Texture2D : Texture
	{
		private readonly TextureFormat format;
		private Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		private void Resize(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			pixels = new Color32[m_Width * m_Height];
		}

		/// <summary>
		/// Copies a rectangle of the screen into the texture at (destX, destY). The screen is never
		/// drawn, so the copied pixels are opaque black.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = Mathf.RoundToInt(source.width);
			int h = Mathf.RoundToInt(source.height);
			Color32 black = new Color32(0, 0, 0, 255);
			for (int y = Math.Max(0, destY); y < Math.Min(m_Height, destY + h); y++)
			{
				for (int x = Math.Max(0, destX); x < Math.Min(m_Width, destX + w); x++)
					pixels[y * m_Width + x] = black;
			}
		}

		/// <summary>Uploads the pixels to the graphics card; there is none.</summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Takes the size of a PNG or JPEG image; false (and the texture unchanged) when the data
		/// is neither. The picture itself is not decoded: nothing is drawn.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadImageSize(data, out w, out h))
				return false;
			Resize(w, h);
			return true;
		}

		private static bool ReadImageSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null)
				return false;
			// PNG: the signature, then the IHDR chunk with width and height (big-endian).
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = BigEndian(data, 16);
				h = BigEndian(data, 20);
				return w > 0 && h > 0;
			}
			// JPEG: walk the segments to a start-of-frame marker, which holds height and width.
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int size = (data[i + 2] << 8) | data[i + 3];
					bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (frame)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + size;
				}
			}
			return false;
		}

		private static int BigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		#region PNG

		/// <summary>The pixels as a PNG image (RGB, or RGBA for a texture with alpha).</summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] raw = new byte[m_Height * (1 + m_Width * channels)];
			int o = 0;
			// PNG rows run top to bottom; texture row 0 is the bottom one.
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw[o++] = 0;
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = pixels[y * m_Width + x];
					raw[o++] = c.r;
					raw[o++] = c.g;
					raw[o++] = c.b;
					if (alpha)
						raw[o++] = c.a;
				}
			}

			byte[] compressed;
			using (MemoryStream zipped = new MemoryStream())
			{
				using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Fastest, true))
					z.Write(raw, 0, raw.Length);
				compressed = zipped.ToArray();
			}

			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
				byte[] header = new byte[13];
				PutBigEndian(header, 0, m_Width);
				PutBigEndian(header, 4, m_Height);
				header[8] = 8;
				header[9] = (byte)(alpha ? 6 : 2);
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				body[i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, body, 4, data.Length);
			byte[] number = new byte[4];
			PutBigEndian(number, 0, data.Length);
			png.Write(number, 0, 4);
			png.Write(body, 0, body.Length);
			PutBigEndian(number, 0, (int)Crc32(body));
			png.Write(number, 0, 4);
		}

		private static void PutBigEndian(byte[] data, int offset, int value)
		{
			data[offset] = (byte)(value >> 24);
			data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8);
			data[offset + 3] = (byte)value;
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return ~crc;
		}

		#endregion
	}

	/// <summary>A rectangle of a texture, as drawn by Image and SpriteRenderer.</summary>
	public class Sprite : Object
	{
		internal Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		/// <summary>The sprite's area of its texture, in pixels.</summary>
		public Rect rect { get; private set; }

		/// <summary>The pivot, in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get; private set; }

		/// <summary>A sprite of the rect of the texture; the pivot is given from 0 to 1 of the rect.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return sprite;
		}
	}

	public class Material : Object
	{
		internal Material()
		{
		}
	}
}
