/*
 * Static state shared across scenes: settings, loop progress, kill count, mode scores and the
 * game-over result; Reset clears only progress, kills and scores.
 */
using UnityEngine;

public class Variable {
    public static float Volume = 0.8f, Sensitivity = 2f;
    public static bool AutoAim = true, SlowMotion = true, StoryMode = true;
    public static int Loop = 0, LastLoop = 0;
    public static int Killed = 0;
    public static int StoryModeScore = 0;
    public static int EndlessModeScore = 0;
    public static string GameOverStatus = string.Empty;

    public static void Reset()
    {
        Loop = 0;
        LastLoop = 0;
        Killed = 0;
        StoryModeScore = 0;
        EndlessModeScore = 0;
    }

    public static void SlowGame(float value)
    {
        if (SlowMotion && ScreenManager.Started)
        {
            // Time scale and audio pitch move together, but pitch is clamped to 0.95 to 1, so a
            // slowdown to 0.6 only drops pitch to 0.95; nothing happens unless slow motion is on
            // and play has started.
            Time.timeScale = value; 

            AudioSource[] source = GameObject.FindObjectsOfType<AudioSource>();

            if (source.Length > 0)
            {
                for (int i = 0; i < source.Length; i++)
                {
                    AudioSource s = source[i];

                    if(s.pitch != value)
                        s.pitch = Mathf.Clamp(value, 0.95f, 1f);
                }
            }
        }
    }
}
