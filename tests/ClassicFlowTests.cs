/*
 * Drives the classic flow end to end through the Driver and Classic helpers. Each test starts from
 * a fresh menu or gameplay scene, feeds the host click, wait, key, slide, toggle, axis and press
 * or release commands, and asserts what the player would see, the saved PlayerPrefs keys and the
 * static Variable and ScreenManager state. Classic.Game reaches build index 4 after a nine-second
 * wait, and Classic.Enemies sorts by distance to the player, so index 0 is the nearest enemy.
 * Because the class derives from Checked, an exception thrown by any script fails the test when
 * xUnit disposes the instance.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Driver;

/// <summary>C1–C15: the classic flow, scenes "MainMenu" and "GamePlay".</summary>
public class ClassicFlowTests : Checked
{
    /// <summary>
    /// The splash must be up at 0.1 s and gone by 3.1 s, so its length has to fall inside that
    /// window; Classic.Menu relies on the same 3.1 s wait.
    /// </summary>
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

    /// <summary>
    /// A click first shows the pressed look: the button becomes non-interactable with the On sprite
    /// and the canvas audio plays. By 0.35 s it shows the Off sprite again, and the panel switch is
    /// expected by 0.5 s in all. This is why every navigation step in these tests waits 0.5.
    /// </summary>
    [Fact]
    public void C2_MenuButtonsShowPressedLookSoundAndReachTheirScreens()
    {
        Classic.Menu();
        Run("click PlayButton");
        Assert.False(Find<Button>("PlayButton").interactable);
        Assert.Equal("PlayButtonOn", Find<Image>("PlayButton").sprite.name);
        Assert.True(Find<AudioSource>("Canvas").isPlaying);
        Run("wait 0.35");
        Assert.Equal("PlayButtonOff", Find<Image>("PlayButton").sprite.name);
        Run("wait 0.15");
        Assert.True(Shown("ModePanel"));
        Assert.Equal("0", Text("StoryModeScoreText"));
        Run("click StoryModeButton; wait 0.5");
        Assert.True(Shown("StoryPanel"));
        Run("click BackButton; wait 0.5; click BackButton; wait 0.5; click SettingButton; wait 0.5");
        Assert.True(Shown("SettingPanel"));
        Run("click BackButton; wait 0.5; click HelpButton; wait 0.5");
        Assert.True(Shown("HelpPanel"));
        // The two Escapes are 0.3 s apart. In this flow the test expects No on the exit prompt to
        // lead to the about screen, not back to help.
        Run("key Escape; wait 0.3; key Escape; wait 0.3");
        Assert.True(Shown("ExitPanel"));
        Run("click NoButton; wait 0.5");
        Assert.True(Shown("AboutPanel"));
        Run("click ExitButton; wait 0.5");
        Assert.True(Shown("MainMenuPanel"));
        // Opening a URL and quitting are only observable as printed lines and Engine.quit, so the
        // output is captured. Yes on the exit prompt must set quit.
        string log = Log("click RateButton; wait 0.5; click MoreButton; wait 0.5; key Escape; wait 0.3; click YesButton; wait 0.5");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.shooter", log);
        Assert.Contains("Open URL: https://play.google.com/store/apps/dev?id=", log);
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// With no unlock keys, the endless button keeps a null sprite and shows Message. A locked city
    /// shows Message over a still-open StoryPanel, and the scene stays at index 3 two seconds
    /// later.
    /// </summary>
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

        // The unlock keys are written while the mode panel is open, so Reload is called before its
        // sprites are checked. An unlocked City5 still leads to the coming-soon panel, not into a
        // game.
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

    /// <summary>
    /// The interstitial must already be loaded for the log to show it 1.6 s after the city click.
    /// The loading percentage must rise over the next second while the scene is still index 3.
    /// After eight more seconds gameplay at index 4 is running, with LastLoop equal to the city
    /// number, 1.
    /// </summary>
    [Fact]
    public void C2_C5_CityShowsTheInterstitialThenLoadsWithARisingPercentage()
    {
        Classic.Menu();
        Assert.True(AdsIntegration.Instance.IsInterstitialLoaded());
        string log = Log("click PlayButton; wait 0.5; click StoryModeButton; wait 0.5; click City1; wait 1.6");
        Assert.Contains("Interstitial classic-interstitial-unit shown", log);
        Assert.True(Shown("LoadingPanel"));
        // Only the first space-separated word is parsed, so the loading text must begin with the
        // bare number; a text that starts with 42 followed by a space gives 42.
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

    /// <summary>
    /// Escape must act like the back button, including the click sound on the ScreenManager's audio
    /// source, with 0.3 s between presses. During loading and during play it must leave the current
    /// panel in place.
    /// </summary>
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

    /// <summary>
    /// Driver.Start set both flags true, so each toggle turns its flag off. A slider value of 0.5
    /// shows as 50 % and goes straight to AudioListener.volume.
    /// </summary>
    [Fact]
    public void C4_SettingsAreSavedOnChangeAndLoadedAtStart()
    {
        Classic.Menu();
        Run("click SettingButton; wait 0.5; slide VolumeSlider 0.5; slide SensitivitySlider 3.4; toggle AutoAim; toggle SlowMotion");
        Assert.Equal(new[] { "50 %", "3.4" }, new[] { Text("VolumeValue"), Text("SensitivityValue") });
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.False(Variable.AutoAim || Variable.SlowMotion);

        // The menu is restarted with Host.Start rather than Driver.Start, because Driver.Start
        // deletes all prefs. The live values are first changed away from the saved ones, so the
        // checks after the 3.1 s splash show the saved settings were read back.
        PlayerPrefs.Reload();
        AudioListener.volume = 1f;
        Variable.Sensitivity = 2f; Variable.AutoAim = true; Variable.SlowMotion = true;
        Host.Start("MainMenu");
        Run("wait 3.1");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(3.4f, Variable.Sensitivity);
        Assert.False(Variable.AutoAim || Variable.SlowMotion);
        Run("click SettingButton; wait 0.5");
        Assert.Equal(0.5f, Find<Slider>("VolumeSlider").value);
        Assert.Equal("50 %", Text("VolumeValue"));
        Assert.False(Find<Toggle>("AutoAim").isOn || Find<Toggle>("SlowMotion").isOn);
    }

    /// <summary>
    /// Enemies per barricade follow the city number: city 3 puts three active enemies at each
    /// barricade for 24 in all, which means eight barricades (24 / 3). City 2 gives 16 and city 4
    /// gives 32 elsewhere in this class.
    /// </summary>
    [Fact]
    public void C6_StoryRegionPutsNEnemiesAtEachBarricade()
    {
        Classic.Game(3);
        Assert.Equal(24, Classic.Enemies().Length);
        Assert.All(Find<GameLoop>("GameLoop").barricades, b => Assert.Equal(3, b.enemies.Count(e => e.activeSelf)));
    }

    /// <summary>
    /// Endless starts at 8 enemies, one per barricade, and three NextLoop calls bring it to 32,
    /// four per barricade. The fourth call raises maxHit from 2 to 3 with fireRate at 1.0, and the
    /// fifth raises it to 5. Past that point the count per barricade stays between one and four.
    /// </summary>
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
        loop.NextLoop();
        Assert.Equal(5, enemy.maxHit);
        Assert.All(loop.barricades, b => Assert.InRange(b.enemies.Count(e => e.activeSelf), 1, 4));
    }

    /// <summary>
    /// Within a second of patrolling the enemy's z must change while it stays unalerted. Five
    /// UpButton steps then bring the player close enough to alert it.
    /// </summary>
    [Fact]
    public void C7_EnemyPatrolsThenNearThePlayerAlertsAndFiresBulletsThatSlowTimeAndHurt()
    {
        Classic.Game(1);
        Enemy enemy = Classic.Enemies()[0];
        Vector3 start = enemy.transform.position;
        Run("wait 1");
        Assert.NotEqual(start.z, enemy.transform.position.z);
        Assert.False(enemy.IsAlert);
        Run("click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1");
        bool bullets = false, slowed = false, restored = false;
        // The loop stops at the first hit or after 1200 frames. restored is updated before slowed,
        // so only a return to timeScale 1 on a later frame than a slowed one counts. One bullet
        // hit costs 0.05, taking health from 1 to 0.95.
        for (int frame = 0; frame < 1200 && Player.Instance.health == 1f; frame++)
        {
            Engine.Step();
            bullets |= All<EnemyBullet>().Length > 0;
            restored |= slowed && Time.timeScale == 1f;
            slowed |= Time.timeScale < 1f;
        }
        Assert.True(enemy.IsAlert);
        Assert.True(bullets && slowed && !restored);
        Assert.Equal(0.95f, Player.Instance.health, 3);
        // The bullet nearest the player is taken as the one that hit. Assert.False on it relies on
        // a destroyed Unity object comparing as false, so that bullet must be gone within 0.4 s.
        EnemyBullet hit = All<EnemyBullet>().OrderBy(b => Vector3.Distance(b.transform.position, Player.Instance.transform.position)).First();
        Run("wait 0.4");
        Assert.False(hit);
        Run("click UpButton; wait 1; click UpButton; wait 1; click UpButton; wait 1; key I; wait 1");
    }

    /// <summary>
    /// The test expects Die(false, true) to alert the enemy on the first call and kill it on the
    /// second, scoring 5. Die(true, false) on another enemy adds 10, taking the score from 5 to 15.
    /// </summary>
    [Fact]
    public void C7_HitAlerts_DeathScoresAndCounts()
    {
        Classic.Game(1);
        Enemy[] enemies = Classic.Enemies();
        enemies[0].Die(false, true);
        Assert.True(enemies[0].gameObject.activeSelf && enemies[0].IsAlert);
        enemies[0].Die(false, true);
        Assert.False(enemies[0].gameObject.activeSelf);
        Assert.Equal(1, Variable.Killed);
        Assert.Equal(5, Variable.StoryModeScore);
        Assert.True(Shown("Ragdoll(Clone)"));
        enemies[1].Die(true, false);
        Assert.Equal(15, Variable.StoryModeScore);
    }

    /// <summary>
    /// Up, Up, Down, Up ends at cover index 2, and BarricadesCrossed counts two because the
    /// revisited point is not counted again. After the 4 s walk the player stands at z 10. Three
    /// Downs from index 2 end at 0, so the index stops at 0.
    /// </summary>
    [Fact]
    public void C8_UpAndDownWalkBetweenCoverPointsAndCountNewOnes()
    {
        Classic.Game(1);
        Run("click UpButton; wait 0.1; click UpButton; wait 0.1; click DownButton; wait 0.1; click UpButton; wait 4");
        Assert.Equal(2, Player.Instance.positionIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("BarricadesCrossed"));
        Assert.Equal(10f, Player.Instance.transform.position.z, 3);
        Run("click DownButton; wait 0.1; click DownButton; wait 0.1; click DownButton; wait 0.1");
        Assert.Equal(0, Player.Instance.positionIndex);
    }

    /// <summary>
    /// The first fire click crouches and enables firing. The second locks the nearest enemy and
    /// switches to the first-person camera, with the joystick and crosshair hidden. Within 2 s that
    /// enemy dies, the kill text reads 1, and the third-person view returns with firing off.
    /// </summary>
    [Fact]
    public void C8_FireCrouchesThenLocksTheNearestEnemyAndShootsItDown()
    {
        Classic.Game(1);
        Enemy nearest = Classic.Enemies()[0];
        Run("click FireButton; wait 0.1");
        Assert.True(Player.Instance.GetComponent<Animation>().IsPlaying("Crouch"));
        Assert.True(Player.Instance.CanFire);
        Run("click FireButton; wait 0.1");
        Assert.True(Shown("FPSCamera"));
        Assert.False(Shown("TPSCamera") || Shown("Joystick") || Shown("Crosshair"));
        Run("wait 2");
        Assert.False(nearest.gameObject.activeSelf);
        Assert.Equal("1", Text("KilledText"));
        Assert.True(Shown("TPSCamera") && Shown("Joystick"));
        Assert.False(Player.Instance.CanFire);
    }

    /// <summary>
    /// Horizontal input is held for 0.15 s during the lock, yet the view must still point within 1
    /// degree of the locked enemy. This needs the AutoAim flag that Driver.Start turns on.
    /// </summary>
    [Fact]
    public void C8_AutoAimKeepsTheLockedViewOnTheEnemy()
    {
        Classic.Game(1);
        Enemy nearest = Classic.Enemies()[0];
        Run("click FireButton; wait 0.1; click FireButton; wait 0.05; axis Horizontal 1; wait 0.15; axis Horizontal 0");
        Transform view = GameObject.Find("FPSCamera").transform;
        Assert.InRange(Vector3.Angle(view.forward, nearest.transform.position - view.position), 0f, 1f);
    }

    /// <summary>
    /// UpButtonFPS before the two fire clicks makes the lock take the head. One shot kills for 10
    /// points, and headshotExecuted clears within 0.6 s.
    /// </summary>
    [Fact]
    public void C8_HeadLockShotKillsAtOnceAndHoldsEnemyFire()
    {
        Classic.Game(1);
        Run("click UpButtonFPS; wait 0.1; click FireButton; wait 0.1; click FireButton; wait 0.1");
        Assert.True(Player.Instance.headLocked);
        Assert.Equal(1, Variable.Killed);
        Assert.Equal(10, Variable.StoryModeScore);
        Assert.True(Player.Instance.headshotExecuted);
        Run("wait 0.6");
        Assert.False(Player.Instance.headshotExecuted);
    }

    /// <summary>
    /// The sniper holds 5 rounds, so the first scoped shot leaves 4. Shots then go every 0.5 s,
    /// capped at 30 tries, until the magazine is empty. It refills to 5 within 0.3 s while the gun
    /// plays its Reload animation.
    /// </summary>
    [Fact]
    public void C8_ZoomFirstPersonFireSpendsAmmoAndReloads_NextGunHeldFireAndBack_Autofire()
    {
        Classic.Game(1);
        Run("click ZoomButton; wait 0.1");
        Assert.Equal(PlayerMode.FirstPersonController, Player.Instance.mode);
        Assert.True(Shown("Scope"));
        Run("wait 0.5; click FireButton; wait 0.1");
        Assert.Equal("4", Text("GunAmmoText"));
        for (int i = 0; i < 30 && Player.Instance.GetCurrentGun().ammo > 0; i++) Run("wait 0.4; click FireButton; wait 0.1");
        Assert.Equal("0", Text("GunAmmoText"));
        Run("wait 0.3");
        Assert.Equal(5, Player.Instance.GetCurrentGun().ammo);
        Assert.True(Player.Instance.GetCurrentGun().GetComponent<Animation>().IsPlaying("Reload"));
        Run("click NextGunButton; wait 0.2");
        Assert.Equal("Rifle", Text("GunNameText"));

        // The rifle keeps firing while its button is held: the text reads 30 at 0.4 s, and after
        // two seconds the aimed enemy is dead with 26 to 28 rounds left. A further second must
        // leave the count unchanged, so firing stops on release.
        Enemy target = Classic.Enemies()[0];
        Player.Instance.firstPersonCamera.transform.LookAt(target.transform);
        Run("press FireButton; wait 0.4");
        Assert.Equal("30", Text("GunAmmoText"));
        Run("wait 1.6; release FireButton; wait 0.1");
        Assert.False(target.gameObject.activeSelf);
        int ammo = Player.Instance.GetCurrentGun().ammo;
        Assert.InRange(ammo, 26, 28);
        Run("wait 1");
        Assert.Equal(ammo.ToString(), Text("GunAmmoText"));

        // Zoom again returns to third person, where the autofire button sets CanFire only while it
        // is pressed.
        Run("click ZoomButton; wait 0.1");
        Assert.Equal(PlayerMode.ThirdPersonController, Player.Instance.mode);
        Assert.True(Shown("TPSCamera") && Shown("AutofireButton"));
        Run("press AutofireButton");
        Assert.True(Player.Instance.CanFire);
        Run("release AutofireButton");
        Assert.False(Player.Instance.CanFire);
    }

    /// <summary>
    /// Health starts at 1, so the first 0.6 leaves 0.4 with no failure and the second ends the run,
    /// saving Dead as 1. At 0.5 s the failed message is partway through its fade, with alpha
    /// between 0.01 and 0.9. By 2 s the interstitial has shown and the game-over panel reports
    /// Failed, and ResultCode must not be saved in this flow.
    /// </summary>
    [Fact]
    public void C8_C12_HealthRunsOutIntoFailedThenTheInterstitialThenGameOver()
    {
        Classic.Game(1);
        Player.Instance.DecreaseHealth(0.6f);
        Assert.False(Shown("FailedMessage"));
        Player.Instance.DecreaseHealth(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("Dead"));
        Run("wait 0.5");
        Assert.InRange(Find<Text>("FailedMessage").color.a, 0.01f, 0.9f);
        string log = Log("wait 1.5");
        Assert.Contains("Interstitial classic-interstitial-unit shown", log);
        Assert.Equal("Failed", Variable.GameOverStatus);
        Assert.True(Shown("GameOverPanel"));
        Assert.False(PlayerPrefs.HasKey("ResultCode"));
    }

    /// <summary>
    /// The player walks up five points to alert the nearest enemy and kills it, then walks back
    /// down and kills all but enemies[1]. The wave must not complete until that last one dies.
    /// After the message and the 2 s interstitial, loop 2 has 16 enemies, two per barricade, and
    /// enemies[0], still the same object, moves on patrol again.
    /// </summary>
    [Fact]
    public void C8_C12_AWaveEndsOnlyWithTheLastEnemy_ThenTheNextRoundStartsWithPatrols()
    {
        Classic.Game(0);
        Enemy[] enemies = Classic.Enemies();
        Run("click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 8");
        Assert.True(enemies[0].IsAlert);
        enemies[0].Die(true, false);
        Run("click DownButton; wait 0.1; click DownButton; wait 0.1; click DownButton; wait 0.1; click DownButton; wait 0.1; click DownButton; wait 8");
        foreach (Enemy enemy in enemies.Skip(2)) enemy.Die(true, false);
        Assert.False(Shown("WaveCompletedMessage"));
        enemies[1].Die(true, false);
        Assert.True(Shown("WaveCompletedMessage"));
        Assert.Contains("Interstitial classic-interstitial-unit shown", Log("wait 2"));
        Assert.Equal(2, Variable.Loop);
        Assert.Equal(16, Classic.Enemies().Length);
        Assert.True(Shown("HudPanel"));
        Vector3 at = enemies[0].transform.position;
        Run("wait 1");
        Assert.NotEqual(at, enemies[0].transform.position);
    }

    /// <summary>
    /// City 4 has 32 enemies, as the kill count shows, and each Die(true, false) scores 10, giving
    /// the saved 320. The analytics line must be printed by 5.2 s. Completion unlocks City5 and
    /// endless, turns the radar off, and must not add the score again a second later.
    /// </summary>
    [Fact]
    public void C9_C10_HudShowsKillsGunAndAmmo_AnalyticsEveryFiveSeconds_CompletedRegionUnlocks_NextShowsComingSoon()
    {
        Classic.Game(4);
        Assert.Equal(new[] { "0", "Sniper", "5" }, new[] { Text("KilledText"), Text("GunNameText"), Text("GunAmmoText") });
        string log = Log("wait 5.2");
        Assert.Contains("Analytics event: Story Mode / Region 4 | Baricade 0 | Killed 0 | Death No", log);
        foreach (Enemy enemy in Classic.Enemies()) enemy.Die(true, false);
        Run("wait 2");
        Assert.True(Shown("GameCompletedPanel"));
        Assert.Equal(32, Variable.Killed);
        Assert.Equal(new[] { 1, 1, 320 }, new[] { PlayerPrefs.GetInt("City5Unlocked"), PlayerPrefs.GetInt("EndlessModeUnlocked"), PlayerPrefs.GetInt("StoryModeScore") });
        Assert.False(Player.Instance.GetComponent<RadarSystem>().enabled);
        Run("wait 1");
        Assert.Equal(320, PlayerPrefs.GetInt("StoryModeScore"));
        Run("click NextButton; wait 0.5");
        Assert.True(Shown("CommingSoonPanel"));
        Run("click MenuButton; wait 8");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Pause must show its panel by 0.5 s, clear ScreenManager.Started and disable the radar, with
    /// time at 0. The resume button's sound starts between 0.5 and 0.8 s after the click. Resume
    /// must restore all of these.
    /// </summary>
    [Fact]
    public void C10_C15_PauseSoundsItsButtonsThenStopsTime_ResumeAndRestart()
    {
        Classic.Game(2);
        Run("click PauseButton; wait 0.5");
        Assert.True(Shown("PausedPanel"));
        Assert.False(ScreenManager.Started);
        Assert.False(Player.Instance.GetComponent<RadarSystem>().enabled);
        Assert.False(Find<AudioSource>("ResumeButton").isPlaying);
        Run("wait 0.3");
        Assert.True(Find<AudioSource>("ResumeButton").isPlaying);
        Assert.Equal(0f, Time.timeScale);
        Run("click ResumeButton; wait 0.5");
        Assert.True(Shown("HudPanel") && ScreenManager.Started);
        Assert.True(Player.Instance.GetComponent<RadarSystem>().enabled);
        Assert.Equal(1f, Time.timeScale);

        // One kill scores 10 before the restart, and that score must already be saved while the
        // loading panel shows. After 8 s city 2 reloads with 16 enemies and LastLoop 2.
        Classic.Enemies()[0].Die(true, false);
        Run("click PauseButton; wait 1; click RestartButton; wait 0.5");
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal(10, PlayerPrefs.GetInt("StoryModeScore"));
        Run("wait 8");
        Assert.Equal(16, Classic.Enemies().Length);
        Assert.Equal(2, Variable.LastLoop);
    }

    /// <summary>
    /// Menu from pause must return to index 3 with the main menu up. In the second game a full
    /// health loss leads after 2 s to Retry, which reloads index 4 with health back at 1. Menu from
    /// the next game-over screen returns to index 3.
    /// </summary>
    [Fact]
    public void C10_MenuFromPauseRetryAndMenu()
    {
        Classic.Game(1);
        Run("click PauseButton; wait 1; click MenuFromPauseButton; wait 8");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("MainMenuPanel"));

        Classic.Game(1);
        Player.Instance.DecreaseHealth(1f);
        Run("wait 2; click RetryButton; wait 8");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Player.Instance.health);
        Player.Instance.DecreaseHealth(1f);
        Run("wait 2; click MenuButton; wait 8");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// The player takes four Up steps here, one fewer than in C7, and frames run until the alert or
    /// 600 frames. The enemy must still be more than 7 units away and listed in the Detector's
    /// nearbyEnemies, so the alert cannot have come from its own range.
    /// </summary>
    [Fact]
    public void C11_DetectorAlertsAnEnemyBeforeItsOwnSevenUnits()
    {
        Classic.Game(1);
        Enemy enemy = Classic.Enemies()[0];
        Run("click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1; click UpButton; wait 0.1");
        for (int frame = 0; frame < 600 && !enemy.IsAlert; frame++) Engine.Step();
        Assert.True(enemy.IsAlert);
        Assert.True(Vector3.Distance(enemy.transform.position, Player.Instance.transform.position) > 7f);
        Assert.Contains(enemy.gameObject, Find<Detector>("Detector").nearbyEnemies);
    }

    [Fact]
    public void C13_DeveloperKeys()
    {
        Classic.Game(1);
        Run("key J");
        Assert.Equal(new[] { 150, 2 }, new[] { Variable.Killed, Variable.Loop });
        Run("key I");
        Assert.Equal(32, Player.Instance.positionIndex);
        Run("key Insert");
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "EndlessModeUnlocked", "City2Unlocked", "City3Unlocked", "City4Unlocked" }.Select(k => PlayerPrefs.GetInt(k)));
        Run("key Delete");
        Assert.False(PlayerPrefs.HasKey("City2Unlocked"));
        Run("key O");
        Assert.True(File.Exists("D:\\MyScreenshots\\1.png"));
        File.Delete("D:\\MyScreenshots\\1.png");
    }

    /// <summary>
    /// After a 3 s walk the third-person camera must sit 6 units behind the player on z, to one
    /// decimal. Three seconds of right stick swing it to x between -1 and -0.3. Half a second of
    /// the same input in first person turns that view to a yaw between 20 and 40 degrees.
    /// </summary>
    [Fact]
    public void C14_ThirdPersonCameraFollows_JoystickTurnsItAndTheFirstPersonView()
    {
        Classic.Game(1);
        Run("click UpButton; wait 3");
        Transform camera = GameObject.Find("TPSCamera").transform;
        Assert.Equal(Player.Instance.transform.position.z - 6f, camera.position.z, 1);
        Run("axis Horizontal 1; wait 3; axis Horizontal 0");
        Assert.InRange(camera.position.x, -1f, -0.3f);
        Run("click ZoomButton; wait 0.1; axis Horizontal 1; wait 0.5; axis Horizontal 0");
        Assert.InRange(GameObject.Find("FPSCamera").transform.eulerAngles.y, 20f, 40f);
    }
}
