// Stand-in for the Unity engine's asset loader (the host is not rebuilt): reads the game's resource folder,
// Resources/ at the repository root. A .txt file is a TextAsset, a .png a Texture2D, a .wav an AudioClip;
// an asset's name is its file name less the last extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static string s_root;

		/// <summary>The resource folder: the nearest Resources/ above the working or program folder.</summary>
		public static string Root
		{
			get { return s_root ?? (s_root = Find(Directory.GetCurrentDirectory()) ?? Find(AppContext.BaseDirectory)); }
		}

		private static string Find(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent) {
				string r = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(r)) return r;
			}
			return null;
		}

		/// <summary>The asset at path (folders and name, no extension), or null.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir)) {
				if (Path.GetFileNameWithoutExtension(f) == name) return Read(f);
			}
			return null;
		}

		/// <summary>Every asset in the folder at path and below it.</summary>
		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Root, path);
			List<Object> all = new List<Object>();
			if (Directory.Exists(dir)) {
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files) {
					Object o = Read(f);
					if (o != null) all.Add(o);
				}
			}
			return all.ToArray();
		}

		private static Object Read(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant()) {
			case ".txt":
				return new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8) };
			case ".png": {
				byte[] b = File.ReadAllBytes(file);
				return new Texture2D { name = name, width = BigEndian(b, 16), height = BigEndian(b, 20) };
			}
			case ".wav":
				return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
			}
			return null;
		}

		private static int BigEndian(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		/// <summary>Seconds of sound: the data chunk's size over the format chunk's byte rate.</summary>
		private static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= b.Length; ) {
				string id = Encoding.ASCII.GetString(b, at, 4);
				int size = BitConverter.ToInt32(b, at + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				at += 8 + size + (size & 1);
			}
			return 0f;
		}
	}
}
