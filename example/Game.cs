/*
 * Runs the game from the console without a window. Main fixes the culture, starts a scene (the
 * menu unless an argument names another) and prints a status line. It then reads commands until
 * input ends or the game requests a quit. Start registers the scenes, clears saved prefs and loads
 * the scene, then runs one frame so that Awake and Start have run before the first status. Run
 * turns each command into frames with keys held or a mouse delta, a reflective method call or a
 * slider value, and answers with Status, which reads fields of the player, enemy, grapple and
 * menus found in the active scene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: starts a scene, turns typed commands into keyboard and mouse input for the
/// frames, and prints a status line of key=value words after each command.
/// </summary>
public static class Game
{
    public static void Main(string[] args)
    {
        // Both the current and the default thread culture become invariant, so any number
        // formatting or parsing done by the game's own scripts does not depend on the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "menu");
        Console.WriteLine(Status());
        string line;
        // The loop ends at end of input (ReadLine gives null) or once a frame has set
        // quitRequested. Blank lines are skipped and print nothing.
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Run(line));
    }

    public static void Start(string scene)
    {
        Scenes.Register();
        // A run starts from no stored prefs, so settings or progress saved by an earlier run
        // cannot change what this run does.
        PlayerPrefs.DeleteAll();
        Host.Start(scene);
        // This first frame calls Start on every live script and sets the frame count to 1 before
        // Main prints the first status.
        Host.Frame();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The same keys and mouse delta are applied on every frame of the count. The loop stops as
    /// soon as a frame requests a quit, so a long wait runs no frames after it.
    /// </summary>
    static void Frames(int count, KeyCode[] keys = null, float mouseX = 0, float mouseY = 0)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(keys, mouseX, mouseY);
            if (Host.quitRequested) break;
        }
    }

    /// <summary>Runs one typed command and returns the status line.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Word i read as a frame count, or 1 when there is no such word. For example "wait 30"
        // runs 30 frames and "wait" runs 1. A word that is not an integer throws FormatException,
        // which is caught below.
        int Count(int i) => w.Length > i ? int.Parse(w[i]) : 1;
        try
        {
            switch (w[0])
            {
                case "wait":
                    Frames(Count(1));
                    break;
                case "mouse":
                    // For example "mouse 5 -2 10" runs 10 frames, each with a mouse delta of (5,
                    // -2). Without a count it runs one frame.
                    Frames(Count(3), null, F(w[1]), F(w[2]));
                    break;
                case "call":
                    // What a UI button does: the public method of the scene's first active component of that type.
                    string[] typeAndMethod = w[1].Split('.');
                    // The type is looked up by its full name in the game's own assembly. An
                    // unknown name gives null and so the "no active" answer.
                    Type type = typeof(Controller).Assembly.GetType(typeAndMethod[0]);
                    // FindObjectOfType is called through reflection because the type is known only
                    // at run time. A type that is not a Component breaks the generic constraint,
                    // so MakeGenericMethod throws ArgumentException, which is caught below.
                    var target = type == null ? null : typeof(Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null) as MonoBehaviour;
                    if (target == null || type.GetMethod(typeAndMethod[1]) == null) return "no active " + w[1];
                    // At most one further word is passed, as a string, so "call T.M x" invokes
                    // M("x"). An exception thrown inside the method is logged by Host.Call, not
                    // returned here.
                    Host.Call(target, typeAndMethod[1], w.Skip(2).Take(1).ToArray<object>());
                    // One frame is run so the status shows what the call changed.
                    Frames(1);
                    break;
                case "slider":
                    // Only the first active slider is set. If there is none, the
                    // NullReferenceException is caught below.
                    Object.FindObjectOfType<Slider>().value = F(w[1]);
                    Frames(1);
                    break;
                default:
                    // The first word is key names joined by '+', each parsed case-sensitively as a
                    // KeyCode. For example "W+Space 20" holds W and Space for 20 frames. An
                    // unknown name throws ArgumentException.
                    Frames(Count(1), w[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray());
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Only these four kinds are caught: bad numbers, unknown keys or types, missing words
            // and missing objects. Any other exception leaves Run.
            return "unknown command: " + line;
        }
        return Status();
    }

    static string Word(string key, object value)
    {
        // Bools print lowercase, floats with two decimals, and a null value gives just "key=".
        string text = value is bool b ? (b ? "true" : "false") : value is float f ? f.ToString("F2", CultureInfo.InvariantCulture) : value?.ToString();
        return key + "=" + text;
    }

    /// <summary>
    /// Maps an angle in 0..360 to -180..180: 350 gives -10, while 180 stays 180.
    /// </summary>
    static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

    public static string Status()
    {
        string head = Word("frame", Host.frameCount) + " " + Word("scene", SceneManager.GetActiveScene().name);
        var controller = Object.FindObjectOfType<Controller>();
        // No Controller means the menu scene, so only the settings slider's sensitivity is
        // reported, and it is empty when there is no SettingsMenu.
        if (controller == null) return head + " " + Word("sensitivity", Object.FindObjectOfType<SettingsMenu>()?.sens);
        Transform player = controller.transform;
        var health = player.GetComponent<playerHealth>();
        var enemy = Object.FindObjectOfType<enemyAttack>();
        var aim = enemy.GetComponentInChildren<enemyAimManager>();
        var grapple = Object.FindObjectOfType<grappler>();
        var camera = Object.FindObjectOfType<Camera>();
        // The crosshair is reported as red only when its colour has r = 1 and g = 0, and as white
        // for every other colour.
        Color cross = grapple.crossHair.color;
        return string.Join(" ", head,
            Word("pos", player.position),
            Word("vel", player.GetComponent<Rigidbody>().velocity),
            Word("yaw", player.eulerAngles.y),
            Word("pitch", Signed(camera.transform.localRotation.eulerAngles.x)),
            Word("grounded", controller.GroundCheck()),
            Word("wallRunCamera", controller.wallRunCamera),
            Word("wallHold", controller.wallHold),
            Word("fov", camera.fieldOfView),
            Word("tilt", player.GetComponent<cameraTilt>().tilt),
            Word("alive", health.playerAlive),
            Word("respawn", health.respawnPoint),
            Word("beacon", player.GetComponent<BeaconSpawn>().getBeaconSpawned()),
            Word("ghosts", GameObject.FindGameObjectsWithTag("Ghost").Length),
            Word("enemyAttack", enemy.attack),
            Word("hasShot", enemy.hasShot),
            Word("charge", enemy.chargeUpTimer),
            Word("aim", aim.target ? aim.target.name : "none"),
            Word("grappling", grapple.isGrappling()),
            Word("rope", grapple.GetComponent<LineRenderer>().positionCount),
            Word("crosshair", cross.r == 1 && cross.g == 0 ? "red" : "white"),
            Word("swinging", Object.FindObjectOfType<playerAttack>().isAttacking()),
            Word("push", player.GetComponent<forcePushController>().force.isPlaying),
            Word("platform", Object.FindObjectOfType<button>().objectToMove.transform.position),
            Word("crate", Object.FindObjectOfType<mapReset>().physicsObjectsParent.GetComponentInChildren<Rigidbody>().transform.position),
            Word("menuOpen", Object.FindObjectOfType<escapeMenu>().escapeMenuToggled),
            Word("cursor", Cursor.lockState),
            Word("sensitivity", Object.FindObjectOfType<LookController>()?.Sensitivity));
    }
}
