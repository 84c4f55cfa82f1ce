// Stand-in of the Unity engine: assets (TextAsset, Sprite, Texture2D, RenderTexture, Material, Shader, AudioClip)
// and Resources, read from the Resources folder next to the binaries.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString()
        {
            return text;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored in this stub, unlike Unity, where the texture takes that
        /// size (and RenderTexture below likewise ignores its sizes).
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored in this stub, unlike Unity, where they set the
            // sprite's area and pivot.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader in this stub, unlike Unity, which returns null for a
            // shader it can't find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color = Color.white;

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            // Always done in this stub, unlike Unity, where isDone stays false until the operation
            // finishes.
            get { return true; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FindFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                {
                    return file;
                }
            }
            return null;
        }

        static bool IsImage(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            if (loaded.TryGetValue(key, out Object asset))
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (!IsImage(file))
            {
                asset = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else
            {
                // An image loads as a 1x1 texture without its pixels here, unlike Unity, which
                // loads the image itself.
                Texture2D texture = new Texture2D(1, 1) { name = name };
                asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero) : texture;
            }
            if (!type.IsInstanceOfType(asset))
            {
                return null;
            }
            loaded[key] = asset;
            return asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            return file == null ? null : LoadFile(file, type);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string dir = Path.Combine(Folder, path);
            string file = FindFile(path);
            IEnumerable<string> files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : file != null ? new[] { file } : new string[0];
            foreach (string each in files)
            {
                if (LoadFile(each, typeof(T)) is T asset)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded at once, before the request is returned, unlike Unity, which
            // loads it in the background.
            return new ResourceRequest { asset = Load<T>(path) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded in this stub: the loaded cache keeps every asset, unlike Unity.
            return new AsyncOperation();
        }
    }
}
