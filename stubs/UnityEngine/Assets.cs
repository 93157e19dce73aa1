// Stand-in for Unity's assets: Sprite, Texture, Texture2D, AudioClip, Mesh, TextAsset and Resources. Art and sound are not
// shipped, so Resources.Load gives a blank placeholder named by its path; TextAsset reads Resources/<path>.json or .txt
// beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, name = texture != null ? texture.name : "" };
    }

    public sealed class AudioClip : Object { }

    public sealed class Mesh : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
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
                : typeof(T).IsAssignableFrom(typeof(Texture2D)) ? new Texture2D(1, 1)
                : typeof(T) == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1) { name = path }, new Rect(0, 0, 1, 1), Vector2.zero)
                : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            cache[(typeof(T), path)] = asset;
            return (T)asset;
        }
    }
}
