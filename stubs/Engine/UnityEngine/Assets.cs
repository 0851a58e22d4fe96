// Stand-in for the UnityEngine asset types Sprite, Texture, Texture2D, AudioClip, Material, Shader,
// Font and RuntimeAnimatorController (Unity engine is not available here). Blank placeholders
// that hold what the code reads.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public void Apply() { }

		// Takes the size from a PNG header; other image data keeps the current size.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[12] == (byte)'I' && data[13] == (byte)'H')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		// A valid PNG of this size, every pixel transparent.
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int i = 0; i < h; i++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Be(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint c = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				c ^= b[i];
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			Be(b, 8 + data.Length, (int)~c);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
		Texture2D tex;
		Rect? r;
		Vector2? p;

		public Texture2D texture { get { return tex ?? (tex = new Texture2D()); } set { tex = value; } }
		// Pixel rectangle in the texture; by default the whole texture.
		public Rect rect { get { return r ?? new Rect(0, 0, texture.width, texture.height); } set { r = value; } }
		public Rect textureRect { get { return rect; } }
		// In pixels from the rect's corner; by default its centre.
		public Vector2 pivot { get { return p ?? rect.size / 2f; } set { p = value; } }
		public Vector4 border { get; set; }

		// Texture coordinates of the corners: top-left, top-right, bottom-left, bottom-right.
		public Vector2[] uv
		{
			get
			{
				Rect q = textureRect;
				float w = texture.width, h = texture.height;
				return new Vector2[] { new Vector2(q.xMin / w, q.yMax / h), new Vector2(q.xMax / w, q.yMax / h),
					new Vector2(q.xMin / w, q.yMin / h), new Vector2(q.xMax / w, q.yMin / h) };
			}
		}
	}

	public class AudioClip : Object
	{
		// Seconds; a placeholder clip lasts one second.
		public float length { get; set; } = 1f;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Font : Object { }

	public class RuntimeAnimatorController : Object { }
}
