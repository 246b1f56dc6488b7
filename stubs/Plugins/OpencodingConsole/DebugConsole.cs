// Stand-in for Opencoding's Console (in-game debug console): its visibility and settings.
namespace Opencoding.Console
{
    public class DebugConsole
    {
        public static readonly DebugConsole Instance = new DebugConsole();

        /// <summary>
        /// Whether the console is open; nothing draws it here.
        /// </summary>
        public static bool IsVisible { get; set; }

        public DebugConsoleSettings Settings = new DebugConsoleSettings();
    }

    public class DebugConsoleSettings
    {
        /// <summary>
        /// The version the console reports: asset content, set by whoever builds the scene.
        /// </summary>
        public string GameVersion = "";
    }
}
