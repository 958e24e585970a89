// Stands in for the Unity engine: Resources.Load from the Resources folder (the one at the top of the checkout, or the folder
// the host sets through Engine.ResourcesPath) and TextAsset. A file of that name with any extension comes back as
// a TextAsset; any other asset type comes back as a blank placeholder of that type (the art is missing).
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_Text = "";

		public string text
		{
			get { return m_Text; }
		}
	}

	public static class Resources
	{
		internal static string s_Folder;

		internal static string Folder
		{
			get
			{
				if (s_Folder == null)
					s_Folder = FindFolder(Environment.CurrentDirectory) ?? FindFolder(AppContext.BaseDirectory);
				return s_Folder;
			}
		}

		static string FindFolder(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(candidate))
					return candidate;
			}
			return null;
		}

		// The file "path.*" under the folder (a path has no extension, as in Unity), or null.
		static string FindFile(string path)
		{
			string folder = Folder;
			if (folder == null)
				return null;
			string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string candidate in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(candidate) == file && Path.GetExtension(candidate) != ".meta")
					return candidate;
			return null;
		}

		public static Object Load(string path)
		{
			string file = FindFile(path);
			if (file == null)
				return null;
			return new TextAsset { m_Name = Path.GetFileName(path), m_Text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
				return Load(path) as T;
			if (typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(GameObject))
				return null;
			T blank = (T)Activator.CreateInstance(typeof(T), true);
			blank.m_Name = Path.GetFileName(path);
			return blank;
		}
	}
}
