// Stand-in for Unity's Resources: Load<TextAsset>(path) reads Resources/<path>.* beside the program; null when missing.
using System;
using System.IO;
using System.Linq;
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string f = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return f == null ? null : new TextAsset(File.ReadAllText(f)) as T;
        }
    }
}
