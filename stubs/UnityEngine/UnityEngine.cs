// Stand-in for the Unity engine, which is not on these machines: only the members that the
// scripts, their tests and the example call. It draws nothing; textures keep their pixels in
// memory and materials keep their textures by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component
    {
        Material instance;

        public Material sharedMaterial { get; set; }

        // As in the engine: the first read copies the shared material for this renderer alone.
        public Material material => sharedMaterial == instance ? instance : (sharedMaterial = instance = new Material(sharedMaterial));
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures;

        /// <summary>
        /// Unity has no such constructor; a material there needs a shader.
        /// </summary>
        public Material() => textures = new Dictionary<string, Texture>();

        public Material(Material source) => textures = new Dictionary<string, Texture>(source.textures);

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (var row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        // Nothing to upload: there is no graphics device here.
        public void Apply() { }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator +(Color left, Color right) =>
            new Color(left.r + right.r, left.g + right.g, left.b + right.b, left.a + right.a);

        /// <summary>
        /// Unity prints a Color as RGBA with three decimals each, as in RGBA(0.500, 0.500, 0.500,
        /// 1.000); this stub prints the bare fields, as in (0.5, 0.5, 0.5, 1).
        /// </summary>
        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity sends this to its Console window and log, not to standard error, which the
        /// renderer test reads back here.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
