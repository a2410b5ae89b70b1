// Stand-in for the Unity engine's Resources and TextAsset (no Unity here): text files from the program's Resources folder, other assets as the Host registered them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var found = assets.FirstOrDefault(a => a.Key == path && systemTypeInstance.IsInstanceOfType(a.Value)).Value;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (found == null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
            {
                found = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            return found;
        }

        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = path.TrimEnd('/') + "/";
            return assets.Where(a => a.Key.StartsWith(folder) && a.Key.IndexOf('/', folder.Length) < 0).Select(a => a.Value).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}
