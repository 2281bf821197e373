using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Driver;

/// <summary>C1–C15: the classic flow, scenes "MainMenu" and "GamePlay".</summary>
public class ClassicFlowTests
{
    static string Log(string commands)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void C1_SplashThenTheCurrentScreen()
    {
        Start("MainMenu");
        Run("wait 0.1");
        Assert.True(Shown("SplashPanel"));
        Assert.False(Shown("MainMenuPanel"));
        Run("wait 3");
        Assert.False(Shown("SplashPanel"));
        Assert.True(Shown("MainMenuPanel"));
    }

    [Fact]
    public void C2_MenuButtonsShowPressedLookSoundAndReachTheirScreens()
    {
        Classic.Menu();
        Run("click PlayButton");
        Assert.False(Find<Button>("PlayButton").interactable);
        Assert.True(Find<AudioSource>("Canvas").isPlaying);
        Run("wait 0.5");
        Assert.True(Shown("ModePanel"));
        Assert.Equal("0", Text("StoryModeScoreText"));
        Run("click StoryModeButton; wait 0.5");
        Assert.True(Shown("StoryPanel"));
        Run("click BackButton; wait 0.5; click BackButton; wait 0.5; click SettingButton; wait 0.5");
        Assert.True(Shown("SettingPanel"));
        Run("click BackButton; wait 0.5; click HelpButton; wait 0.5");
        Assert.True(Shown("HelpPanel"));
        Run("key Escape; wait 0.3; key Escape; wait 0.3");
        Assert.True(Shown("ExitPanel"));
        Run("click NoButton; wait 0.5");
        Assert.True(Shown("AboutPanel"));
        Run("click ExitButton; wait 0.5");
        Assert.True(Shown("MainMenuPanel"));
        string log = Log("click RateButton; wait 0.5; click MoreButton; wait 0.5; key Escape; wait 0.3; click YesButton; wait 0.5");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.shooter", log);
        Assert.Contains("Open URL: https://play.google.com/store/apps/dev?id=", log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void C2_LockedCityAndEndlessShowTheMessage_UnlockedOnesChangeSpriteAndOpen()
    {
        Classic.Menu();
        Run("click PlayButton; wait 0.5; click EndlessModeButton; wait 0.5");
        Assert.True(Shown("Message"));
        Assert.Null(Find<Image>("EndlessModeButton").sprite);
        Run("click StoryModeButton; wait 0.5; click City2; wait 0.5");
        Assert.True(Shown("Message") && Shown("StoryPanel"));
        Run("wait 2");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);

        PlayerPrefs.SetInt("City2Unlocked", 1);
        PlayerPrefs.SetInt("City5Unlocked", 1);
        PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
        Run("click BackButton; wait 0.5");
        Find<Mode>("ModePanel").Reload();
        Run("wait 0.1");
        Assert.Equal("EndlessModeButtonOff", Find<Image>("EndlessModeButton").sprite.name);
        Run("click StoryModeButton; wait 0.5");
        Assert.Equal("City2Off", Find<Image>("City2").sprite.name);
        Run("click City5; wait 0.5");
        Assert.True(Shown("CommingSoonPanel"));
    }

    [Fact]
    public void C2_C5_CityShowsTheInterstitialThenLoadsWithARisingPercentage()
    {
        Classic.Menu();
        Assert.True(AdsIntegration.Instance.IsInterstitialLoaded());
        string log = Log("click PlayButton; wait 0.5; click StoryModeButton; wait 0.5; click City1; wait 1.6");
        Assert.Contains("Interstitial classic-interstitial-unit shown", log);
        Assert.True(Shown("LoadingPanel"));
        int first = int.Parse(Text("LoadingText").Split(' ')[0]);
        Run("wait 1");
        Assert.True(int.Parse(Text("LoadingText").Split(' ')[0]) > first);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Run("wait 8");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("HudPanel"));
        Assert.True(ScreenManager.Started);
        Assert.Equal(1, Variable.LastLoop);
    }

    [Fact]
    public void C3_EscapeGoesBackWithTheClick_IgnoredWhileLoadingAndPlaying()
    {
        Classic.Menu();
        Run("click PlayButton; wait 0.5; click StoryModeButton; wait 0.5; key Escape");
        Assert.True(Shown("ModePanel"));
        Assert.True(Find<AudioSource>("ScreenManager").isPlaying);
        Run("wait 0.3; key Escape");
        Assert.True(Shown("MainMenuPanel"));
        Run("wait 0.3; click PlayButton; wait 0.5; click StoryModeButton; wait 0.5; click City1; wait 0.5; key Escape");
        Assert.True(Shown("LoadingPanel"));
        Run("wait 9; key Escape; wait 0.3");
        Assert.True(Shown("HudPanel"));
    }

    [Fact]
    public void C4_SettingsAreSavedOnChangeAndLoadedAtStart()
    {
        Classic.Menu();
        Run("click SettingButton; wait 0.5; slide VolumeSlider 0.5; slide SensitivitySlider 3.4; toggle AutoAim; toggle SlowMotion");
        Assert.Equal(new[] { "50 %", "3.4" }, new[] { Text("VolumeValue"), Text("SensitivityValue") });
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.False(Variable.AutoAim || Variable.SlowMotion);

        PlayerPrefs.Reload();
        AudioListener.volume = 1f;
        Variable.Sensitivity = 2f; Variable.AutoAim = true; Variable.SlowMotion = true;
        Host.Start("MainMenu");
        Run("wait 3.1; click SettingButton; wait 0.5");
        Assert.Equal(0.5f, Find<Slider>("VolumeSlider").value);
        Assert.Equal("50 %", Text("VolumeValue"));
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(3.4f, Variable.Sensitivity);
        Assert.False(Find<Toggle>("AutoAim").isOn || Find<Toggle>("SlowMotion").isOn);
    }

    [Fact]
    public void C6_StoryRegionPutsNEnemiesAtEachBarricade()
    {
        Classic.Game(3);
        Assert.Equal(24, Classic.Enemies().Length);
        Assert.All(Find<GameLoop>("GameLoop").barricades, b => Assert.Equal(3, b.enemies.Count(e => e.activeSelf)));
    }

    [Fact]
    public void C6_EndlessWavesGrowToFourThenRaiseDifficulty()
    {
        Classic.Game(0);
        GameLoop loop = Find<GameLoop>("GameLoop");
        Assert.Equal(8, Classic.Enemies().Length);
        loop.NextLoop(); loop.NextLoop(); loop.NextLoop();
        Assert.Equal(32, Classic.Enemies().Length);
        Enemy enemy = loop.barricades[0].enemies[0].GetComponent<Enemy>();
        Assert.Equal(2, enemy.maxHit);
        loop.NextLoop();
        Assert.Equal(3, enemy.maxHit);
        Assert.Equal(1.0f, enemy.fireRate, 3);
        Assert.InRange(Variable.Loop, 1, 4);
    }
}
