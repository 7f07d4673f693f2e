// Stand-in for UnityEngine.Resources and TextAsset: loads text, prefabs, sounds and images from the Resources folder next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		// Loaded assets by file, so a path loads the same object each time as in Unity; prefabs by path.
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".prefab"))
			{
				GameObject go;
				if (!prefabs.TryGetValue(path, out go)) go = Prefabs.LoadTemplate(path, file + ".prefab", prefabs);
				if (type.IsInstanceOfType(go)) return go;
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			foreach (string ext in new[] { ".json", ".txt", ".bytes", ".wav", ".mp3", ".ogg", ".png", ".jpg" })
			{
				Object asset;
				if (!File.Exists(file + ext)) continue;
				if (!assets.TryGetValue(file + ext, out asset))
				{
					byte[] b = File.ReadAllBytes(file + ext);
					string name = Path.GetFileName(path);
					// Sound files give an AudioClip that carries only its name and none of the
					// file's audio data, unlike Unity, whose loaded clip holds the decoded sound.
					if (ext == ".png" || ext == ".jpg")
					{
						var t = new Texture2D(2, 2) { name = name };
						t.LoadImage(b);
						asset = t;
					}
					else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") asset = new AudioClip { name = name };
					else asset = new TextAsset { name = name, bytes = b, text = Encoding.UTF8.GetString(b) };
					assets[file + ext] = asset;
				}
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		internal static void ClearCache() { assets.Clear(); prefabs.Clear(); }
	}
}
