// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// Fed by the host: a key or button pressed counts as down for one frame, the horizontal axis
    /// is held at -1, 0 or 1.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static float horizontal;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButton(string buttonName) { return buttonName == "Horizontal" && horizontal != 0f; }
        public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0f; }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get { return Host.frameTime * timeScale; } }
        public static float fixedDeltaTime { get { return Host.frameTime; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        /// <summary>
        /// Raised by Quit; the program that runs the host ends itself.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        // Stands in for the browser.
        public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
    }
}
