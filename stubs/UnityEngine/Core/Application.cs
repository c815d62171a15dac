// Stand-in for UnityEngine.Application (Unity engine, not rebuilt here). persistentDataPath has an internal setter for
// the host (Example/Tests see internals); OpenURL is recorded in Host.OpenedUrls and never opened; Quit ends the run
// (Host.QuitRequested; OnApplicationQuit on live behaviours at the end of the frame, or at once outside a frame).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
            internal set => _persistentDataPath = value;
        }

        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Host.OpenedUrls.Add(url);
        public static void Quit() => Host.Quit();
    }
}
