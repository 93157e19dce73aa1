// Stand-in for Unity's assets: Sprite, Texture2D, AudioClip, Mesh, TextAsset and Resources. Art and sound are not
// shipped, so Resources.Load gives a blank placeholder named by its path; TextAsset reads Resources/<path>.json or .txt
// beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture != null ? texture.name : "" };
    }

    public sealed class AudioClip : Object { }

    public sealed class Mesh : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            // Each call reads the file anew and returns a new TextAsset, whereas Unity returns the
            // same loaded asset for repeated loads of a path.
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            if (cache.TryGetValue((typeof(T), path), out Object found)) return (T)found;
            Object asset = typeof(T) == typeof(GameObject) ? new GameObject(path, true)
                : typeof(T) == typeof(Texture2D) ? new Texture2D(1, 1)
                : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            cache[(typeof(T), path)] = asset;
            return (T)asset;
        }
    }
}
