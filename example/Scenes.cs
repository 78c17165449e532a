/*
 * Registers three scene builders with the host and builds each scene from code, wiring script
 * fields by hand. The menu is a few menu scripts and a settings slider. level1 and sandbox share
 * one layout whose positions are offsets from a start point. Level first makes the beacon and
 * ghost templates and takes them out of the scene, then the terrain, the player with camera,
 * grapple gun and sword, an enemy, a physics crate, replay objects, triggers and the escape menu.
 * The builders only create objects and set fields; the host wakes the scripts once the builder has
 * returned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes from its own scripts and wires their inspector fields, as the scenes
/// saved by the Unity editor would. Each level is one layout placed round the player's start.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every layout position is this start plus a fixed offset, so both levels have the same layout
    /// in different places.
    /// </summary>
    public static readonly Vector3 level1Start = new Vector3(-0.83f, 46.8f, -93);
    public static readonly Vector3 sandboxStart = new Vector3(.07f, 1.13f, 0);

    /// <summary>
    /// Called at each Game.Start. Registering a name again replaces its builder, so repeated calls
    /// are harmless.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("menu", Menu);
        Host.AddScene("level1", () => Level(level1Start, true));
        Host.AddScene("sandbox", () => Level(sandboxStart, false));
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        menu.AddComponent<MainMenu>();
        menu.AddComponent<levelSelect>();
        menu.AddComponent<loadSceneByName>();
        var settings = new GameObject("Settings").AddComponent<SettingsMenu>();
        // The slider is handed to the settings menu here, since no editor wiring exists to do it.
        settings.mainSlider = new GameObject("Slider").AddComponent<Slider>();
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// SetParent is called with worldPositionStays false, so the given position and scale are local
    /// to the parent, or world values when the parent is null. The GameObject constructor has
    /// already put the object in the scene.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, Vector3 scale, int layer = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { layer = layer, tag = tag };
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        g.transform.localScale = scale;
        return g;
    }

    /// <summary>
    /// A top-level box with a collider and renderer, used for terrain and the moving platform.
    /// </summary>
    static GameObject Solid(string name, Vector3 position, Vector3 scale, int layer = 0, string tag = "Untagged")
    {
        var g = Make(name, null, position, scale, layer, tag);
        g.AddComponent<BoxCollider>();
        g.AddComponent<MeshRenderer>();
        return g;
    }

    /// <summary>A trigger box on layer 2 (Ignore Raycast), so that rays pass through it.</summary>
    static GameObject Trigger(string name, Transform parent, Vector3 position, Vector3 scale)
    {
        var g = Make(name, parent, position, scale, 2);
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// o is the layout origin. For level1 the enemy lands at (-0.83, 46.8, -93) + (0, 0, 55) =
    /// (-0.83, 46.8, -38). saved selects the level1 variant.
    /// </summary>
    static void Level(Vector3 o, bool saved)
    {
        // level1 places the player from the save; the sandbox puts it at its fixed start.
        if (saved) new GameObject("PlayData").AddComponent<currentPlayData>();

        // A template: MakePrefab takes it out of the scene, so searches don't find it and its
        // scripts never run. BeaconSpawn gets it below as the object to copy.
        var beacon = Make("Beacon", null, Vector3.zero, Vector3.one, 0, "Beacon");
        beacon.AddComponent<MeshRenderer>();
        Host.MakePrefab(beacon);
        var ghost = Make("Ghost", null, Vector3.zero, Vector3.one, 0, "Ghost");
        var ghostCollider = ghost.AddComponent<BoxCollider>();
        ghostCollider.isTrigger = true;
        ghostCollider.size = V(1, 0.2f, 1);
        ghost.AddComponent<MeshRenderer>();
        // The replay fields point at the ghost's own children. When the ghost is instantiated,
        // Host.Clone redirects them to the copy's children, so each ghost drives its own particle
        // systems.
        var replay = ghost.AddComponent<replayClass>();
        replay.animator = ghost.AddComponent<Animator>();
        Make("View", ghost.transform, V(0, 0.06f, 0), Vector3.one).AddComponent<MeshRenderer>();
        replay.swordPS = Make("Sword", ghost.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        replay.forcePS = Make("Push", ghost.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        replay.ps = Make("Glow", ghost.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        replay.ps2 = Make("Trail", ghost.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        Host.MakePrefab(ghost);

        // Ground is centred 1.5 below the origin and is 1 tall, so its top is at o.y - 1. The
        // player's 2-tall collider centred at o has its bottom there too, so the player starts on
        // the ground. Layer 3 is the layer the grapple mask below selects.
        Solid("Ground", o + V(0, -1.5f, 26), V(20, 1, 68), 3, "Terrain").AddComponent<TextureResize>();
        Solid("LeftWall", o + V(-3.5f, 6, 19), V(1, 14, 42), 3, "Terrain");
        // Same as the left wall except for notGrapplable, so the two walls differ only in that
        // script.
        Solid("RightWall", o + V(3.5f, 6, 19), V(1, 14, 42), 3, "Terrain").AddComponent<notGrapplable>();
        Solid("Block", o + V(0, 6, 15), V(6, 2, 4), 3, "Terrain");

        var player = Make("Player", null, o, Vector3.one, 0, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = V(1, 2, 1);
        var controller = player.AddComponent<Controller>();
        // GroundCheck sits one unit down, at the bottom of the 2-tall collider. The side checks
        // sit 0.6 out, just past the collider's half-width of 0.5.
        controller.groundCheckObject = Make("GroundCheck", player.transform, V(0, -1, 0), Vector3.one);
        controller.leftCheckObject = Make("LeftCheck", player.transform, V(-0.6f, 0, 0), Vector3.one);
        controller.rightCheckObject = Make("RightCheck", player.transform, V(0.6f, 0, 0), Vector3.one);
        player.AddComponent<cameraTilt>();
        player.AddComponent<directionalBoost>();
        player.AddComponent<playerHealth>();
        var beaconSpawn = player.AddComponent<BeaconSpawn>();
        beaconSpawn.Beacon = beacon;
        beaconSpawn.control = controller;
        player.AddComponent<resetScript>();
        // The feet trigger is on layer 2, so rays cast by the scripts pass through it rather than
        // hitting the player's own feet.
        Trigger("Feet", player.transform, V(0, -1, 0), V(0.8f, 0.2f, 0.8f)).AddComponent<ReturnColliderData>();

        // The camera is a child of the player, 0.6 above its centre, so it moves and turns with
        // the player's yaw.
        var camera = Make("Camera", player.transform, V(0, 0.6f, 0), Vector3.one, 0, "MainCamera");
        camera.AddComponent<Camera>().fieldOfView = 80;
        var look = camera.AddComponent<LookController>();
        var gun = Make("Gun", camera.transform, V(0.4f, -0.3f, 0.5f), Vector3.one);
        var grapple = gun.AddComponent<grappler>();
        gun.AddComponent<LineRenderer>();
        gun.AddComponent<RotateGun>().grappling = grapple;
        grapple.gunTip = Make("GunTip", gun.transform, V(0, 0, 0.5f), Vector3.one).transform;
        grapple.Camera = camera.transform;
        grapple.player = player.transform;
        // 1 << 3 selects layer 3, the terrain layer, and 1 << 9 selects layer 9, the enemy's layer
        // set below. Changing either layer means changing the matching mask.
        grapple.whatIsGrapple = 1 << 3;
        grapple.enemyLayer = 1 << 9;
        grapple.crossHair = new GameObject("Crosshair").AddComponent<Image>();
        // The sword is a trigger on layer 2 under the camera, so it swings with the view without
        // blocking grapple rays.
        var sword = Trigger("Sword", camera.transform, V(0, 0, 1), V(0.6f, 0.6f, 1.5f));
        var attack = sword.AddComponent<playerAttack>();
        attack.animator = sword.AddComponent<Animator>();
        attack.attackCollider = sword.GetComponent<BoxCollider>();
        attack.grapple = grapple;
        attack.playerTransform = player.transform;
        Make("SwordTrail", sword.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        grapple.attack = attack;
        player.AddComponent<forcePushController>().force = Make("Push", camera.transform, V(0, 0, 1), Vector3.one).AddComponent<ParticleSystem>();

        // The enemy stands 55 units ahead along z, beyond the checkpoint at 20.5.
        var enemy = Make("Enemy", null, o + V(0, 0, 55), Vector3.one, 9, "Enemy");
        enemy.AddComponent<BoxCollider>().size = V(1, 2, 1);
        enemy.AddComponent<enemyConstants>();
        enemy.AddComponent<LineRenderer>();
        var cast = enemy.AddComponent<Animator>();
        var enemyAttack = enemy.AddComponent<enemyAttack>();
        var death = enemy.AddComponent<enemyDeathManager>();
        enemy.AddComponent<resetScript>();
        var barrel = Make("EnemyGun", enemy.transform, V(0, 0.3f, 0), Vector3.one);
        // A 180° turn about y makes the barrel face -z, back toward the player's start.
        barrel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        barrel.AddComponent<enemyAimManager>();
        Make("Charge", enemy.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
        var wand = Make("Wand", enemy.transform, V(0.6f, 0, 0), V(0.2f, 1, 0.2f));
        wand.AddComponent<BoxCollider>().enabled = false;
        enemyAttack.barrel = barrel.transform;
        enemyAttack.animator = cast;
        death.wand = wand;
        death.attack = enemyAttack;
        death.animate = cast;

        var physics = Make("PhysicsObjects", null, o + V(6, 0, 5), Vector3.one);
        physics.AddComponent<resetScript>();
        // The crate hangs under PhysicsObjects, the parent that mapReset is given below, with its
        // centre 3 above the origin.
        var crate = Make("Crate", physics.transform, V(0, 3, 0), V(2, 2, 2));
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<MeshRenderer>();
        Make("Label", crate.transform, V(0, 0.6f, 0), Vector3.one).AddComponent<scaleFix>().parent = crate;
        var resetManager = Make("ResetManager", null, o, Vector3.one, 0, "ResetManager");
        var broadcast = resetManager.AddComponent<broadcastReset>();
        resetManager.AddComponent<mapReset>().physicsObjectsParent = physics;

        var replayManager = Make("Replay", null, o + V(0, -1.1f, 0), Vector3.one);
        replayManager.AddComponent<replayManager>().Ghost = ghost;
        replayManager.AddComponent<ghostMaxer>();

        // The pad is 0.1 tall and centred at -0.95, so it spans -1.0 to -0.9 and lies flat on the
        // ground's top.
        var pad = Trigger("Button", null, o + V(0, -0.95f, 6), V(2, 0.1f, 1)).AddComponent<button>();
        pad.objectToMove = Solid("Platform", o + V(6, 0, 12), V(2, 0.5f, 2));
        pad.whereToMove = Vector3.up;
        pad.reset = broadcast;
        Trigger("Spikes", null, o + V(-6, -0.5f, -5), V(2, 1, 2)).AddComponent<killPlayer>();
        // A wide floor of triggers 20 below the start catches any fall off the 20-wide ground.
        Trigger("KillBox", null, o + V(0, -20, 0), V(400, 2, 400)).AddComponent<killBox>();
        Trigger("Exit", null, o + V(6, 0, -5), V(2, 2, 2)).AddComponent<loadSceneOnTrigger>().toLoad = "menu";
        var checkpoint = Trigger("Checkpoint", null, o + V(0, 1, 20.5f), V(6, 4, 1));
        var respawn = checkpoint.AddComponent<setPlayerRespawn>();
        // The respawn point is at the checkpoint's z but at the start height, which is standing
        // height on the ground.
        respawn.respawnPoint = o + V(0, 0, 20.5f);
        respawn.source = checkpoint.AddComponent<AudioSource>();
        respawn.audioclip = new AudioClip { name = "checkpoint" };

        var escape = new GameObject("EscapeMenu").AddComponent<escapeMenu>();
        escape.menu = Make("Panel", escape.transform, Vector3.zero, Vector3.one);
        // The panel starts hidden. Its scripts are only woken when it is activated, since no wake
        // happens while the builder runs.
        escape.menu.SetActive(false);
        escape.lookController = look;
        // Only the sandbox gets StartFix; level1 relies on the PlayData made at the top.
        if (!saved) new GameObject("StartFix").AddComponent<setPlayerCorrectPosition>().player = player.transform;
    }
}
