// Part of the stand-in for the game engine: textures (PNG encode of the texture's pixels, PNG size read),
// render textures, materials, the immediate-mode GUI state, Screen and RenderSettings. Nothing is drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;
		public int width => m_Width;
		public int height => m_Height;
	}

	public class Texture2D : Texture
	{
		private byte[] m_Pixels;
		private byte[] m_LoadedPng;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) => SetSize(width, height);

		private void SetSize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new byte[width * height * 4];
			m_LoadedPng = null;
		}

		// Copies from the active render target; the stand-in draws nothing there, so the area becomes opaque black.
		// A rectangle beyond the active render texture is an error: it is logged and nothing is read.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture target = RenderTexture.active;
			if (target != null && (source.x + source.width > target.width || source.y + source.height > target.height))
			{
				Debug.LogError("Trying to read pixels out of bounds");
				return;
			}
			m_LoadedPng = null;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int px = destX + x;
					int py = destY + y;
					if (px >= 0 && py >= 0 && px < m_Width && py < m_Height)
					{
						int i = (py * m_Width + px) * 4;
						m_Pixels[i] = 0;
						m_Pixels[i + 1] = 0;
						m_Pixels[i + 2] = 0;
						m_Pixels[i + 3] = 255;
					}
				}
			}
		}

		// Nothing is drawn, so there is nothing to upload.
		public void Apply()
		{
		}

		// A PNG of the texture's size and pixels (an image given to LoadImage comes back as it was).
		public byte[] EncodeToPNG()
		{
			if (m_LoadedPng != null)
			{
				return (byte[])m_LoadedPng.Clone();
			}
			return Png.Encode(m_Width, m_Height, m_Pixels);
		}

		// Takes the size from the PNG header; false (texture unchanged) when the data is not a PNG.
		public bool LoadImage(byte[] data)
		{
			if (!Png.ReadSize(data, out int w, out int h))
			{
				return false;
			}
			SetSize(w, h);
			m_LoadedPng = (byte[])data.Clone();
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Texture mainTexture { get; set; }

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		// A colour never set reads as the shaders' default, white.
		public Color GetColor(string propertyName) => m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		public void SetColor(string propertyName, Color color) => m_Colors[propertyName] = color;
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		Repaint = 7,
		Layout = 8
	}

	// The engine sets Event.current to a Repaint event while it calls OnGUI.
	public class Event
	{
		public EventType type { get; set; }

		public static Event current { get; internal set; }
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			// The stand-in has no screen: drawing leaves no trace.
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}
	}

	public struct Resolution
	{
		public int width;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
		public static float dpi => 0f;
		public static Resolution currentResolution => new Resolution { width = width };
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	// 8-bit RGBA PNG writer and header reader.
	internal static class Png
	{
		private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static uint[] s_CrcTable;

		internal static byte[] Encode(int width, int height, byte[] rgba)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					z.Write(rgba, y * width * 4, width * 4);
				}
			}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(0), width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(s_Signature);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		internal static bool ReadSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(s_Signature) || Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
			{
				return false;
			}
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
			s.Write(buf);
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
			data.CopyTo(typed, 4);
			s.Write(typed);
			BinaryPrimitives.WriteUInt32BigEndian(buf, Crc32(typed));
			s.Write(buf);
		}

		private static uint Crc32(byte[] bytes)
		{
			if (s_CrcTable == null)
			{
				s_CrcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					s_CrcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in bytes)
			{
				crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
