// Stand-in for UnityEngine (display settings): Screen, Resolution, QualitySettings, Cursor and their enums; they keep values.
namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, Windowed = 3 }
    public enum CursorMode { Auto = 0 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => $"{width} x {height}";
    }

    public static class Screen
    {
        static FullScreenMode mode = FullScreenMode.FullScreenWindow;
        /// <summary>
        /// Starts at 1920 x 1080 and changes only by SetResolution; Unity reports the real window
        /// size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };
        public static bool fullScreen
        {
            get => mode != FullScreenMode.Windowed;
            set
            {
                if (value != fullScreen) mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            }
        }

        public static FullScreenMode fullScreenMode { get => mode; set => mode = value; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 1;
        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            if (index >= 0) level = index;
        }
    }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }
}
