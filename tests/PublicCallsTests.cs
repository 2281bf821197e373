/*
 * Runs the game's leaderboard, score totals, settings reset, slow motion, look-at turning,
 * centre-ray logging, save paths and name lookup with no screen. Each test checks PlayerPrefs,
 * Time.timeScale, transforms or a captured log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>L1–L6: the public calls with no screen, through the game's own code.</summary>
public class PublicCallsTests : Checked
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this clears the shared state each time;
    /// Started false and SlowMotion true are the starting flags the slow-motion test relies on.
    /// </summary>
    public PublicCallsTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        ScreenManager.Started = false;
        Variable.SlowMotion = true;
    }

    [Fact]
    public void Leaderboard_InitKeepsBest_SubmitOnlyBeatsIt_SaveStoresScore()
    {
        // Init with no stored best writes 0 under "Best"; Submit beats it with the score of 7 from
        // "Score", and Save copies 7 into "Best".
        Leaderboard board = new Leaderboard { id = "Best", scoreData = "Score" };
        board.Init();
        Assert.Equal(0, PlayerPrefs.GetInt("Best"));
        PlayerPrefs.SetInt("Score", 7);
        Assert.True(board.Submit());
        board.Save();
        Assert.Equal(7, PlayerPrefs.GetInt("Best"));
        // A second Init keeps 7, and a score equal to the best does not count as beating it, so
        // Submit returns false.
        board.Init();
        Assert.Equal(7, PlayerPrefs.GetInt("Best"));
        Assert.False(board.Submit());
    }

    [Fact]
    public void DataList_AddsToEachModesTotal()
    {
        // Story scores add up (20 + 15 = 35), and endless scores are kept in their own total.
        DataList.SaveStoryModeScore(20);
        DataList.SaveStoryModeScore(15);
        DataList.SaveEndlessModeScore(5);
        Assert.Equal(35, DataList.GetStoryModeTotalScore());
        Assert.Equal(5, DataList.GetEndlessModeTotalScore());
    }

    [Fact]
    public void Variable_ResetKeepsSettings_SlowGameOnlyWhileSlowMotionPlays()
    {
        Variable.Loop = 3; Variable.LastLoop = 4; Variable.Killed = 9; Variable.StoryModeScore = 50; Variable.Sensitivity = 3f;
        // Reset zeroes the run counters, but Sensitivity is a setting and keeps its value of 3.
        Variable.Reset();
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Variable.Loop, Variable.LastLoop, Variable.Killed, Variable.StoryModeScore });
        Assert.Equal(3f, Variable.Sensitivity);

        AudioSource source = new GameObject("Sound").AddComponent<AudioSource>();
        // Time stays normal while the game has not started, and again while SlowMotion is off;
        // only with both set does it drop to 0.5, with the AudioSource pitch set to 0.95.
        Variable.SlowGame(0.5f);
        Assert.Equal(1f, Time.timeScale);
        ScreenManager.Started = true;
        Variable.SlowMotion = false;
        Variable.SlowGame(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Variable.SlowMotion = true;
        Variable.SlowGame(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.95f, source.pitch);
    }

    [Fact]
    public void Helper_SmoothLookAt_TurnsAtMostSpeedTimesDeltaTime()
    {
        Transform source = new GameObject("Eye").transform;
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(10, 0, 0);
        // The expected 1° turn means this step leaves deltaTime at 1/60: speed 60 × 1/60 = 1°,
        // while the returned rotation is the full 90° look toward +x.
        Engine.Step();
        Quaternion look = Helper.SmoothLookAt(source, target, true, true, true, 60f);
        Assert.Equal(90f, look.eulerAngles.y, 2);
        Assert.Equal(1f, source.eulerAngles.y, 2);
        // At speed 6000 the allowed turn is 100°, more than is left, so the eye reaches the full
        // 90°.
        Helper.SmoothLookAt(source, target.position, true, true, true, 6000f);
        Assert.Equal(90f, source.eulerAngles.y, 2);
    }

    [Fact]
    public void Test_LogsWhatTheCameraCentreRayHits()
    {
        GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<Test>();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 50);
        wall.AddComponent<SphereCollider>().radius = 2f;
        // Only the first step hits the wall at z 50, so the log holds one line; at z 150 nothing
        // is logged.
        string log = Driver.Log(() =>
        {
            Engine.Step();
            wall.transform.position = new Vector3(0, 0, 150);
            Engine.Step();
        });
        Assert.Equal("Wall" + Environment.NewLine, log);
    }

    [Fact]
    public void ScreenManager_GetSavePathPerPlatform_GetFindsComponentByName()
    {
        try
        {
            // On the default platform the path is the parent of dataPath; on iPhone it is
            // Documents beside the .app folder; on Android it is the parent of persistentDataPath.
            Application.dataPath = "/game/App/Data";
            Assert.Equal("/game/App/save.dat", ScreenManager.GetSavePath("save.dat"));
            Application.platform = RuntimePlatform.IPhonePlayer;
            Application.dataPath = "/var/app/Game.app/Data";
            Assert.Equal("/var/app/Documents/save.dat", ScreenManager.GetSavePath("save.dat"));
            Application.platform = RuntimePlatform.Android;
            Application.persistentDataPath = "/data/game/files";
            Assert.Equal("/data/game/save.dat", ScreenManager.GetSavePath("save.dat"));
        }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }

        AudioSource source = new GameObject("Music").AddComponent<AudioSource>();
        Assert.Same(source, ScreenManager.Get<AudioSource>("Music"));
        // A name with no object throws instead of returning null.
        Assert.Throws<NullReferenceException>(() => ScreenManager.Get<AudioSource>("Nothing"));
    }
}
