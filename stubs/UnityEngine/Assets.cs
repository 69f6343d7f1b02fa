// Stands in for Unity's assets and what shows or sounds them: Resources.Load from files under
// Application.dataPath/Resources, TextAsset, Texture/Texture2D, AudioClip/AudioSource, Material,
// Renderer, Light, Camera, RenderSettings, GUITexture, ParticleSystem. Their state is kept, nothing renders
// or sounds; an AudioSource is playing from Play to Stop.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A registered prefab, else the file Resources/<path>.<ext> as the asset its extension makes;
		// null when nothing of that type is there.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (Host.s_prefabs.TryGetValue(path, out found)) return systemTypeInstance.IsInstanceOfType(found) ? found : null;
			string full = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				Object asset = null;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".xml": case ".txt": case ".bytes": case ".json": asset = new TextAsset(File.ReadAllBytes(file)); break;
					case ".png": case ".jpg": asset = new Texture2D(File.ReadAllBytes(file)); break;
					case ".wav": case ".ogg": case ".mp3": asset = new AudioClip(); break;
				}
				if (asset == null || !systemTypeInstance.IsInstanceOfType(asset)) continue;
				asset.name = Path.GetFileNameWithoutExtension(file);
				return asset;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;
		internal TextAsset(byte[] data) { m_bytes = data; }
		public string text { get { return new StreamReader(new MemoryStream(m_bytes), true).ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D(byte[] data) { LoadImage(data); }
		// Only a PNG's size is read (its IHDR chunk); nothing is drawn.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		// Nothing is drawn, so reading the screen leaves the texture's pixels black.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		// A PNG (8-bit RGB) of the texture's size, every pixel black.
		public byte[] EncodeToPNG()
		{
			MemoryStream rows = new MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(rows, System.IO.Compression.CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3], 0, 1 + width * 3);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			PngChunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width,
				(byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 });
			PngChunk(png, "IDAT", rows.ToArray());
			PngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void PngChunk(MemoryStream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			crc = ~crc;
			png.Write(new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
			png.Write(body, 0, body.Length);
			png.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
		}
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material m_own;
		// Like Unity, the first use makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_own == null)
				{
					m_own = new Material();
					if (sharedMaterial != null) { m_own.color = sharedMaterial.color; m_own.mainTexture = sharedMaterial.mainTexture; }
					sharedMaterial = m_own;
				}
				return m_own;
			}
		}
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Scene())
					if (go.tag == "MainCamera") { Camera c = go.camera; if (c && c.enabled) return c; }
				return null;
			}
		}

		// Plain perspective projection onto the screen (pixels, y up; z = distance along the view).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.InverseTransformDirection(position - transform.position);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			if (Math.Abs(v.z) < 1e-6f) v.z = 1e-6f;
			return new Vector3(Screen.width * 0.5f + v.x * f / v.z, Screen.height * 0.5f + v.y * f / v.z, v.z);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogStartDistance, fogEndDistance, fogDensity;
		public static Color fogColor;
		static RenderSettings() { Reset(); }
		internal static void Reset()
		{
			fog = false;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			fogDensity = 0.01f;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
	}
}
