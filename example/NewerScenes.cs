// The newer flow's scenes, 0 "Splash", 1 "Menu" and 2 "Game", with the objects and wiring that
// its scripts look up.
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Builds the three scenes of the newer flow. Each panel's buttons are wired straight to methods on
/// the Menu or GameGUI script.
/// </summary>
public static class NewerScenes
{
    public static void Splash()
    {
        // The Splash scene holds only the ads object and a canvas with a text.
        AdsManager ads = Obj("AdsManager").AddComponent<AdsManager>();
        ads.Banner_Id = "banner-unit";
        // Two interstitial ids are given, against a single banner id.
        ads.Interstitial_Ids = new[] { "interstitial-unit-0", "interstitial-unit-1" };
        Text(Obj("Canvas"), "SplashText", "Loading...");
    }

    public static void Menu()
    {
        // A plain canvas object that every panel below hangs under.
        GameObject canvas = Obj("Canvas");
        GameObject menuObject = Obj("Menu");
        menuObject.AddComponent<AudioSource>();
        Menu menu = menuObject.AddComponent<Menu>();
        menu.rateuslink = "market://details?id=shooter";
        menu.morelink = "market://search?q=pub:shooter";

        // The only menu panel left active, so the menu opens on it.
        menu.menupanel = Obj("MenuPanel", canvas);
        Button(menu.menupanel, "PlayButton", menu.playpressed);
        Button(menu.menupanel, "SettingButton", menu.settingpressed);
        Button(menu.menupanel, "HelpButton", menu.helppressed);
        Button(menu.menupanel, "MoreButton", menu.morepressed);
        Button(menu.menupanel, "RateButton", menu.rateuspressed);
        Button(menu.menupanel, "ExitButton", menu.exitpressed);

        menu.settingpanel = Obj("SettingPanel", canvas, active: false);
        // Both sound buttons call the same volumechange method, and both are stored on the Menu
        // script.
        menu.soundOnbutton = Button(menu.settingpanel, "SoundOnButton", menu.volumechange).gameObject;
        menu.sounOffbutton = Button(menu.settingpanel, "SoundOffButton", menu.volumechange).gameObject;
        menu.autoaimOnbutton = Button(menu.settingpanel, "AutoAimOnButton", menu.autoaimchange).gameObject;
        menu.autoaimOffbutton = Button(menu.settingpanel, "AutoAimOffButton", menu.autoaimchange).gameObject;
        Button(menu.settingpanel, "BackButton", menu.backpressed);

        menu.helppanel = Obj("HelpPanel", canvas, active: false);
        // Declared before the lambdas so that both capture the same variable. It is assigned on
        // the next line, before any click can happen.
        GameObject large = null;
        Button(menu.helppanel, "SmallImage", () => menu.smallimageclicked(large));
        // Both lambdas read large when clicked, so each passes the LargeImage object to the menu.
        large = Button(menu.helppanel, "LargeImage", () => menu.largeimageclicked(large)).gameObject;
        // LargeImage starts hidden.
        large.SetActive(false);
        Button(menu.helppanel, "BackButton", menu.backpressed);

        menu.exitpanel = Obj("ExitPanel", canvas, active: false);
        Button(menu.exitpanel, "YesButton", menu.yespressed);
        Button(menu.exitpanel, "NoButton", menu.backpressed);

        menu.modepanel = Obj("ModePanel", canvas, active: false);
        Button(menu.modepanel, "StoryButton", menu.storymodepressed);
        menu.endlessbutton = Button(menu.modepanel, "EndlessButton", menu.endlessmodepressed);
        // The open, close and lock images are plain children of the Mode panel.
        menu.endlessopen = Image(menu.modepanel, "EndlessOpen").gameObject;
        menu.endlessclose = Image(menu.modepanel, "EndlessClose").gameObject;
        menu.endlesslock = Image(menu.modepanel, "EndlessLock").gameObject;
        menu.storyscoretext = Text(menu.modepanel, "StoryScoreText");
        menu.endlessscoretext = Text(menu.modepanel, "EndlessScoreText");
        Button(menu.modepanel, "BackButton", menu.backpressed);

        menu.storypanel = Obj("StoryPanel", canvas, active: false);
        menu.levelslock = new GameObject[8];
        // Button Level1 passes 0, so levelpressed gets a zero-based index.
        for (int i = 0; i < 8; i++)
        {
            // Each lambda captures its own copy of the level index.
            int level = i;
            Button(menu.storypanel, "Level" + (i + 1), () => menu.levelpressed(level));
            // Each lock image is created right after its level button, so it becomes that button's
            // next sibling. While the lock is active, the host's click check treats the button as
            // covered.
            menu.levelslock[i] = Image(menu.storypanel, "Lock" + (i + 1)).gameObject;
        }
        Button(menu.storypanel, "BackButton", menu.backpressed);

        menu.loadingpanel = Obj("LoadingPanel", canvas, active: false);
        // The loading text starts at "0 %" inside a hidden panel.
        menu.loadingtext = Text(menu.loadingpanel, "LoadingText", "0 %");
    }

    public static void Game()
    {
        // First, so that its Start sets the enemy count before GameGUI's Start shows it.
        GameManager manager = Obj("GameManager").AddComponent<GameManager>();
        GameObject canvas = Obj("Canvas");
        GameObject guiObject = Obj("GameGUI");
        guiObject.AddComponent<AudioSource>();
        GameGUI gui = guiObject.AddComponent<GameGUI>();
        // HUD is the object the GUI script holds as allcanvas. The crosshair, texts and health bar
        // all hang under it.
        gui.allcanvas = Obj("HUD", canvas);
        gui.crosshair = Image(gui.allcanvas, "Crosshair").gameObject;
        // The hit screen starts hidden, unlike the other HUD images.
        gui.hitscreen = Image(gui.allcanvas, "HitScreen", active: false).gameObject;
        gui.bulletsText = Text(gui.allcanvas, "BulletsText");
        gui.enemieskilledText = Text(gui.allcanvas, "EnemiesText");
        gui.healthbar = Image(gui.allcanvas, "HealthBar");
        GameObject radarPanel = Obj("Radar", gui.allcanvas);
        Button(gui.allcanvas, "PauseButton", gui.pausepressed);

        // The pause, complete and fail panels all start inactive, each under the canvas.
        gui.pausepanel = Obj("PausePanel", canvas, active: false);
        Button(gui.pausepanel, "ResumeButton", gui.resumepressed);
        Button(gui.pausepanel, "RestartButton", gui.restartpressed);
        Button(gui.pausepanel, "HomeButton", gui.homepressed);
        gui.levelcompletepanel = Obj("LevelCompletePanel", canvas, active: false);
        gui.nextbtn = Button(gui.levelcompletepanel, "NextButton", gui.nextpressed).gameObject;
        Button(gui.levelcompletepanel, "RestartButton", gui.restartpressed);
        Button(gui.levelcompletepanel, "HomeButton", gui.homepressed);
        gui.levelfailpanel = Obj("LevelFailPanel", canvas, active: false);
        Button(gui.levelfailpanel, "RestartButton", gui.restartpressed);
        Button(gui.levelfailpanel, "HomeButton", gui.homepressed);

        // The player looks down +z from the origin; every level's enemies stand in a line ahead.
        GameObject playerObject = Obj("Player");
        playerObject.tag = "Player";
        Sphere(playerObject, 1f);
        Player player = playerObject.AddComponent<Player>();
        Soldier soldier = playerObject.AddComponent<Soldier>();
        gui.radar = playerObject.AddComponent<RadarSystem>();
        gui.radar.panel = radarPanel.transform;
        gui.radar.blip = Prefab("Blip");
        gui.radar.blip.AddComponent<Image>();
        GameObject gunObject = Obj("Mygun", playerObject, 0, 0.5f, 0);
        // Set to first-person mode with no path positions and no guns. The gun object serves as
        // the player's first-person camera.
        player.mode = PlayerMode.FirstPersonController;
        player.firstPersonCamera = gunObject;
        player.positions = new Transform[0];
        player.guns = new Gun[0];
        gunObject.AddComponent<AudioSource>();
        Mygun gun = gunObject.AddComponent<Mygun>();
        gun.isSniper = true;
        gun.firerate = 0.25f;
        gun.fire = Clip("Fire", 0.2f);
        gun.hidegun = Clip("Hide");
        gun.reloadgun = Clip("Reload", 1f);
        // The Animation gets the three clips already stored on the Mygun script.
        Animation(gunObject, gun.fire, gun.hidegun, gun.reloadgun);
        gun.firesound = Sound("Shot");
        gun.castlayer = Physics.DefaultRaycastLayers;
        gun.muzzle = Prefab("Muzzle");
        gun.bloodeffect = Prefab("Blood");
        // The camera is a child of the gun object, so it follows the gun.
        GameObject camera = Obj("Main Camera", gunObject);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // One unit ahead of the gun along its local z. Only its transform is stored on the gun.
        gun.firingposition = Obj("FiringPosition", gunObject, 0, 0, 1).AddComponent<FiringPosition>().transform;
        gun.bullet = Prefab("HeadBullet");
        HeadBullet bullet = gun.bullet.AddComponent<HeadBullet>();
        bullet.speed = 30f;
        // The bullet prefab carries its own children; the far camera among them starts inactive.
        bullet.linerender = Obj("LineRender", gun.bullet);
        bullet.closecamera = Obj("CloseCamera", gun.bullet);
        bullet.farcamera = Obj("FarCamera", gun.bullet, active: false);

        // A Transition on an object of its own, with an AudioSource beside it.
        Transition transition = Obj("Transition").AddComponent<Transition>();
        transition.gameObject.AddComponent<AudioSource>();

        manager.player = playerObject.transform;
        // levels, playerposition and totalenemies all have 8 slots and are indexed by the same
        // level number.
        manager.levels = new GameObject[8];
        manager.playerposition = new Transform[8];
        manager.totalenemies = new int[8];
        GameObject ragdoll = Prefab("Ragdoll");
        for (int i = 0; i < 8; i++)
        {
            // Levels start inactive. Every PlayerPosition object sits at the origin.
            manager.levels[i] = Obj("Level" + (i + 1), active: false);
            manager.playerposition[i] = Obj("PlayerPosition" + (i + 1)).transform;
            // Matches the two enemies the inner loop creates for each level.
            manager.totalenemies[i] = 2;
            // Each level has enemies at z 15 and 25.
            for (int e = 0; e < 2; e++) Enemy(manager.levels[i], playerObject.transform, ragdoll, 15 + 10 * e);
        }
        GameObject endless = Obj("EndlessEnemies");
        manager.endlessenemies = new GameObject[3];
        for (int e = 0; e < 3; e++)
        {
            // The endless enemies stand at z 15, 23 and 31 and start inactive.
            manager.endlessenemies[e] = Enemy(endless, playerObject.transform, ragdoll, 15 + 8 * e);
            manager.endlessenemies[e].SetActive(false);
        }
        // Health packs lie behind the player, beyond the far enemy's sight.
        manager.healthpacks = new GameObject[2];
        for (int h = 0; h < 2; h++)
        {
            // The packs lie at (-4, 0, -6) and (4, 0, -6), both inactive.
            GameObject pack = Obj("HealthPack" + (h + 1), x: h == 0 ? -4 : 4, z: -6, active: false);
            // Layer 2 is Ignore Raycast, so raycasts pass through the packs' trigger spheres.
            pack.layer = 2;
            Sphere(pack, 0.5f, true);
            pack.AddComponent<HealthPackets>().soldier = soldier;
            manager.healthpacks[h] = pack;
        }
    }

    /// <summary>An EnemyAI with a body tagged Enemy, a head tagged Head and two waypoints.</summary>
    static GameObject Enemy(GameObject group, Transform player, GameObject ragdoll, float z)
    {
        // A child of the group at local z. The groups are built at the origin, so this is also its
        // world z.
        GameObject go = Obj("Enemy", group, 0, 0, z);
        go.tag = "Enemy";
        Sphere(go, 1f);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        EnemyAI ai = go.AddComponent<EnemyAI>();
        ai.player = player;
        ai.actualAIstate = EnemyAI.AIState.Patrol;
        ai.castlayer = Physics.DefaultRaycastLayers;
        ai.idleanim = Clip("Idle"); ai.patrolanim = Clip("Walk"); ai.alertanim = Clip("Alert");
        ai.runanim = Clip("Run"); ai.fireanim = Clip("Fire");
        Animation(go, ai.idleanim, ai.patrolanim, ai.alertanim, ai.runanim, ai.fireanim);
        ai.firesound = Sound("EnemyShot");
        // The waypoints are children of the group, not of the enemy, so they stay put while the
        // enemy moves. They lie at z and z + 4.
        ai.waypoints = new[] { Obj("Waypoint", group, 0, 0, z).transform, Obj("Waypoint", group, 0, 0, z + 4).transform };
        ai.eyesandears = Obj("Eyes", go, 0, 1f, 0).transform;
        // The muzzle is placed 1 ahead at eye height and starts inactive.
        ai.muzzle = Obj("Muzzle", go, 0, 1f, 1, active: false);
        ai.Ragdoll = ragdoll;
        GameObject head = Obj("Head", go, 0, 1.5f, 0);
        head.tag = "Head";
        Sphere(head, 0.35f);
        ai.head = head.transform;
        // head is the child tagged Head; body is the enemy's own root transform.
        ai.body = go.transform;
        return go;
    }
}
