// Stand-in for the Unity engine (textures): Texture, Texture2D and RenderTexture keep their pixels in memory; PNG is encoded and decoded for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		ARGB4444 = 5,
	}

	// Pixels are kept bottom row first, as the engine numbers them.
	public class Texture : Object
	{
		protected Color[] m_pixels = new Color[0];
		protected int m_width, m_height;

		public int width => m_width;
		public int height => m_height;

		protected void Resize(int w, int h)
		{
			m_width = Math.Max(w, 0);
			m_height = Math.Max(h, 0);
			m_pixels = new Color[m_width * m_height];
		}

		internal Color PixelAt(int x, int y) =>
			x >= 0 && y >= 0 && x < m_width && y < m_height ? m_pixels[y * m_width + x] : new Color(0f, 0f, 0f, 0f);
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		/// <summary>
		/// mipmap and linear are ignored here: one level of pixels is kept, and no colour-space
		/// difference is modelled.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.format = format;
			Resize(width, height);
		}

		public TextureFormat format { get; private set; }

		private Color Stored(Color c) => format == TextureFormat.RGB24 ? new Color(c.r, c.g, c.b, 1f) : c;

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = Stored(color);
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != m_pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture");
			for (int i = 0; i < colors.Length; i++) m_pixels[i] = Stored(colors[i]);
		}

		/// <summary>
		/// There is nothing to upload here, because SetPixel and SetPixels already change what
		/// PixelAt and EncodeToPNG read, whereas in Unity changes reach the GPU only after Apply.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		// Copies the rectangle of RenderTexture.active (nothing active: the screen, blank) to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					SetPixel(destX + x, destY + y, src != null ? src.PixelAt(sx + x, sy + y) : new Color(0f, 0f, 0f, 1f));
		}

		public byte[] EncodeToPNG() => Png.Encode(m_width, m_height, m_pixels);

		// Takes the size of the image; false (and the texture unchanged) for what is no PNG.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			// Only PNG with 8 bits per channel and no interlacing is read here, whereas Unity's
			// LoadImage also accepts JPG.
			Color[] px = Png.Decode(data, out w, out h);
			if (px == null) return false;
			m_width = w;
			m_height = h;
			m_pixels = px;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		private static readonly List<RenderTexture> s_pool = new List<RenderTexture>();

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.depth = depth;
			this.format = format;
			Resize(width, height);
		}

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public bool Create() => true;
		public void Release() { }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			RenderTexture rt = s_pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
			if (rt == null) return new RenderTexture(width, height, depthBuffer, format);
			s_pool.Remove(rt);
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !s_pool.Contains(temp)) s_pool.Add(temp);
		}
	}

	// PNG as the specification writes it: 8-bit RGBA out; 8-bit grey, grey+alpha, RGB, RGBA and palette in (not interlaced).
	internal static class Png
	{
		private static readonly byte[] s_signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static readonly uint[] s_crcTable = MakeCrcTable();

		private static uint[] MakeCrcTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		private static uint Crc(byte[] type, byte[] data)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in type) c = s_crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			foreach (byte b in data) c = s_crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}

		private static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

		public static byte[] Encode(int w, int h, Color[] pixels)
		{
			var raw = new byte[h * (w * 4 + 1)];
			int o = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[o++] = 0; // filter: none
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					raw[o++] = ToByte(c.r); raw[o++] = ToByte(c.g); raw[o++] = ToByte(c.b); raw[o++] = ToByte(c.a);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(s_signature, 0, s_signature.Length);
			var ihdr = new byte[13];
			PutBE(ihdr, 0, (uint)w); PutBE(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4];
			PutBE(len, 0, (uint)data.Length);
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(len, 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			PutBE(len, 0, Crc(t, data));
			s.Write(len, 0, 4);
		}

		private static void PutBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		private static uint GetBE(byte[] b, int at) => (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);

		public static Color[] Decode(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null || data.Length < 8) return null;
			for (int i = 0; i < 8; i++) if (data[i] != s_signature[i]) return null;
			int colorType = -1, bitDepth = 0, interlace = 0;
			byte[] palette = null, trns = null;
			var idat = new MemoryStream();
			int p = 8;
			while (p + 8 <= data.Length)
			{
				int len = (int)GetBE(data, p);
				string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				int body = p + 8;
				if (len < 0 || body + len > data.Length) return null;
				if (type == "IHDR")
				{
					w = (int)GetBE(data, body); h = (int)GetBE(data, body + 4);
					bitDepth = data[body + 8]; colorType = data[body + 9]; interlace = data[body + 12];
				}
				else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, body, palette, 0, len); }
				else if (type == "tRNS") { trns = new byte[len]; Array.Copy(data, body, trns, 0, len); }
				else if (type == "IDAT") idat.Write(data, body, len);
				else if (type == "IEND") break;
				p = body + len + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (channels == 0 || bitDepth != 8 || interlace != 0 || w <= 0 || h <= 0) return null;
			int stride = w * channels;
			var raw = new byte[h * (stride + 1)];
			idat.Position = 0;
			using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0, n;
				while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
				if (read < raw.Length) return null;
			}
			var cur = new byte[stride];
			var prev = new byte[stride];
			var px = new Color[w * h];
			for (int row = 0; row < h; row++)
			{
				int f = raw[row * (stride + 1)];
				Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int pred = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
					cur[i] = (byte)(cur[i] + pred);
				}
				int y = h - 1 - row;
				for (int x = 0; x < w; x++)
				{
					int i = x * channels;
					byte r, g, bl, al = 255;
					switch (colorType)
					{
						case 0: r = g = bl = cur[i]; break;
						case 4: r = g = bl = cur[i]; al = cur[i + 1]; break;
						case 2: r = cur[i]; g = cur[i + 1]; bl = cur[i + 2]; break;
						case 3:
							int k = cur[i];
							if (palette == null || k * 3 + 2 >= palette.Length) return null;
							r = palette[k * 3]; g = palette[k * 3 + 1]; bl = palette[k * 3 + 2];
							if (trns != null && k < trns.Length) al = trns[k];
							break;
						default: r = cur[i]; g = cur[i + 1]; bl = cur[i + 2]; al = cur[i + 3]; break;
					}
					px[y * w + x] = new Color(r / 255f, g / 255f, bl / 255f, al / 255f);
				}
				var t = prev; prev = cur; cur = t;
			}
			return px;
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
	}
}
