// Stand-in for UnityEngine.Screen (Unity engine): a 1024x768 screen at 96 dpi, or the size the GAME_SCREEN environment variable names (e.g. 640x480).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return Size(0, 1024); } }
        public static int height { get { return Size(1, 768); } }
        public static float dpi { get { return 96f; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

        static int Size(int part, int otherwise)
        {
            string[] parts = (System.Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
            int value;
            return parts.Length == 2 && int.TryParse(parts[part], out value) && value > 0 ? value : otherwise;
        }
    }
}
