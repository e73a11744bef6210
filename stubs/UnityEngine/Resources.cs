// Stand-in for Unity's Resources: files under Resources/ beside the program. Text and JSON load as
// TextAsset, anything else as AudioClip.
using System;
using System.IO;

namespace UnityEngine
{
	public class Resources
	{
		public static Object Load(string path)
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var name = Path.GetFileName(path);
			if(!Directory.Exists(folder)) return null;
			foreach(var file in Directory.GetFiles(folder, name + ".*"))
			{
				var ext = Path.GetExtension(file);
				if(ext == ".json" || ext == ".txt") return new TextAsset { name = name, text = File.ReadAllText(file) };
				return new AudioClip { name = name };
			}
			return null;
		}
	}
}
