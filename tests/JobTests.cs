/*
 * Drives the game through Game.Start and typed commands, then checks the resulting scene state,
 * with one xunit fact per behavior. Play gives each run a fresh temporary save folder before it
 * starts a scene, and Do feeds commands and fails on any reply containing "unknown", so a mistyped
 * command cannot pass silently. The helpers search the scene again on every access, so they follow
 * the current scene after a load. Parallel runs are disabled because the tests share static state:
 * the running game, the save folder and the cursor.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays each job through the example's scenes and typed commands, as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// This is the sandbox spawn point; respawn checks compare against it, and Ahead(30) gives
    /// start plus (0, 0, 30).
    /// </summary>
    static readonly Vector3 start = Scenes.sandboxStart;

    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    /// <summary>
    /// player and body are properties, so each use searches the active scene again and finds the
    /// new player after Game.Start or a scene load.
    /// </summary>
    static Transform player => Find<Controller>().transform;
    static Rigidbody body => player.GetComponent<Rigidbody>();
    static Vector3 Ahead(float z) => start + new Vector3(0, 0, z);

    static void Play(string scene, params string[] commands)
    {
        // This is set before Game.Start, so every save lands in an empty folder. A test that needs
        // an earlier save calls Game.Start directly instead, as MenusOpenLevelsAndQuit does.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Start(scene);
        Do(commands);
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.DoesNotContain("unknown", Game.Run(command));
    }

    /// <summary>
    /// The two points need only lie within the given distance, 0.05 by default, rather than match
    /// exactly after physics steps.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) => Assert.InRange(Vector3.Distance(expected, actual), 0, within);

    [Fact]
    public void WalkSprintAndCrouchSlide()
    {
        // After 60 frames of W the player has moved 3 to 5 units forward and runs at 4 to 5.5;
        // adding LeftShift raises that speed to 9 to 10.5.
        Play("sandbox", "W 60");
        Assert.InRange(player.position.z - start.z, 3, 5);
        Assert.InRange(body.velocity.magnitude, 4, 5.5f);
        Do("W+LeftShift 60");
        Assert.InRange(body.velocity.magnitude, 9, 10.5f);
        // Sprinting widens the view to 100, and it returns to 80 after 60 idle frames.
        Assert.Equal(100, Find<Camera>().fieldOfView);
        Do("wait 60");
        Assert.Equal(80, Find<Camera>().fieldOfView);
        // Crouching mid-sprint halves the height scale to 0.5 while forward speed stays at 5 or
        // more.
        Do("LeftControl+W");
        Assert.Equal(0.5f, player.localScale.y);
        Assert.True(body.velocity.z >= 5);
    }

    [Fact]
    public void JumpAndOneAirJump()
    {
        Play("sandbox", "Space");
        // The ground jump sets upward speed to 5. The air jump 10 frames later lifts it above 6,
        // and a third Space adds nothing, so the speed keeps dropping.
        Assert.Equal(5, body.velocity.y, 2);
        Do("wait 10", "Space");
        Assert.True(body.velocity.y > 6);
        Do("wait 5");
        float falling = body.velocity.y;
        Do("Space");
        Assert.True(body.velocity.y < falling);
    }

    [Fact]
    public void WallRunHoldsTiltsAndJumpsOff()
    {
        // Strafing left into a wall and jumping starts the hold: gravity is off, the tilt is -3.5,
        // forward speed is 2, and the height stays fixed over 30 more frames.
        Play("sandbox", "A 40", "Space", "wait 10");
        Assert.True(Find<Controller>().wallHold);
        Assert.False(body.useGravity);
        Assert.Equal(-3.5f, player.GetComponent<cameraTilt>().tilt, 2);
        Assert.Equal(2, body.velocity.z, 2);
        float hover = player.position.y;
        Do("wait 30");
        Assert.Equal(hover, player.position.y, 3);
        // Jumping off gives 10 forward and 1 along +x, away from the wall on the left.
        Do("Space");
        Assert.Equal(10, body.velocity.z, 2);
        Assert.Equal(1, body.velocity.x, 2);

        // The right wall pushes forward too, and a later hold gets its full 1.5 s.
        Play("sandbox", "D 40", "Space", "wait 10");
        // The right wall reports camera value 2. After jumping off and waiting 90 frames, a second
        // hold still holds 80 frames later with no sideways speed.
        Assert.Equal(2, Find<Controller>().GetWallRunCamera());
        Assert.Equal(2, body.velocity.z, 2);
        Do("Space", "wait 90", "D 60", "Space", "wait 80");
        Assert.True(Find<Controller>().wallHold);
        Assert.Equal(0, body.velocity.x, 2);
    }

    [Fact]
    public void MouseLookUsesDefaultSensitivityAndClampsPitch()
    {
        Play("sandbox", "mouse 1 0", "mouse 0 20");
        // A one-unit mouse move turns the yaw by 500/60 ≈ 8.33 degrees; after the slider is set to
        // 300 the settings test expects 300/60 = 5. Twenty vertical units clamp the pitch at -89,
        // which eulerAngles reports as 360 - 89 = 271.
        Assert.Equal(500 / 60f, player.eulerAngles.y, 2);
        Assert.Equal(360 - 89, Find<Camera>().transform.localRotation.eulerAngles.x, 1);
    }

    [Fact]
    public void AirBoostOncePerAirtimeAndBrake()
    {
        // The first W tap in the air sets the baseline. The next tap must add more than 0.5
        // forward, and later taps in the same jump must leave the speed unchanged.
        Play("sandbox", "W 40", "Space", "wait 5", "W", "wait 2");
        float before = body.velocity.z;
        Do("W");
        float boosted = body.velocity.z;
        Assert.True(boosted > before + 0.5f);
        Do("wait 2", "W", "wait 2", "W");
        Assert.Equal(boosted, body.velocity.z, 3);
        // The S taps brake once, to 0.7 times the boosted speed; 10 would become 7.
        Do("S", "wait 2", "S");
        Assert.Equal(boosted * 0.7f, body.velocity.z, 2);
    }

    [Fact]
    public void GrappleHangsRefusesAndPullsToEnemy()
    {
        // Holding Mouse0 attaches a two-point rope from the gun tip to the grapple point, with the
        // gun facing that point to within a cosine of 0.95.
        Play("sandbox", "mouse 0 3", "Mouse0 30");
        var grapple = Find<grappler>();
        var rope = grapple.GetComponent<LineRenderer>();
        Assert.True(grapple.isGrappling());
        Assert.Equal(2, rope.positionCount);
        Assert.Equal(grapple.gunTip.position, rope.GetPosition(0));
        Assert.Equal(grapple.GetGrapplePoint(), rope.GetPosition(1));
        Transform gun = grapple.transform;
        Assert.True(Vector3.Dot(gun.forward, (grapple.GetGrapplePoint() - gun.position).normalized) > 0.95f);
        Do("wait 1");
        Assert.False(grapple.isGrappling());
        Assert.Equal(0, rope.positionCount);

        // After turning 6 units sideways, the click is refused and the crosshair's green channel
        // reads 0.
        Do("mouse 0 -3", "mouse 6 0", "Mouse0");
        Assert.Equal(0, grapple.crossHair.color.g);
        Assert.False(grapple.isGrappling());

        Do("mouse -6 0", "wait 1");
        // From 30 ahead of start, a 30-frame grapple must carry the player more than 3 units
        // further.
        player.position = Ahead(30);
        Do("Mouse0 30");
        Assert.True(grapple.isGrappling());
        Assert.True(player.position.z > Ahead(33).z);
    }

    [Fact]
    public void SwordSwingsAlternatesAndKillsEnemy()
    {
        // After the kill call the wand carries a Rigidbody and an enabled collider. Q followed by
        // one frame restores the attack and removes that Rigidbody, so the test can tell the two
        // states apart.
        Play("sandbox", "call enemyAttack.kill");
        var enemy = Find<enemyAttack>();
        GameObject wand = enemy.GetComponent<enemyDeathManager>().wand;
        Assert.False(enemy.attack);
        Assert.True(wand.GetComponent<Rigidbody>());
        Assert.True(wand.GetComponent<BoxCollider>().enabled);
        Do("Q", "wait 1");
        Assert.True(enemy.attack);
        Assert.False(wand.GetComponent<Rigidbody>());

        Do("Mouse1");
        var attack = Find<playerAttack>();
        Assert.True(attack.isAttacking());
        Assert.True(attack.animator.GetBool("Swing"));
        Do("wait 30");
        Assert.False(attack.isAttacking());
        // One Mouse1 press swings; 30 frames later the swing has ended and SwingAnim reads 2 for
        // the next swing.
        Assert.Equal(2, attack.animator.GetInteger("SwingAnim"));

        // Swinging while walking at 51.5 ahead kills the enemy again, and its wand regains a
        // Rigidbody.
        player.position = Ahead(51.5f);
        Do("Mouse1+W 30");
        Assert.False(enemy.attack);
        Assert.True(wand.GetComponent<Rigidbody>());
    }

    [Fact]
    public void ForcePushAtMostOnceEachHalfSecond()
    {
        // The checks expect coolDown to restart near 0 at each accepted push. A press 10 frames
        // later is refused, so coolDown exceeds 0.15. After 30 more frames a press is accepted
        // again.
        Play("sandbox", "E");
        var push = player.GetComponent<forcePushController>();
        Assert.True(push.force.isPlaying);
        Assert.True(push.coolDown < 0.05f);
        Do("wait 10", "E");
        Assert.True(push.coolDown > 0.15f);
        Do("wait 30", "E");
        Assert.True(push.coolDown < 0.05f);
    }

    [Fact]
    public void EnemyChargesAndBeamKillsPlayer()
    {
        Play("sandbox");
        // Placed 30 ahead, the player is targeted within 60 frames with the charge past 0.9. After
        // 150 more frames the beam has hit the player, who is back at start and alive.
        player.position = Ahead(30);
        Do("wait 60");
        var enemy = Find<enemyAttack>();
        Assert.Equal(player.gameObject, enemy.GetComponentInChildren<enemyAimManager>().target);
        Assert.True(enemy.chargeUpTimer > 0.9f);
        Do("wait 150");
        Assert.Equal(player.gameObject, enemy.whatHit);
        Near(start, player.position);
        Assert.True(player.GetComponent<playerHealth>().playerAlive);
    }

    [Fact]
    public void EnemyPrefersNearerGhostAndBeamHidesIt()
    {
        Play("sandbox", "wait 5");
        var ghost = GameObject.FindGameObjectWithTag("Ghost").GetComponent<replayClass>();
        // One hundred identical steps with idle actions park the replayed ghost 30 ahead.
        ghost.posList = Enumerable.Repeat(Ahead(30), 100).ToList();
        ghost.rotList = Enumerable.Repeat(Vector3.zero, 100).ToList();
        ghost.attackList = ghost.pushList = Enumerable.Repeat(false, 100).ToList();
        Do("Q", "wait 5");
        var aim = Find<enemyAimManager>();
        Assert.Equal(ghost.gameObject, aim.getClosestPlayer());
        // The aim picks the nearer of the two: the ghost while the player stands at start, the
        // player once moved 40 ahead.
        player.position = Ahead(40);
        Assert.Equal(player.gameObject, aim.getClosestPlayer());
        player.position = start;
        Do("wait 200");
        var enemy = Find<enemyAttack>();
        Assert.Equal(ghost.gameObject, enemy.whatHit);
        // Hitting the ghost disables its second MeshRenderer and sets hasShot, which clears within
        // 300 further frames.
        Assert.False(ghost.GetComponentsInChildren<MeshRenderer>()[1].enabled);
        Assert.True(enemy.hasShot);
        Do("wait 300");
        Assert.False(enemy.hasShot);
    }

    [Fact]
    public void KillBoxAndSpikesRespawnWithMapReset()
    {
        // This route brings the reset counter to 4, undoes the kill call and puts the player back
        // at start; the next route brings the counter to 6.
        Play("sandbox", "call enemyAttack.kill", "S 180", "wait 60");
        Assert.Equal(4, Find<broadcastReset>().getResetCount());
        Assert.True(Find<enemyAttack>().attack);
        Near(start, player.position);
        Do("S 60", "A 90");
        Assert.Equal(6, Find<broadcastReset>().getResetCount());
    }

    [Fact]
    public void CheckpointSetsRespawnSavesOnceAndPlaysSound()
    {
        // Reaching the checkpoint makes it the respawn point, plays the clip named checkpoint and
        // saves the sandbox level together with the checkpoint's z.
        Play("sandbox", "W 280");
        var checkpoint = Find<setPlayerRespawn>();
        Assert.Equal(checkpoint.respawnPoint, player.GetComponent<playerHealth>().respawnPoint);
        Assert.Equal("checkpoint", checkpoint.source.lastPlayedClip.name);
        PlayerData saved = SaveSystem.LoadPlayer();
        Assert.Equal("sandbox", saved.currentLevel);
        Assert.Equal(checkpoint.respawnPoint.z, saved.position[2]);
    }

    [Fact]
    public void SaveAndContinuePlacesPlayerFromSave()
    {
        Play("level1");
        Near(Scenes.level1Start, player.position);
        // The saved z must lie more than 1 past the level start. Loading keeps level1 active and
        // puts the player back at the saved point.
        Do("W 30", "call currentPlayData.SavePlayer");
        float[] position = SaveSystem.LoadPlayer().position;
        Vector3 saved = new Vector3(position[0], position[1], position[2]);
        Assert.True(saved.z > Scenes.level1Start.z + 1);
        Do("call currentPlayData.LoadPlayer");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Near(saved, player.position);
    }

    [Fact]
    public void SaveRoundTripAndFallbackForMissingOrUnreadable()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // This fixed file path is used below to corrupt the save and then delete it.
        string path = Application.persistentDataPath + "/playerData.belvanorIsTheCoolest";
        SaveSystem.SavePlayer(new Vector3(1, 2, 3), "sandbox");
        Assert.Equal(new float[] { 1, 2, 3 }, SaveSystem.LoadPlayer().position);
        Assert.Equal("sandbox", SaveSystem.LoadPlayer().currentLevel);
        // Unreadable JSON falls back to level1, and with no file the position falls back to the
        // fixed values checked below.
        File.WriteAllText(path, "{ not json");
        Assert.Equal("level1", SaveSystem.LoadPlayer().currentLevel);
        File.Delete(path);
        Assert.Equal(new float[] { -0.83f, 46.8f, -93 }, SaveSystem.LoadPlayer().position);
    }

    [Fact]
    public void BeaconSnapshotAgainstLevelStart()
    {
        // After 120 frames the crate has landed and B sets a beacon. After a full reset, Q returns
        // the crate to where it lay when the beacon was set.
        Play("sandbox", "wait 120", "B");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Beacon"));
        Transform crate = Find<mapReset>().physicsObjectsParent.GetComponentInChildren<Rigidbody>().transform;
        Vector3 landed = crate.position;
        Do("W 30", "call mapReset.resetAll");
        Near(start, player.position);
        Do("Q");
        Near(landed, crate.position);
        // Once a second B removes the beacon, Q puts the crate 3 above start.y, and a later Q
        // leaves its velocity at zero.
        Do("B", "wait 5");
        Assert.Null(GameObject.FindGameObjectWithTag("Beacon"));
        Do("Q");
        Assert.Equal(start.y + 3, crate.position.y, 2);
        Do("wait 10", "Q");
        Assert.Equal(Vector3.zero, crate.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void GhostReplaysMovesPushAndSwingAtTheirSteps()
    {
        Play("sandbox", "W 30", "Q", "wait 1", "E", "wait 8", "Mouse1", "wait 20", "Q", "wait 1");
        // The newest ghost is the last child of the replay manager. Its push is recorded at step 0
        // and its swing at a later step. Each replays only once counter passes its step, and the
        // ghost stands at posList[counter - 1].
        var ghost = Find<replayManager>().transform.Cast<Transform>().Last().GetComponent<replayClass>();
        int swing = ghost.attackList.IndexOf(true);
        Assert.True(ghost.pushList[0] && swing > 0);
        Assert.False(ghost.forcePS.isPlaying);
        Do("wait 4");
        Assert.Equal(1, ghost.counter);
        Assert.True(ghost.forcePS.isPlaying);
        Assert.False(ghost.animator.GetBool("Swing"));
        while (ghost.counter <= swing) Do("wait 1");
        Do("wait 1");
        Assert.True(ghost.animator.GetBool("Swing"));
        Assert.True(ghost.swordPS.isPlaying);
        Assert.Equal(ghost.posList[ghost.counter - 1], ghost.transform.position);
    }

    [Fact]
    public void AtMostFiveGhosts()
    {
        Play("sandbox");
        // Seven record-and-replay rounds leave only five objects tagged Ghost.
        for (int i = 0; i < 7; i++) Do("wait 5", "Q", "wait 1");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Ghost").Length);
    }

    [Fact]
    public void ButtonMovesPlatformUntilReset()
    {
        // Walking onto the pad and back lifts the platform more than 0.1; Q stops it and returns
        // it to start.y.
        Play("sandbox", "W 120", "S 120");
        var pad = Find<button>();
        Assert.True(pad.hasStartedMoving);
        Assert.True(pad.objectToMove.transform.position.y > start.y + 0.1f);
        Do("Q");
        Assert.False(pad.hasStartedMoving);
        Assert.Equal(start.y, pad.objectToMove.transform.position.y, 3);
    }

    [Fact]
    public void PauseMenuFreesCursorAndStopsLook()
    {
        // While the menu is open the cursor is confined and visible, and mouse moves leave the yaw
        // at 0. A second Tab locks the cursor and look resumes.
        Play("sandbox", "Tab", "mouse 5 0");
        var escape = Find<escapeMenu>();
        Assert.True(escape.menu.activeInHierarchy);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.Equal(0, player.eulerAngles.y);
        Do("Tab", "mouse 1 0");
        Assert.False(escape.menu.activeInHierarchy);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.NotEqual(0, player.eulerAngles.y);
    }

    [Fact]
    public void MenusOpenLevelsAndQuit()
    {
        // With no save, playMenu opens level1, and after a sandbox save it opens sandbox.
        // Game.Start is called directly so that Play's save folder is kept.
        Play("menu", "call MainMenu.playMenu");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        SaveSystem.SavePlayer(start, "sandbox");
        Game.Start("menu");
        Do("call MainMenu.playMenu");
        Assert.Equal("sandbox", SceneManager.GetActiveScene().name);
        Do("S 60", "D 90");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Do("call levelSelect.LoadSandbox");
        Assert.Equal("sandbox", SceneManager.GetActiveScene().name);
        // The unknown scene name is refused and only logged, so the next call still loads level1.
        Play("menu", "call loadSceneByName.loadScene nowhere", "call loadSceneByName.loadScene level1");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Play("menu", "call MainMenu.QuitGame");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void SettingsSliderSetsLookSensitivity()
    {
        // The slider stores 300 in sens, and the sandbox loaded afterwards turns 5 degrees per
        // mouse unit.
        Play("menu", "slider 300");
        Assert.Equal(300, Find<SettingsMenu>().sens);
        Do("call levelSelect.LoadSandbox", "wait 1", "mouse 1 0");
        Assert.Equal(5, player.eulerAngles.y, 2);
    }

    [Fact]
    public void LevelHelpersTileScaleStartAndFeet()
    {
        // After 60 frames the first Terrain object is tiled 4 by 0.2, scaleFix sits at half scale,
        // the player has been placed at start, and ReturnColliderData returns that ground.
        Play("sandbox", "wait 60");
        GameObject ground = GameObject.FindGameObjectsWithTag("Terrain")[0];
        Assert.Equal(4, ground.GetComponent<Renderer>().material.mainTextureScale.x, 3);
        Assert.Equal(0.2f, ground.GetComponent<Renderer>().material.mainTextureScale.y, 3);
        Assert.Equal(0.5f, Find<scaleFix>().transform.localScale.x, 3);
        Assert.True(Find<setPlayerCorrectPosition>().hasSetPos);
        Near(start, player.position);
        Assert.Equal(ground, Find<ReturnColliderData>().returnCollision());
    }
}
