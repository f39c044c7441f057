using System;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Runs the game as the host does: its scene loader, its frames and its typed commands.
    /// </summary>
    public static class TestHost
    {
        public static void Boot()
        {
            EngineLoop.Reset();
            Program.Boot();
        }

        /// <summary>Runs frames until the condition holds or that much game time has passed; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (!condition() && Time.unscaledTime < end)
            {
                Program.Frame();
            }
            return condition();
        }

        /// <summary>Applies a typed command, then runs the frames that a following "wait" would.</summary>
        public static void Command(string command, float thenSeconds = 0.1f)
        {
            Program.Run(command, 0f);
            RunUntil(() => false, thenSeconds);
        }
    }
}
