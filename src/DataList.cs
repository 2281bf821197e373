/*
 * Keeps running totals of story and endless scores in PlayerPrefs, and holds the key names for
 * those totals and for unlock flags.
 */
using UnityEngine;

public class DataList
{
    public const string STORY_MODE_SCORE = "StoryModeScore";
    public const string ENDLESS_MODE_SCORE = "EndlessModeScore";
    public const string ENDLESS_MODE_UNLOCKED = "EndlessModeUnlocked";
    public const string CITY2_UNLOCKED = "City2Unlocked";
    public const string CITY3_UNLOCKED = "City3Unlocked";
    public const string CITY4_UNLOCKED = "City4Unlocked";
    public const string CITY5_UNLOCKED = "City5Unlocked";

    public static void SaveStoryModeScore(int score)
    {
        // GetInt yields 0 for a missing key, so the first save stores the score itself; each later
        // call adds to the total and writes prefs to disk right away.
        int total = PlayerPrefs.GetInt(STORY_MODE_SCORE);
        PlayerPrefs.SetInt(STORY_MODE_SCORE, total + score);
        PlayerPrefs.Save();
    }

    public static int GetStoryModeTotalScore()
    {
        return PlayerPrefs.GetInt(STORY_MODE_SCORE);
    }

    public static void SaveEndlessModeScore(int score)
    {
        int total = PlayerPrefs.GetInt(ENDLESS_MODE_SCORE);
        PlayerPrefs.SetInt(ENDLESS_MODE_SCORE, total + score);
        PlayerPrefs.Save();
    }

    public static int GetEndlessModeTotalScore()
    {
        return PlayerPrefs.GetInt(ENDLESS_MODE_SCORE);
    }
}
