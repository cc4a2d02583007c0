// Stand-in for the Unity engine's Input, Time, Application, Debug, inspector attributes,
// JsonUtility and IMGUI (GUI, GUILayout). Input is state that the host sets for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist, numbered in order from zero; Unity's KeyCode has many more keys with
    /// other numeric values, so a stored or cast key number means something else there.
    /// </summary>
    public enum KeyCode
    {
        None,
        Space,
        A,
        D,
        E,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
        /// <summary>
        /// Three buttons only, so an index above 2 throws here, whereas Unity's mouse button
        /// queries also accept the extra mouse buttons.
        /// </summary>
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] previousButtons = new bool[3];
        private static Vector2 mouseDelta;
        private static float scroll;

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !previousKeys.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !previousButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && previousButtons[button];

        /// <summary>Horizontal/Vertical from the arrows and W/A/S/D, Mouse X/Y a tenth of the pixels moved.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Key axes jump straight to -1, 0 or 1 here; Unity's default Horizontal and
                // Vertical axes ease toward the target over several frames, and only GetAxisRaw
                // skips that.
                case "Horizontal":
                    return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                case "Mouse X":
                    return mouseDelta.x * 0.1f;
                case "Mouse Y":
                    return mouseDelta.y * 0.1f;
                case "Mouse ScrollWheel":
                    return scroll;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool down) => buttons[button] = down;

        public static void MoveMouse(float dx, float dy)
        {
            mousePosition += new Vector3(dx, dy, 0f);
            mouseDelta = new Vector2(mouseDelta.x + dx, mouseDelta.y + dy);
        }

        public static void Scroll(float amount) => scroll += amount;

        internal static void EndFrame()
        {
            previousKeys.Clear();
            previousKeys.UnionWith(keys);
            Array.Copy(buttons, previousButtons, buttons.Length);
            mouseDelta = new Vector2(0f, 0f);
            scroll = 0f;
        }

        internal static void Reset()
        {
            keys.Clear();
            previousKeys.Clear();
            Array.Clear(buttons, 0, buttons.Length);
            Array.Clear(previousButtons, 0, previousButtons.Length);
            mouseDelta = new Vector2(0f, 0f);
            scroll = 0f;
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }

    /// <summary>A fixed 1/60 s a frame, so runs repeat exactly.</summary>
    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time => Engine.frameCount / 60f;
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Only stored: the host drives Frame, so unlike Unity no frame pacing follows from it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>As in the editor: the project's Assets folder, under the current directory.</summary>
        public static string dataPath => Path.GetFullPath("Assets");

        /// <summary>
        /// One fixed folder under the local application data folder, made if absent on each read;
        /// Unity builds the path from the project's company and product names.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ProteinNetwork");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ClearHandlers()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log, "");
        public static void LogWarning(object message) => Write(message, LogType.Warning, "Warning: ");
        public static void LogError(object message) => Write(message, LogType.Error, "Error: ");

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Engine.Output(text);
            Application.Raise(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(object message, LogType type, string prefix)
        {
            string text = message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
            Engine.Output(prefix + text);
            // Handlers get an empty stack trace here, where Unity passes the logging call's stack.
            Application.Raise(text, "", type);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteAlways : Attribute
    {
    }

    /// <summary>Public fields only, a Vector3 as x, y, z and a Color as r, g, b, a.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
            {
                WriteValue(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)ReadValue(doc.RootElement, typeof(T));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly);
        }

        static void WriteValue(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case string s:
                    writer.WriteStringValue(s);
                    break;
                case bool b:
                    writer.WriteBooleanValue(b);
                    break;
                case float f:
                    writer.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case double d:
                    writer.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Enum e:
                    writer.WriteNumberValue(Convert.ToInt64(e));
                    break;
                case int or long or short or byte or uint:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                    {
                        WriteValue(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    writer.WriteStartObject();
                    foreach (FieldInfo f in Fields(value.GetType()))
                    {
                        writer.WritePropertyName(f.Name);
                        WriteValue(writer, f.GetValue(value));
                    }
                    writer.WriteEndObject();
                    break;
            }
        }

        static object ReadValue(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(double)) return e.GetDouble();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(long)) return e.GetInt64();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                List<JsonElement> items = e.EnumerateArray().ToList();
                Array array = Array.CreateInstance(itemType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(ReadValue(items[i], itemType), i);
                }
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(ReadValue(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            object obj = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type))
            {
                if (e.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(obj, ReadValue(value, f.FieldType));
                }
            }
            return obj;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        /// <summary>
        /// An unknown name gets a new default style that is kept; Unity's skin holds only its
        /// defined styles and logs an error for a missing name.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle style))
            {
                styles[styleName] = style = new GUIStyle();
            }
            return style;
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>What OnGUI draws is kept for the host; a button returns true once when the host presses it.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// The size is ignored because nothing is laid out; in Unity the option fixes the control's
        /// width or height.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Engine.GuiRecord("label: " + text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Engine.GuiRecord("button: " + text);
            return Engine.ConsumeGuiPress(text);
        }

        public class ScrollViewScope : IDisposable
        {
            public Vector2 scrollPosition { get; set; }

            /// <summary>
            /// Begins no scroll view and never changes scrollPosition; Unity's scope begins one
            /// here, ends it in Dispose and reports the position after the user scrolls.
            /// </summary>
            public ScrollViewScope(Vector2 scrollPosition, params GUILayoutOption[] options)
            {
                this.scrollPosition = scrollPosition;
            }

            public void Dispose()
            {
            }
        }
    }
}
