/*
 * Drives the newer flow from build index 0 through the menu at 1 into the game at 2, mostly
 * through Driver.StartLevel, which passes the splash in 4.1 s, picks a level and waits 9 s. Tests
 * read the AdsManager banner and interstitials, the saved choice and score keys, the EnemyAI
 * states and the Soldier's health bar. Driver.Enemies sorts by z, so index 0 is the enemy with the
 * lowest z, not necessarily the nearest. Several tests step frames in a capped loop until the
 * soldier's health first drops from 10.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Driver;

/// <summary>N1–N8: the newer flow, scenes 0 "Splash", 1 "Menu" and 2 "Game".</summary>
public class NewerFlowTests : Checked
{
    /// <summary>
    /// The splash must hold scene 0 until somewhere between 3.9 and 4.1 s. By then the banner and
    /// every interstitial must be loaded, and the banner becomes visible once the menu is up.
    /// </summary>
    [Fact]
    public void N1_SplashRequestsAdsThenOpensTheMenuAfterFourSeconds()
    {
        Start("0");
        Run("wait 3.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(AdsManager.instance.bannerView.loaded);
        Assert.True(AdsManager.instance.interstitials.All(i => i.IsLoaded()));
        Run("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(AdsManager.instance.bannerView.visible);
    }

    /// <summary>
    /// The saved totals show on the mode panel. While endless is locked its button is
    /// non-interactable, and a click leaves ModePanel up. With City3Unlocked set, opening story
    /// must save StoryLevels 2, hide Lock1 to Lock3 and show Lock4 and Lock8.
    /// </summary>
    [Fact]
    public void N2_MenuShowsTotalsLocksAndGoesBackThroughThePanels()
    {
        Start("0");
        PlayerPrefs.SetInt("StoryModeScore", 30);
        PlayerPrefs.SetInt("EndlessModeScore", 12);
        PlayerPrefs.SetInt("City3Unlocked", 1);
        Run("wait 4.1; click PlayButton");
        Assert.Equal(new[] { "30", "12" }, new[] { Text("StoryScoreText"), Text("EndlessScoreText") });
        Assert.False(Find<Button>("EndlessButton").interactable);
        Assert.True(Shown("EndlessLock"));
        Run("click EndlessButton; wait 0.5");
        Assert.True(Shown("ModePanel"));

        Run("click StoryButton");
        Assert.Equal(2, PlayerPrefs.GetInt("StoryLevels"));
        Assert.Equal(new[] { false, false, false, true, true }, new[] { 1, 2, 3, 4, 8 }.Select(n => Shown("Lock" + n)));
        Run("click Level4; wait 0.5");
        Assert.True(Shown("StoryPanel"));

        // Escape goes back one panel, and from the main menu it opens the exit prompt. Endless is
        // unlocked while the mode panel is open, so the panel is left and reopened before its
        // button is checked.
        Run("key Escape");
        Assert.True(Shown("ModePanel"));
        Run("click BackButton; key Escape");
        Assert.True(Shown("ExitPanel"));
        Run("click NoButton; click PlayButton");
        PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
        Run("key Escape; click PlayButton");
        Assert.True(Find<Button>("EndlessButton").interactable);
        Assert.True(Shown("EndlessOpen"));
    }

    /// <summary>
    /// Each setting shows one of two buttons. Sound On saves Volume 0, swaps to the off button and
    /// mutes the Menu audio source, and Auto Aim Off saves AutoAim 1. The help image switches
    /// between small and large on a click. The captured log must hold both store links, and Yes
    /// must quit.
    /// </summary>
    [Fact]
    public void N2_SettingsHelpLinksAndExit()
    {
        Start("0");
        Run("wait 4.1; click SettingButton");
        Assert.True(Shown("SoundOnButton") && Shown("AutoAimOffButton"));
        Run("click SoundOnButton; click AutoAimOffButton");
        Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("Volume"), PlayerPrefs.GetInt("AutoAim") });
        Assert.True(Shown("SoundOffButton") && Shown("AutoAimOnButton"));
        Assert.Equal(0f, Find<AudioSource>("Menu").volume);

        Run("click BackButton; click HelpButton; click SmallImage");
        Assert.True(Shown("LargeImage"));
        Run("click LargeImage");
        Assert.False(Shown("LargeImage"));

        string log = Log("key Escape; click MoreButton; click RateButton; click ExitButton; click YesButton");
        Assert.Contains("Open URL: market://search?q=pub:shooter", log);
        Assert.Contains("Open URL: market://details?id=shooter", log);
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Level1 is saved as SelectedLevel 0, so levels are stored 0-based, and story is SelectedMode
    /// 0. One second after the click the banner is hidden and the loading number is between 5 and
    /// 20. The scene is still 1 at 7 s and 2 by 10 s.
    /// </summary>
    [Fact]
    public void N3_LevelOrEndlessSavesTheChoiceCountsUpAndOpensTheGame()
    {
        Start("0");
        Run("wait 4.1; click PlayButton; click StoryButton; click Level1; wait 1");
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("SelectedLevel"), PlayerPrefs.GetInt("SelectedMode") });
        Assert.False(AdsManager.instance.bannerView.visible);
        Assert.True(Shown("LoadingPanel"));
        int shown = int.Parse(Text("LoadingText").Split(' ')[0]);
        Assert.InRange(shown, 5, 20);
        Run("wait 6");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Run("wait 3");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Level 3 turns on only its own level object, two enemies and one health pack. Endless saves
    /// SelectedMode 1 and spawns three enemies. healthdamage(5) removes each at once, and within
    /// 3.1 s a new wave of three appears, each with health 3.
    /// </summary>
    [Fact]
    public void N4_StoryTurnsOnItsLevelAndOnePack_EndlessWavesComeBack()
    {
        StartLevel(3);
        Assert.True(Shown("Level3"));
        Assert.False(Shown("Level1"));
        Assert.Equal("2", Text("EnemiesText"));
        Assert.Single(All<HealthPackets>());

        Start("0");
        PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
        Run("wait 4.1; click PlayButton; click EndlessButton; wait 9");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedMode"));
        EnemyAI[] wave = Enemies();
        Assert.Equal(3, wave.Length);
        foreach (EnemyAI enemy in wave) enemy.healthdamage(5);
        Assert.Empty(All<EnemyAI>());
        Run("wait 3.1");
        Assert.Equal(3, All<EnemyAI>().Length);
        Assert.All(All<EnemyAI>(), e => Assert.Equal(3, e.health));
        Assert.Equal("3", Text("EnemiesText"));
    }

    /// <summary>
    /// Two Z presses in a row leave the nearest enemy at health 1, so the second shot has no
    /// effect, and after 0.3 s a third shot kills. With the gun aimed at the other enemy's head, a
    /// shot sets the bullet-camera flag and hides the HUD. The HUD returns within 4 s, with the
    /// level complete.
    /// </summary>
    [Fact]
    public void N5_ZFiresTheGun_BodyHitsKill_SniperHeadHitRunsTheBulletCamera()
    {
        StartLevel(1);
        EnemyAI near = Enemies()[0];
        Run("key Z");
        Assert.Equal(1, near.health);
        Run("key Z");
        Assert.Equal(1, near.health);
        Run("wait 0.3; key Z");
        Assert.False(near.gameObject.activeSelf);
        Assert.Equal("1", Text("EnemiesText"));

        EnemyAI far = Enemies()[0];
        GameObject.Find("Mygun").transform.LookAt(far.head);
        Run("wait 0.3; key Z");
        Assert.True(HeadBullet.isbulleteffect);
        Assert.False(Shown("HUD"));
        Run("wait 1");
        Assert.False(far.gameObject.activeSelf);
        Run("wait 3");
        Assert.True(Shown("HUD"));
        Assert.True(Shown("LevelCompletePanel"));
    }

    /// <summary>
    /// Frames run until the soldier's health drops from 10, capped at 900, and the enemy must have
    /// been seen in Patrol, Alert and Attack by then. One hit takes 2, so the bar reads 8 / 10 =
    /// 0.8, and HitScreen must have shown on some frame.
    /// </summary>
    [Fact]
    public void N6_EnemyPatrolsSeesAlertsAttacksAndHurtsTheSoldier()
    {
        StartLevel(1);
        EnemyAI enemy = Enemies()[0];
        Soldier soldier = Find<Soldier>("Player");
        var seen = new System.Collections.Generic.HashSet<EnemyAI.AIState>();
        bool flashed = false;
        for (int frame = 0; frame < 900 && soldier.health == 10f; frame++)
        {
            seen.Add(enemy.actualAIstate);
            Engine.Step();
            flashed |= Shown("HitScreen");
        }
        Assert.Superset(new System.Collections.Generic.HashSet<EnemyAI.AIState> { EnemyAI.AIState.Patrol, EnemyAI.AIState.Alert, EnemyAI.AIState.Attack }, seen);
        Assert.Equal(8f, soldier.health);
        Assert.True(flashed);
        Assert.Equal(0.8f, Find<Image>("HealthBar").fillAmount, 3);
    }

    /// <summary>
    /// forgettime is cut to 2 s. A shot takes the enemy out of Patrol, and with the player moved
    /// 100 units away it must be Investigating after 0.5 s and back on Patrol 2 s later. Calling
    /// die twice counts one kill, and the ragdoll must be gone within 4.1 s.
    /// </summary>
    [Fact]
    public void N6_HitAlerts_LostPlayerIsForgotten_DeathCountsOnce()
    {
        StartLevel(1);
        EnemyAI enemy = Enemies()[0];
        enemy.forgettime = 2f;
        Assert.Equal(EnemyAI.AIState.Patrol, enemy.actualAIstate);
        Run("key Z");
        Assert.NotEqual(EnemyAI.AIState.Patrol, enemy.actualAIstate);
        GameObject.Find("Player").transform.position = new Vector3(0, 0, -100);
        Run("wait 0.5");
        Assert.Equal(EnemyAI.AIState.Investigate, enemy.actualAIstate);
        Run("wait 2");
        Assert.Equal(EnemyAI.AIState.Patrol, enemy.actualAIstate);

        enemy.die();
        enemy.die();
        Assert.Equal("1", Text("EnemiesText"));
        Assert.True(Shown("Ragdoll(Clone)"));
        Run("wait 4.1");
        Assert.False(Shown("Ragdoll(Clone)"));
    }

    /// <summary>
    /// A hit of 2.5 out of 10 leaves the bar at 0.75. Two further hits of 10 must show the fail
    /// panel, hide the crosshair, stop time and turn the radar off. The one kill's 5 points must be
    /// added to StoryModeScore.
    /// </summary>
    [Fact]
    public void N7_HealthBarAndGameOverAddTheScoreToTheModesTotal()
    {
        StartLevel(1);
        Enemies()[0].healthdamage(5);
        Soldier soldier = Find<Soldier>("Player");
        soldier.healthdamage(2.5f);
        Assert.Equal(0.75f, Find<Image>("HealthBar").fillAmount);
        soldier.healthdamage(10f);
        soldier.healthdamage(10f);
        Assert.True(Shown("LevelFailPanel"));
        Assert.False(Shown("Crosshair"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find<RadarSystem>("Player").enabled);
        Assert.Equal(5, PlayerPrefs.GetInt("StoryModeScore"));
    }

    /// <summary>
    /// Starting with StoryLevels 0, finishing level 1 raises it to 1 and saves 10 for its two kills
    /// at 5 each, with Next shown. Level 8 is the last, so finishing it must unlock endless and
    /// hide Next.
    /// </summary>
    [Fact]
    public void N7_LevelCompleteAdvancesStoryLevels_LastLevelUnlocksEndlessWithoutNext()
    {
        StartLevel(1, 0);
        foreach (EnemyAI enemy in Enemies()) enemy.healthdamage(5);
        Run("wait 3.1");
        Assert.True(Shown("LevelCompletePanel") && Shown("NextButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("StoryLevels"));
        Assert.Equal(10, PlayerPrefs.GetInt("StoryModeScore"));
        Assert.False(PlayerPrefs.HasKey("EndlessModeUnlocked"));

        StartLevel(8);
        foreach (EnemyAI enemy in Enemies()) enemy.healthdamage(5);
        Run("wait 3.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.False(Shown("NextButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("EndlessModeUnlocked"));
    }

    /// <summary>
    /// With the range at 20, exactly one blip under Radar must be active. Pausing must turn every
    /// blip off.
    /// </summary>
    [Fact]
    public void N7_RadarShowsABlipPerEnemyInRange_NoneWhilePaused()
    {
        StartLevel(1);
        Find<RadarSystem>("Player").range = 20f;
        Run("wait 0.1");
        Transform[] blips = GameObject.Find("Radar").transform.Cast<Transform>().ToArray();
        Assert.Single(blips, b => b.gameObject.activeSelf);
        Run("click PauseButton");
        Assert.DoesNotContain(blips, b => b.gameObject.activeSelf);
    }

    /// <summary>
    /// Restart must reload scene 2 and destroy the old player object. nextpressed saves
    /// SelectedLevel 2, the third level counted from 0, and shows Level3. Home returns to scene 1
    /// with timeScale back at 1.
    /// </summary>
    [Fact]
    public void N7_PauseResumeRestartHomeNext()
    {
        StartLevel(2);
        Run("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Run("click ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        Assert.True(Find<RadarSystem>("Player").enabled);

        GameObject before = GameObject.Find("Player");
        Run("click PauseButton; click RestartButton; wait 0.1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.False(before);
        Assert.True(Shown("Level2"));

        Find<GameGUI>("GameGUI").nextpressed();
        Run("wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.True(Shown("Level3"));

        Run("click PauseButton; click HomeButton; wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// An enemy hit lowers health first, so the pack has something to restore. Stepping the player
    /// onto the pack must refill the bar to 1 and deactivate the pack.
    /// </summary>
    [Fact]
    public void N8_WalkingIntoAHealthPackRestoresHealthAndRemovesIt()
    {
        StartLevel(1);
        Soldier soldier = Find<Soldier>("Player");
        for (int frame = 0; frame < 600 && soldier.health == 10f; frame++) Engine.Step();
        Assert.Equal(0.8f, Find<Image>("HealthBar").fillAmount, 3);
        HealthPackets pack = All<HealthPackets>().Single();
        Vector3 p = pack.transform.position;
        // Invariant formatting keeps the coordinates in the move command from taking a comma
        // decimal separator on machines whose culture uses one.
        Run(System.FormattableString.Invariant($"move Player {p.x} {p.y} {p.z}; wait 0.1"));
        Assert.Equal(1f, Find<Image>("HealthBar").fillAmount);
        Assert.False(pack.gameObject.activeSelf);
    }
}
