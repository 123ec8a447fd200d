// Stand-in for UnityEngine's runtime services: Time (simulated, set by Host), Debug (to standard
// error), Application, SystemInfo, Screen (a fixed size), Input (a device the host sets), LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime { get; internal set; }

        internal static float unscaledDeltaTime;

        internal static float realtimeSinceStartup;

        internal static void Reset()
        {
            time = fixedTime = realtimeSinceStartup = frameDelta = unscaledDeltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[Log] " + message); }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("[Exception] " + exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static string version { get { return "1.0"; } }

        public static int targetFrameRate { get; set; }

        public static string persistentDataPath { get { return Host.DataPath; } }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None, A, B, G }

    // The device: the host sets touches, the mouse and keys; edges last for one frame.
    public static class Input
    {
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static bool s_Mouse, s_MouseDown, s_MouseUp;

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        // The device has no keyboard.
        public static bool GetKeyDown(KeyCode key) { return false; }

        internal static void EndFrame()
        {
            s_MouseDown = s_MouseUp = false;
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended) s_Touches.RemoveAt(i);
                else
                {
                    t.phase = TouchPhase.Stationary;
                    s_Touches[i] = t;
                }
            }
        }

        internal static void Reset()
        {
            s_Touches.Clear();
            s_Mouse = s_MouseDown = s_MouseUp = false;
        }
    }

    public static class LayerMask
    {
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy" };

        public static int NameToLayer(string layerName) { return s_Layers.IndexOf(layerName); }
    }
}
