// Stand-in for Unity's UnityEngine, so the plug-in builds and runs outside Unity; this is not
// Unity's code. It holds only the members that src/ calls. Standard error stands for the console
// and standard output for the screen, where each GUILayout control is drawn as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        LinuxPlayer,
    }

    public static class Application
    {
        /// <summary>
        /// The player value of the OS this runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH when set, else com.Log.plugin in the user's local application
        /// data folder; created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.Log.plugin");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public struct Vector2
    {
    }

    public class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        static readonly List<string> clicks = new List<string>();

        /// <summary>
        /// Not in Unity: stands for the mouse. Queues a click on the next Toolbar button or Toggle
        /// that shows this text.
        /// </summary>
        public static void Click(string text)
        {
            clicks.Add(text);
        }

        static bool TakeClick(string text)
        {
            return clicks.Remove(text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        /// <summary>
        /// Draws the buttons on one line with the selected one in asterisks; returns the index of a
        /// clicked button, else selected.
        /// </summary>
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (TakeClick(texts[i]))
                {
                    selected = i;
                    break;
                }
            }
            string[] buttons = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                buttons[i] = i == selected ? "*" + texts[i] + "*" : texts[i];
            }
            Console.WriteLine("| " + string.Join(" | ", buttons) + " |");
            return selected;
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            if (TakeClick(text))
            {
                value = !value;
            }
            Console.WriteLine((value ? "[x] " : "[ ] ") + text);
            return value;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Console.WriteLine(text);
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }
    }
}
