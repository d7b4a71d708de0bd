// Stand-in for Unity's rendering and physics classes (Camera, Renderer, Material, Shader, textures, GL, Gizmos, GUI,
// Collider, Physics): plain, written from this project's callers. Nothing is drawn: a frame is blank (black), and these
// classes hold their values; GUI's button and text field answer the frame's input. Camera projects and Physics casts
// rays as Unity defines them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;
		internal float orthographicSize = 5f;
		public bool isOrthoGraphic;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Unity works aspect out from the viewport's pixel size unless it is set; this stub keeps
		/// a fixed 16:9 that changing rect or the screen does not touch.
		/// </summary>
		public float aspect = 16f / 9f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		Rect PixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// The ray from the camera through a screen point, with the camera's projection and viewport.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Rect r = PixelRect;
			float nx = (p.x - r.x) / r.width * 2 - 1, ny = (p.y - r.y) / r.height * 2 - 1;
			if (isOrthoGraphic)
			{
				Vector3 o = transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
				return new Ray(o, transform.forward);
			}
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * h * aspect, ny * h, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Rect r = PixelRect;
			float nx, ny;
			if (isOrthoGraphic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
			else
			{
				float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				nx = v.x / (v.z * h * aspect); ny = v.y / (v.z * h);
			}
			return new Vector3(r.x + (nx + 1) * 0.5f * r.width, r.y + (ny + 1) * 0.5f * r.height, v.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material((Shader)null);
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, float> m_Globals = new Dictionary<string, float>();
		/// <summary>
		/// Unity's Shader.Find gives null for a shader it does not know; this stub gives a new
		/// Shader for any name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalFloat(string property, float value) { m_Globals[property] = value; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) { shader = new Shader { name = contents }; }
		/// <summary>
		/// Always 1 here, where Unity counts the shader's passes; SetPass likewise always reports
		/// success.
		/// </summary>
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return true; }
		public void SetColor(string property, Color c) { m_Values[property] = c; }
		public void SetTexture(string property, Texture t) { m_Values[property] = t; }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored, and Create allocates nothing here; it only returns true.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public bool Create() { return true; }
	}

	public class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Unlike Unity, where a movie that does not loop stops playing at its end, isPlaying here
		/// stays true once Play is called, and loop is never read.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		readonly bool m_Mipmap;

		/// <summary>
		/// The format argument is ignored: pixels are kept as Color with alpha, and EncodeToPNG
		/// writes RGB without it, where Unity writes alpha for RGBA32.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_Mipmap = mipmap;
			m_Pixels = new Color[width * height];
		}

		// The screen is blank: what is read from it is black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					m_Pixels[(destY + y) * width + destX + x] = Color.black;
		}

		public void Apply() { }

		// A mip level is the texture halved that many times, each pixel the mean of the block it covers.
		public Color[] GetPixels(int miplevel = 0)
		{
			if (!m_Mipmap) miplevel = 0;
			int s = 1 << miplevel, w = Math.Max(1, width >> miplevel), h = Math.Max(1, height >> miplevel);
			Color[] result = new Color[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color sum = new Color(0, 0, 0, 0);
					int n = 0;
					for (int yy = y * s; yy < Math.Min(height, (y + 1) * s); yy++)
						for (int xx = x * s; xx < Math.Min(width, (x + 1) * s); xx++, n++)
						{
							Color c = m_Pixels[yy * width + xx];
							sum = new Color(sum.r + c.r, sum.g + c.g, sum.b + c.b, sum.a + c.a);
						}
					result[y * w + x] = n == 0 ? sum : new Color(sum.r / n, sum.g / n, sum.b / n, sum.a / n);
				}
			return result;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }

		// A PNG of 8-bit RGB, rows bottom-up as Unity keeps them.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = m_Pixels[y * width + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads back a PNG of 8-bit RGB or RGBA (as EncodeToPNG writes) and takes its size.
		public bool LoadImage(byte[] data)
		{
			// Only PNG is read here, where Unity's LoadImage also takes JPG; other input gives
			// false and leaves the texture as it was.
			if (data.Length < 33 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			int w = ReadInt(data, 16), h = ReadInt(data, 20), bpp = data[25] == 6 ? 4 : 3;
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length; p += ReadInt(data, p) + 12)
				if (data[p + 4] == 'I' && data[p + 5] == 'D' && data[p + 6] == 'A' && data[p + 7] == 'T')
					idat.Write(data, p + 8, ReadInt(data, p));
			idat.Position = 0;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
			byte[] b = raw.ToArray();
			int stride = w * bpp;
			byte[] prev = new byte[stride], row = new byte[stride];
			width = w; height = h;
			m_Pixels = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = b[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? row[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int pred = filter == 1 ? a : filter == 2 ? up : filter == 3 ? (a + up) / 2 : filter == 4 ? Paeth(a, up, c) : 0;
					row[i] = (byte)(b[y * (stride + 1) + 1 + i] + pred);
				}
				for (int x = 0; x < w; x++)
					m_Pixels[(h - 1 - y) * w + x] = new Color(row[x * bpp] / 255f, row[x * bpp + 1] / 255f, row[x * bpp + 2] / 255f, bpp == 4 ? row[x * bpp + 3] / 255f : 1);
				byte[] t = prev; prev = row; row = t;
			}
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
		static int ReadInt(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
		static void WriteInt(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(len, 0, (int)~crc);
			s.Write(len);
		}
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		// GUI rects count y from the top of the screen: a button is pressed in the frame the mouse goes down inside it.
		public static bool Button(Rect position, string text)
		{
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.GetMouseButtonDown(0) && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}

		// The text with what was typed this frame; a backspace takes the last character off.
		public static string TextField(Rect position, string text)
		{
			foreach (char c in Input.inputString)
				text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			return text;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
		/// <summary>
		/// Always false here, so a GUILayout button can never be clicked, unlike GUI.Button above,
		/// which answers the frame's input.
		/// </summary>
		public static bool Button(string text) { return false; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
	}

	// A collider's bounds are the unit cube of its transform: centred on its position, sized by its scale.
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshCollider : Collider { }

	public static class Physics
	{
		// The nearest enabled collider of an active object whose bounds the ray enters within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled && c.bounds.IntersectRay(ray, out float d) && d <= distance && d < hit.distance)
					hit = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
			return hit.collider != null;
		}
	}

	public class AudioListener : Behaviour { }
}
