// Stand-in for the Unity engine, not the engine itself: its value types, static helpers, assets and
// attributes, only as far as the project's scripts call them.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3();

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Pow(float f, float p)
        {
            return MathF.Pow(f, p);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Tan(float f)
        {
            return MathF.Tan(f);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Set by the host; true in a development build.
        /// </summary>
        public static bool isDebugBuild = true;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static bool isEditor;

        /// <summary>
        /// Set by the host.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.json beside the running program into a new T, its fields by name; null
        /// where there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            return JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ColorUsage : Attribute
    {
        public ColorUsage(bool showAlpha, bool hdr)
        {
        }
    }
}
