// Stand-in for Unity's Application: data folder PERSISTENT_DATA_PATH, else PersistentData beside the program; OpenURL, Quit print.
using System;
using System.IO;
namespace UnityEngine
{
    public static class Application
    {
        public static bool quitRequested;
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() { quitRequested = true; Console.WriteLine("Quit"); }
    }
}
