// A stand-in for the Unity engine: the player's input, the log and the save folder. The
// host sets the input before a frame; the presses of one frame clear after it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Space }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host: the finger went down, or was lifted, this frame.</summary>
        public static bool mouseDown, mouseUp;
        /// <summary>Set by the host: the key released this frame.</summary>
        public static KeyCode keyUp;
        /// <summary>Set by the host: each axis held, such as "Horizontal".</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyUp(KeyCode key) => key == keyUp;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keyUp = KeyCode.None;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>The save's folder, made when first asked for; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(folder).FullName;
            set => folder = value;
        }
    }
}
