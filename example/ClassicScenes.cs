// The classic flow's scenes, 3 "MainMenu" and 4 "GamePlay", with the objects and wiring that its
// scripts look up. Buttons click into Transition.Click with their own name.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Make;

/// <summary>
/// Builds the two scenes of the classic flow in code. Both builders call Canvas first, because it
/// stores the Transition into the static field that Panel's button listeners and GamePlay's pointer
/// wiring use. Panels are built one after another under that canvas. Only the panel for the scene's
/// opening screen starts active.
/// </summary>
public static class ClassicScenes
{
    /// <summary>
    /// Set by Canvas on each call. Panel's click lambdas read this field when a click happens, not
    /// when the button is built. So the buttons call whichever Transition the most recent Canvas
    /// call stored.
    /// </summary>
    static Transition transition;

    /// <summary>
    /// Scene 3. The ScreenManager object also carries the ad setup, then the canvas and one panel
    /// per screen follow.
    /// </summary>
    public static void MainMenu()
    {
        GameObject managerObject = Obj("ScreenManager");
        ScreenManager manager = managerObject.AddComponent<ScreenManager>();
        // Built here before Canvas runs, so this is a separate clip object from the one Canvas
        // gives the Transition.
        manager.clickAudio = Sound("Click");
        manager.currentScreen = GameScreen.MainMenu;
        manager.handleBack = true;
        manager.lifeTime = 3f;
        manager.splashParent = "Canvas";
        manager.splashName = GameScreen.Splash;
        manager.trigger = GameScreen.MainMenu;
        // The list starts empty and is filled only by the loop below, one entry per row of the
        // table.
        manager.screenList = new List<ScreenInfo>();
        // Each screen and where Escape or Back leads from it.
        string[,] screens = {
            { GameScreen.MainMenu, GameScreen.Exit }, { GameScreen.Mode, GameScreen.MainMenu }, { GameScreen.Story, GameScreen.Mode },
            { GameScreen.Setting, GameScreen.MainMenu }, { GameScreen.Help, GameScreen.MainMenu }, { GameScreen.About, GameScreen.MainMenu },
            { GameScreen.Exit, GameScreen.MainMenu }, { GameScreen.CommingSoon, GameScreen.Story } };
        // GetLength(0) is the row count, 8 here. The Story row, for example, gives an entry named
        // Story whose target is Mode. Every entry names "Canvas" as both parents, the object
        // Canvas() creates.
        for (int i = 0; i < screens.GetLength(0); i++)
            manager.screenList.Add(new ScreenInfo { name = screens[i, 0], parentName = "Canvas", to = screens[i, 1], toParentName = "Canvas" });
        // Sits on the same object as the ScreenManager. Each AdKey pairs a name with an array of
        // unit keys, one key each here.
        AdsIntegration ads = managerObject.AddComponent<AdsIntegration>();
        ads.adKeys = new[] { new AdKey { name = "Banner", keys = new[] { "classic-banner-unit" } }, new AdKey { name = "Interstitial", keys = new[] { "classic-interstitial-unit" } } };

        // Must run before any Panel call, since it sets the transition field that the panels'
        // buttons use.
        GameObject canvas = Canvas();
        // Has no buttons and starts hidden. Its name is the splashName given to the manager above.
        Panel(canvas, GameScreen.Splash, false);
        // The only panel active at start, matching the manager's currentScreen.
        GameObject main = Panel(canvas, GameScreen.MainMenu, true, "PlayButton", "SettingButton", "HelpButton", "RateButton", "MoreButton");
        // Replaces the empty array Panel gave the Reloader. Only Play, Setting and Help get a
        // sound after their animation; Rate and More do not. FindChild finds the buttons Panel
        // just created under this panel.
        main.GetComponent<Reloader>().triggerAudios = new[] { "PlayButton", "SettingButton", "HelpButton" }.Select(n => SoundAfterAnimation(main.transform.FindChild(n).gameObject)).ToArray();

        GameObject mode = Panel(canvas, GameScreen.Mode, false, "StoryModeButton", "EndlessModeButton", "BackButton");
        Mode modeScript = mode.AddComponent<Mode>();
        // EndlessModeButton is the button Panel already created, so it keeps its click listener
        // into Transition.Click.
        modeScript.EndlessModeButton = mode.transform.FindChild("EndlessModeButton").GetComponent<Button>();
        modeScript.EndlessModeButton.gameObject.AddComponent<ButtonTransition>().useTransition = false;
        // The two score texts are plain children of the Mode panel, added after its buttons.
        modeScript.StoryModeScoreText = Text(mode, "StoryModeScoreText");
        modeScript.EndlessModeScoreText = Text(mode, "EndlessModeScoreText");
        // Added as a hidden child of the Mode panel, with a FadeOut on the text object.
        Message(mode, "Message", "Endless mode is locked");

        GameObject story = Panel(canvas, GameScreen.Story, false, "City1", "City2", "City3", "City4", "City5", "BackButton");
        StoryMode storyMode = story.AddComponent<StoryMode>();
        // Six slots so that the index equals the city number. Slot 0 stays empty.
        Button[] cities = new Button[6];
        for (int c = 1; c <= 5; c++)
        {
            cities[c] = story.transform.FindChild("City" + c).GetComponent<Button>();
            // For c = 1 the flag is true; for cities 2 to 5 it is false.
            cities[c].gameObject.AddComponent<ButtonTransition>().useTransition = c == 1;
        }
        // City1 goes to no field of StoryMode; only cities 2 to 5 are handed over.
        storyMode.City2 = cities[2]; storyMode.City3 = cities[3]; storyMode.City4 = cities[4]; storyMode.City5 = cities[5];
        Message(story, "Message", "This city is locked");

        // The settings' scripts sit on the canvas, which is always active, so that they load the
        // saved settings when the scene loads; their widgets are on the Setting panel.
        GameObject setting = Panel(canvas, GameScreen.Setting, false, "BackButton");
        // Created as a plain child of the Setting panel, so it has no click listener of its own.
        Slider volume = Widget<Slider>(setting, "VolumeSlider");
        // 0.8 agrees with the "80 %" text below, so the widget and its label match before any
        // change.
        volume.value = 0.8f;
        VolumeSlider volumeSlider = canvas.AddComponent<VolumeSlider>();
        volumeSlider.slider = volume;
        volumeSlider.value = Text(volume.gameObject, "VolumeValue", "80 %");
        // The listener drops the new value v and calls OnValueChanged with no argument. The script
        // therefore has to work from the slider field it was given.
        volume.onValueChanged.AddListener(v => volumeSlider.OnValueChanged());
        Slider sensitivity = Widget<Slider>(setting, "SensitivitySlider");
        // Min and max are set before the value. A Slider clamps its value to its range, so setting
        // 2 while the default maximum of 1 still held would store 1.
        sensitivity.minValue = 0.5f; sensitivity.maxValue = 5f; sensitivity.value = 2f;
        SensitivitySlider sensitivitySlider = canvas.AddComponent<SensitivitySlider>();
        sensitivitySlider.slider = sensitivity;
        // The label "2.0" matches the starting value of 2.
        sensitivitySlider.value = Text(sensitivity.gameObject, "SensitivityValue", "2.0");
        sensitivity.onValueChanged.AddListener(v => sensitivitySlider.OnValueChanged());
        Toggle autoAim = Widget<Toggle>(setting, "AutoAim");
        // Set before the listener is added, so this first value raises no call into the script.
        autoAim.isOn = true;
        AutoAim autoAimScript = canvas.AddComponent<AutoAim>();
        autoAimScript.toggle = autoAim;
        autoAim.onValueChanged.AddListener(v => autoAimScript.OnValueChanged());
        Toggle slowMotion = Widget<Toggle>(setting, "SlowMotion");
        // Same order as AutoAim: the starting value is set first, then the listener is added.
        slowMotion.isOn = true;
        SlowMotion slowMotionScript = canvas.AddComponent<SlowMotion>();
        slowMotionScript.toggle = slowMotion;
        slowMotion.onValueChanged.AddListener(v => slowMotionScript.OnValueChanged());

        // Help, About and Exit hold only buttons. Exit's Yes and No reach Transition.Click like
        // every other panel button.
        Panel(canvas, GameScreen.Help, false, "BackButton");
        Panel(canvas, GameScreen.About, false, "ExitButton");
        Panel(canvas, GameScreen.Exit, false, "YesButton", "NoButton");
        // Built after Exit and before CommingSoon, so it sits between them among the canvas's
        // children.
        LoadingPanel(canvas);
        Panel(canvas, GameScreen.CommingSoon, false, "BackButton");
    }

    /// <summary>
    /// Scene 4: the HUD and result panels, the game loop and its messages, the player with two
    /// cameras and guns, and eight barricades of four enemies each.
    /// </summary>
    public static void GamePlay()
    {
        // Must come first, because the Pointer calls below bind to the Transition it stores.
        GameObject canvas = Canvas();
        // Every name listed gets a button wired into Transition.Click. The HUD is active from the
        // start.
        GameObject hud = Panel(canvas, GameScreen.Hud, true, "PauseButton", "FireButton", "ZoomButton", "NextGunButton", "UpButton", "DownButton", "UpButtonFPS", "DownButtonFPS");
        GamePlay gamePlay = hud.AddComponent<GamePlay>();
        // The three texts are added to the HUD after its buttons.
        gamePlay.KilledText = Text(hud, "KilledText");
        gamePlay.GunNameText = Text(hud, "GunNameText");
        gamePlay.GunAmmoText = Text(hud, "GunAmmoText");
        // Only the GameObject is kept; it is handed to the player as its joystick.
        GameObject joystick = Image(hud, "Joystick").gameObject;
        GameObject autofire = Button(hud, "AutofireButton").gameObject;
        // The method groups turn into delegates bound to the Transition instance stored at this
        // moment.
        Pointer(autofire, transition.autofiredown, transition.autofiredownup);
        // FireButton already has a click listener from Panel. It now also gets press and release
        // calls.
        Pointer(hud.transform.FindChild("FireButton").gameObject, transition.OnPointerDown, transition.OnPointerUp);
        GameObject crosshair = Image(hud, "Crosshair").gameObject;
        // An empty container that the player's RadarSystem is pointed at below.
        GameObject radarPanel = Obj("Radar", hud);

        GameObject paused = Panel(canvas, GameScreen.Paused, false, "ResumeButton", "RestartButton", "MenuFromPauseButton");
        // As in MainMenu: the three pause buttons each get a sound after their animation.
        paused.GetComponent<Reloader>().triggerAudios = new[] { "ResumeButton", "RestartButton", "MenuFromPauseButton" }.Select(n => SoundAfterAnimation(paused.transform.FindChild(n).gameObject)).ToArray();
        Panel(canvas, GameScreen.GameOver, false, "RetryButton", "MenuButton");
        // The Completed panel is built inline, and only its NextButton is kept, for the GamePlay
        // script.
        gamePlay.NextButton = Panel(canvas, GameScreen.Completed, false, "NextButton", "MenuButton").transform.FindChild("NextButton").GetComponent<Button>();
        LoadingPanel(canvas);
        Panel(canvas, GameScreen.CommingSoon, false, "MenuButton");

        // Created before the messages, because the wave message needs a reference to it.
        GameLoop loop = Obj("GameLoop").AddComponent<GameLoop>();
        // All three messages are hidden children of the canvas. Only the wave message knows the
        // loop.
        FadeOut waveCompleted = Message(canvas, "WaveCompletedMessage", "Wave completed");
        waveCompleted.WaveCompleted = true;
        waveCompleted.gameLoop = loop;
        // Failed and Passed both set GameOver and differ only in their status string.
        FadeOut failed = Message(canvas, "FailedMessage", "Failed");
        failed.GameOver = true;
        failed.GameOverStatus = "Failed";
        FadeOut passed = Message(canvas, "PassedMessage", "Passed");
        passed.GameOver = true;
        passed.GameOverStatus = "Passed";

        // The player walks a path of cover points up the +z axis; the barricades' enemies face it.
        GameObject playerObject = Obj("Player");
        playerObject.tag = "Player";
        // A body collider of radius 1 on the player's root.
        Sphere(playerObject, 1f);
        Animation(playerObject, Clip("Crouch"));
        Player player = playerObject.AddComponent<Player>();
        // Lives on the player but draws its blips into the HUD's Radar container.
        RadarSystem radar = playerObject.AddComponent<RadarSystem>();
        radar.panel = radarPanel.transform;
        radar.blip = Prefab("Blip");
        // Added to the prefab itself, so every copy made from it carries the Image.
        radar.blip.AddComponent<Image>();
        // ViewPoint and Head sit at the same height, 1.5 above the player.
        Obj("ViewPoint", playerObject, 0, 1.5f, 0);
        GameObject playerHead = Obj("Head", playerObject, 0, 1.5f, 0);
        playerHead.AddComponent<Head>();
        Sphere(playerHead, 0.7f);
        GameObject detector = Obj("Detector", playerObject);
        // Layer 2 is Unity's built-in Ignore Raycast layer. The large trigger sphere below
        // therefore does not catch raycasts.
        detector.layer = 2;
        Sphere(detector, 9f, true);
        detector.AddComponent<Detector>();
        GameObject path = Obj("Path");
        player.positions = new Transform[33];
        // Points are 5 apart along z. Point0 is at 0 and Point32 at 160, all children of Path.
        for (int i = 0; i < 33; i++) player.positions[i] = Obj("Point" + i, path, 0, 0, 5 * i).transform;
        player.joystick = joystick;
        player.autofireButton = autofire;
        player.Crosshairtps = crosshair;
        player.waveCompletedMessage = waveCompleted.gameObject;
        player.failedMessage = failed.gameObject;
        player.passedMessage = passed.gameObject;

        // Starts inactive, 1.2 above the player. The third-person camera is the one active at
        // start.
        player.firstPersonCamera = Obj("FPSCamera", playerObject, 0, 1.2f, 0, false);
        player.firstPersonCamera.AddComponent<FPSCamera>();
        player.firstPersonCamera.AddComponent<Camera>();
        // Both cameras carry the MainCamera tag. Only one of them is active at start.
        player.firstPersonCamera.tag = "MainCamera";
        // The Sniper gets chamber 5 and maxFires 1; the Rifle gets 30 and 30. Both guns are
        // children of the first-person camera.
        player.guns = new[] { Gun(player.firstPersonCamera, "Sniper", 5, 1), Gun(player.firstPersonCamera, "Rifle", 30, 30) };

        // Placed unparented at (0, 3, -6), which matches the follow distance 6 and height 3 set
        // below.
        player.thirdPersonCamera = Obj("TPSCamera", null, 0, 3, -6);
        player.thirdPersonCamera.tag = "MainCamera";
        player.thirdPersonCamera.AddComponent<Camera>();
        // A bare Behaviour fills the motionBlur slot.
        player.motionBlur = player.thirdPersonCamera.AddComponent<Behaviour>();
        SmoothFollow follow = player.thirdPersonCamera.AddComponent<SmoothFollow>();
        // target and heightDamping are private fields of SmoothFollow, so they are set through
        // reflection. If a field name did not match, GetField would return null and SetValue would
        // throw.
        typeof(SmoothFollow).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follow, playerObject.transform);
        typeof(SmoothFollow).GetField("heightDamping", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follow, 2f);
        follow.distance = 6f;
        follow.height = 3f;

        // All three are kept out of the scene as copies for Instantiate. The same prefabs are
        // shared by every enemy.
        GameObject spark = Prefab("Spark"), ragdoll = Prefab("Ragdoll"), bullet = Prefab("EnemyBullet");
        bullet.AddComponent<AudioSource>();
        Sphere(bullet, 0.1f);
        EnemyBullet enemyBullet = bullet.AddComponent<EnemyBullet>();
        enemyBullet.hitAudio = Sound("BulletHit", 0.3f);
        enemyBullet.missAudio = Sound("BulletMiss", 0.3f);
        bullet.AddComponent<MoveForward>();
        // The array length and the loop count below are both 8, so every slot gets filled.
        loop.barricades = new Barricade[8];
        for (int b = 0; b < 8; b++)
        {
            // Barricades are unparented at z = 28 + 20·b, from 28 for Barricade1 to 168 for
            // Barricade8.
            Barricade barricade = Obj("Barricade" + (b + 1), null, 0, 0, 28 + 20 * b).AddComponent<Barricade>();
            barricade.enemies = new GameObject[4];
            for (int e = 0; e < 4; e++)
                barricade.enemies[e] = Enemy(barricade, -0.3f + 0.2f * e, 28 + 20 * b, spark, bullet, ragdoll);
            loop.barricades[b] = barricade;
        }

        Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
        Obj("Developer").AddComponent<Developer>();
    }

    /// <summary>An Enemy with a body tagged Enemy, a head tagged Head, a gun and two waypoints.</summary>
    static GameObject Enemy(Barricade barricade, float x, float z, GameObject spark, GameObject bullet, GameObject ragdoll)
    {
        // Unparented and inactive, at world position (x, 0, z). This is the same z as its
        // barricade.
        GameObject go = Obj("Enemy", null, x, 0, z, false);
        go.tag = "Enemy";
        Sphere(go, 1f);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.walk = Clip("Walk", 1f);
        enemy.fire = Clip("StandingFire", 0.5f);
        // WalkFire goes only to the Animation component; no Enemy field keeps it.
        Animation(go, enemy.walk, Clip("WalkFire", 1f), enemy.fire);
        enemy.fireAudio = Sound("EnemyShot");
        enemy.spark = spark; enemy.bullet = bullet; enemy.Ragdoll = ragdoll;
        enemy.barricade = barricade;
        // The waypoints are children of the barricade at local z 0 and 3. Their world z is
        // therefore the barricade's z and 3 more.
        enemy.positions = new[] { Obj("Waypoint", barricade.gameObject, x, 0, 0), Obj("Waypoint", barricade.gameObject, x, 0, 3) };
        GameObject head = Obj("Head", go, 0, 1.5f, 0);
        head.tag = "Head";
        Sphere(head, 0.35f);
        // Placed at head height, with its FiringPosition 1 unit ahead along its local z.
        GameObject gun = Obj("Gunable", go, 0, 1.5f, 0);
        gun.AddComponent<Gunable>();
        Obj("FiringPosition", gun, 0, 0, 1).AddComponent<FiringPosition>();
        return go;
    }

    static Gun Gun(GameObject parent, string name, int chamber, int maxFires)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<AudioSource>();
        Gun gun = go.AddComponent<Gun>();
        gun.gunName = name;
        gun.range = 100f;
        // A gun starts with its ammo equal to the chamber size.
        gun.chamber = gun.ammo = chamber;
        gun.maxFires = maxFires;
        gun.readyClip = Clip("Ready", 0.3f); gun.fireClip = Clip("Fire", 0.3f); gun.reloadClip = Clip("Reload", 1f); gun.hideClip = Clip("Hide", 0.3f);
        Animation(go, gun.readyClip, gun.fireClip, gun.reloadClip, gun.hideClip);
        gun.readyAudio = Sound("Ready"); gun.fireAudio = Sound("Fire"); gun.reloadAudio = Sound("Reload", 1f); gun.hideAudio = Sound("Hide");
        GameObject scope = Obj("Scope", go);
        scope.AddComponent<RenderTextureCamera>();
        scope.AddComponent<Camera>();
        return gun;
    }

    static GameObject Canvas()
    {
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<AudioSource>();
        // Replaces the shared transition on every call.
        transition = canvas.AddComponent<Transition>();
        transition.buttonPath = "Texture/";
        transition.buttonAudio = Sound("Click");
        return canvas;
    }

    /// <summary>A panel with a Reloader and buttons that click into Transition.Click by name.</summary>
    static GameObject Panel(GameObject canvas, string name, bool active, params string[] buttons)
    {
        // The active flag decides whether this screen shows when the scene starts.
        GameObject panel = Obj(name, canvas, active: active);
        // Starts as an empty array, never null; callers that want sounds replace it afterwards.
        panel.AddComponent<Reloader>().triggerAudios = new TriggerAudio[0];
        foreach (string b in buttons)
        {
            // Each lambda gets its own copy of the name, which it passes to Click.
            string control = b;
            Button(panel, control, () => transition.Click(control));
        }
        return panel;
    }

    static void LoadingPanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, GameScreen.Loading, false);
        // The Loading panel has no buttons. Its Loading script shows progress in a text starting
        // at "0 %".
        panel.AddComponent<Loading>().loadingText = Text(panel, "LoadingText", "0 %");
    }

    static FadeOut Message(GameObject parent, string name, string text)
    {
        Text message = Text(parent, name, text);
        // The message stays hidden until something activates it. The FadeOut sits on the text's
        // own object.
        message.gameObject.SetActive(false);
        return message.gameObject.AddComponent<FadeOut>();
    }

    static T Widget<T>(GameObject parent, string name) where T : Component
    {
        // A bare object plus one component of type T. Unlike Button, it adds no Image and no
        // listener.
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A button whose sound plays once its animation has run.</summary>
    static TriggerAudio SoundAfterAnimation(GameObject button)
    {
        button.AddComponent<AudioSource>().clip = Sound("Whoosh");
        // The animator is given a single ButtonIn clip of 0.3.
        button.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("ButtonIn", 0.3f) } };
        // The returned TriggerAudio is what the Reloader's triggerAudios array holds.
        return button.AddComponent<TriggerAudio>();
    }
}
