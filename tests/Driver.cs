using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Fails a test in which a script threw.</summary>
public abstract class Checked : System.IDisposable
{
    protected Checked() { Engine.exceptions.Clear(); }
    public void Dispose() { Assert.Empty(Engine.exceptions); }
}

/// <summary>Drives the example host as a user does, and reads what the player would see.</summary>
public static class Driver
{
    public static void Start(string scene)
    {
        Assert.Empty(Engine.exceptions);
        PlayerPrefs.DeleteAll();
        Variable.Reset();
        Variable.StoryMode = true; Variable.SlowMotion = true; Variable.AutoAim = true; Variable.Sensitivity = 2f;
        ScreenManager.Instance = null; ScreenManager.Started = false; ScreenManager.Finished = false;
        Transition.ButtonPressed = false;
        HeadBullet.isbulleteffect = false;
        Host.Start(scene);
    }

    public static void Run(string commands)
    {
        foreach (string line in commands.Split(';')) Host.Execute(line);
    }

    /// <summary>From the splash, through the menu, into the newer flow's level (1-based).</summary>
    public static void StartLevel(int level, int storyLevels = 7)
    {
        Start("0");
        PlayerPrefs.SetInt("StoryLevels", storyLevels);
        Run("wait 4.1; click PlayButton; click StoryButton; click Level" + level + "; wait 9");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>What the game printed while the commands ran.</summary>
    public static string Log(string commands) { return Log(() => Run(commands)); }

    public static string Log(System.Action act)
    {
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try { act(); }
        finally { System.Console.SetOut(console); }
        return log.ToString();
    }

    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    public static EnemyAI[] Enemies() { return All<EnemyAI>().OrderBy(e => e.transform.position.z).ToArray(); }
}

/// <summary>The classic flow: scene "MainMenu" through the splash, and into "GamePlay".</summary>
public static class Classic
{
    public static void Menu()
    {
        Driver.Start("MainMenu");
        Driver.Run("wait 3.1");
    }

    /// <summary>Plays a story city from the menu (its unlock key set first), or endless for 0.</summary>
    public static void Game(int city = 1)
    {
        Menu();
        if (city > 1) PlayerPrefs.SetInt("City" + city + "Unlocked", 1);
        if (city == 0) PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
        Driver.Run("click PlayButton; wait 0.5; click " + (city == 0 ? "EndlessModeButton" : "StoryModeButton; wait 0.5; click City" + city) + "; wait 9");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    public static Enemy[] Enemies() { return Driver.All<Enemy>().OrderBy(e => Vector3.Distance(e.transform.position, Player.Instance.transform.position)).ToArray(); }
}
