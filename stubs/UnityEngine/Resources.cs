// Part of the stand-in for the game engine: Resources.Load (files under <app folder>/Resources), TextAsset,
// WWW (file:// reads only, done when polled) and WWWForm.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset(string text) => m_Bytes = Encoding.UTF8.GetBytes(text);
		internal TextAsset(byte[] bytes) => m_Bytes = bytes;
		public string text => Resources.Decode(m_Bytes);
	}

	public static class Resources
	{
		private static readonly string[] s_Extensions = { ".txt", ".xml", ".csv", ".json", ".bytes", ".wav", ".ogg", ".png" };

		// path is relative to the Resources folder, without extension; null when no such file.
		public static Object Load(string path)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string ext in s_Extensions)
			{
				string file = basePath + ext;
				if (!File.Exists(file))
				{
					continue;
				}
				byte[] data = File.ReadAllBytes(file);
				Object result;
				if (ext == ".wav")
				{
					result = new AudioClip { length = WavLength(data) };
				}
				else if (ext == ".ogg")
				{
					result = new AudioClip { length = OggLength(data) };
				}
				else if (ext == ".png")
				{
					result = LoadTexture(data) ?? new Texture2D(2, 2);
				}
				else
				{
					result = new TextAsset(data);
				}
				result.name = Path.GetFileName(path);
				return result;
			}
			return null;
		}

		internal static string Decode(byte[] data)
		{
			using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		// A new texture made from the PNG; null when the data is not a PNG.
		internal static Texture2D LoadTexture(byte[] data)
		{
			Texture2D tex = new Texture2D(2, 2);
			return tex.LoadImage(data) ? tex : null;
		}

		// Seconds = size of the "data" chunk / byte rate of the "fmt " chunk.
		private static float WavLength(byte[] d)
		{
			if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE")
			{
				return 0f;
			}
			int byteRate = 0;
			int pos = 12;
			while (pos + 8 <= d.Length)
			{
				string id = Encoding.ASCII.GetString(d, pos, 4);
				int size = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(pos + 4));
				if (id == "fmt " && pos + 20 <= d.Length)
				{
					byteRate = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(pos + 16));
				}
				else if (id == "data" && byteRate > 0)
				{
					return Math.Min(size, d.Length - pos - 8) / (float)byteRate;
				}
				pos += 8 + size + (size & 1);
			}
			return 0f;
		}

		// Seconds = granule position of the last page / sample rate of the identification header.
		private static float OggLength(byte[] d)
		{
			int rate = 0;
			for (int i = 0; i + 16 <= d.Length && i < 256; i++)
			{
				if (d[i] == 1 && Encoding.ASCII.GetString(d, i + 1, 6) == "vorbis")
				{
					rate = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(i + 12));
					break;
				}
			}
			for (int i = d.Length - 14; i >= 0 && rate > 0; i--)
			{
				if (d[i] == (byte)'O' && Encoding.ASCII.GetString(d, i, 4) == "OggS")
				{
					return BinaryPrimitives.ReadInt64LittleEndian(d.AsSpan(i + 6)) / (float)rate;
				}
			}
			return 0f;
		}
	}

	// Reads a file:// URL; other URLs get nothing (no network in the stand-in). The read is not done at construction:
	// the request finishes the first time it is polled (isDone, or a frame after a coroutine yields it).
	public class WWW
	{
		private readonly string m_Path;
		private byte[] m_Bytes;
		private bool m_Done;

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				m_Path = OperatingSystem.IsWindows() ? path.TrimStart('/') : "/" + path.TrimStart('/');
			}
		}

		public bool isDone
		{
			get
			{
				if (!m_Done && m_Path != null && File.Exists(m_Path))
				{
					m_Bytes = File.ReadAllBytes(m_Path);
				}
				m_Done = true;
				return true;
			}
		}

		// A new texture made from the downloaded PNG, null when there is none; before the request is done, a blank 8x8 image.
		public Texture2D textureNonReadable => m_Done ? Resources.LoadTexture(m_Bytes) : new Texture2D(8, 8);
	}

	// Form fields and files; the stand-in sends nothing, so the form keeps nothing.
	public class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
		}
	}
}
