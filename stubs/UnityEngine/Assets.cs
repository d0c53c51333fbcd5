// Stand-in for Unity's asset types (engine stand-in): TextAsset, Texture/Texture2D (pixels in memory, PNG read/write), Sprite,
// AssetBundle and ScriptableObject. No GPU: textures are plain Color arrays; art without a file is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps texture pixels as a Color array stored bottom row first. Png converts between that
	/// array and PNG bytes. It writes one zlib-compressed IDAT of 8-bit RGBA rows, each with filter
	/// byte 0. It reads 8-bit grey, grey-alpha, RGB or RGBA images by undoing the five row filters.
	/// AssetBundle caches one placeholder per type and name, which it gets from
	/// Resources.MakeAsset.
	/// </summary>
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
		/// UTF-8 text without a byte-order mark.
		public string text { get { string s = Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
		public override string ToString() { return text; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		protected int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub: the texture always holds Color
		/// pixels, unlike Unity, which stores the requested format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		void Resize(int width, int height) { w = width; h = height; pixels = new Color[Math.Max(0, width * height)]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: block out of range or too few colors");
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, pixels, (y + j) * w + x, blockWidth);
		}
		/// Reads from the screen; there is no rendered screen, so the area reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					if (destX + i < w && destY + j < h) pixels[(destY + j) * w + destX + i] = Color.black;
		}
		/// <summary>
		/// Does nothing in this stub, as there is no GPU; in Unity, Apply uploads the changed
		/// pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		/// Loads a PNG (8-bit grey/RGB/RGBA, non-interlaced); anything else leaves an 8x8 texture and returns false, as in Unity.
		public bool LoadImage(byte[] data)
		{
			// JPEG data, which Unity's LoadImage also decodes, returns false in this stub.
			if (Png.Decode(data, out int width, out int height, out Color[] px)) { w = width; h = height; pixels = px; return true; }
			Resize(8, 8);
			return false;
		}
		public byte[] EncodeToPNG() { return Png.Encode(w, h, pixels); }
	}

	static class Png
	{
		static readonly byte[] Sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;
		static uint Crc(byte[] b, int off, int len)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; crcTable[n] = c; }
			}
			uint r = 0xFFFFFFFF;
			for (int i = off; i < off + len; i++) r = crcTable[(r ^ b[i]) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFF;
		}
		static int BE(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] c = new byte[data.Length + 4];
			Encoding.ASCII.GetBytes(type, 0, 4, c, 0);
			data.CopyTo(c, 4);
			byte[] len = BitConverter.GetBytes(data.Length), crc = BitConverter.GetBytes(Crc(c, 0, c.Length));
			Array.Reverse(len); Array.Reverse(crc);
			s.Write(len, 0, 4); s.Write(c, 0, c.Length); s.Write(crc, 0, 4);
		}
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		// Unity textures are stored bottom row first; PNG rows are top first.
		public static byte[] Encode(int w, int h, Color[] px)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++) { Color c = px[y * w + x]; z.WriteByte(B(c.r)); z.WriteByte(B(c.g)); z.WriteByte(B(c.b)); z.WriteByte(B(c.a)); }
				}
			byte[] ihdr = { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 };
			MemoryStream o = new MemoryStream();
			o.Write(Sig, 0, 8);
			Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", raw.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		public static bool Decode(byte[] d, out int w, out int h, out Color[] px)
		{
			w = h = 0; px = null;
			if (d == null || d.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (d[i] != Sig[i]) return false;
			w = BE(d, 16); h = BE(d, 20);
			int depth = d[24], type = d[25], interlace = d[28];
			int bpp = type == 0 ? 1 : type == 2 ? 3 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (depth != 8 || bpp == 0 || interlace != 0 || w <= 0 || h <= 0) return false;
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= d.Length;)
			{
				int len = BE(d, p); string t = Encoding.ASCII.GetString(d, p + 4, 4);
				if (t == "IDAT") idat.Write(d, p + 8, len);
				p += len + 12;
			}
			byte[] raw;
			try { using (ZLibStream z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress)) { MemoryStream m = new MemoryStream(); z.CopyTo(m); raw = m.ToArray(); } }
			catch (InvalidDataException) { return false; }
			int stride = w * bpp;
			if (raw.Length < h * (stride + 1)) return false;
			byte[] prev = new byte[stride], cur = new byte[stride];
			px = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int f = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int pr = a + b - c, pa = Math.Abs(pr - a), pb = Math.Abs(pr - b), pc = Math.Abs(pr - c);
					int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * bpp;
					Color col = bpp == 1 ? new Color(cur[o] / 255f, cur[o] / 255f, cur[o] / 255f, 1f)
						: bpp == 2 ? new Color(cur[o] / 255f, cur[o] / 255f, cur[o] / 255f, cur[o + 1] / 255f)
						: new Color(cur[o] / 255f, cur[o + 1] / 255f, cur[o + 2] / 255f, bpp == 4 ? cur[o + 3] / 255f : 1f);
					px[(h - 1 - y) * w + x] = col;
				}
				byte[] tmp = prev; prev = cur; cur = tmp;
			}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		internal static Sprite FromTexture(Texture2D texture) { return new Sprite { texture = texture }; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
	}

	/// A bundle of named assets, all blank placeholders; an asset is named, as in Unity, by its file name without the extension.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		/// Stand-in helper: a bundle of blank placeholder assets.
		public AssetBundle(string name) { this.name = name; }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			o = Resources.MakeAsset(Path.GetFileNameWithoutExtension(name), type, null);
			if (o != null) cache[key] = o;
			return o;
		}
	}
}
