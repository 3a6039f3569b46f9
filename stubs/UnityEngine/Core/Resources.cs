// Stand-in for UnityEngine.Resources and TextAsset: Load finds what the scene code registered under a path
// (contract extra Resources.Register), else a TextAsset from the Resources folder beside the program, else a blank
// placeholder for art types, else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Type[] s_ArtTypes =
        {
            typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(Mesh)
        };

        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        // Contract extra: what Load(path) returns.
        public static void Register(string path, Object asset) { s_Registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Registered.TryGetValue(path, out Object registered) && registered != null
                && systemTypeInstance.IsInstanceOfType(registered))
                return registered;
            if (s_Loaded.TryGetValue((path, systemTypeInstance), out Object loaded))
                return loaded;

            Object result = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                result = LoadText(path);
            // A sprite, texture, texture2D, audio clip, material or mesh that is not found gives a
            // blank placeholder here, where Unity's Resources.Load gives null.
            if (result == null && Array.IndexOf(s_ArtTypes, systemTypeInstance) >= 0)
                result = Placeholder(systemTypeInstance);
            if (result != null)
            {
                result.name = Path.GetFileName(path);
                s_Loaded[(path, systemTypeInstance)] = result;
            }
            return result;
        }

        private static TextAsset LoadText(string path)
        {
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file));
            }
            return null;
        }

        private static Object Placeholder(Type type)
        {
            if (type == typeof(Texture) || type == typeof(Texture2D))
                return new Texture2D(2, 2);
            if (type == typeof(Sprite))
                return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            if (type == typeof(AudioClip))
                return AudioClip.Create("", 44100, 1, 44100, false);
            if (type == typeof(Material))
                return new Material(Shader.Find("Standard"));
            return new Mesh();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is done at once and nothing is freed, so the s_Loaded cache keeps
            // every asset. Unity unloads unreferenced assets over the following frames.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
