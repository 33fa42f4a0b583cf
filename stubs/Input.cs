// Stand-in for Unity's Input, Cursor and Application. The host sets held axes, presses buttons for one
// frame and moves the mouse; Application's folders can be pointed at any directory, and Quit and OpenURL
// are recorded for the host to read.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> pressed = new HashSet<string>();
        public static Vector3 mousePosition;

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void PressButton(string name) => pressed.Add(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButtonDown(string name) => pressed.Contains(name);

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static int targetFrameRate = -1;
        public static bool QuitRequested { get; private set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void Quit() => QuitRequested = true;
        public static void OpenURL(string url) => OpenedUrls.Add(url);

        internal static void Reset()
        {
            QuitRequested = false;
            OpenedUrls.Clear();
            Cursor.visible = true;
        }
    }
}
