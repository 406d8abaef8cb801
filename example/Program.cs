// The start: does the engine's part. It builds the scene as a scene file would hold it, then plays
// each line of standard input as the player's input and prints a status line after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Unity.Netcode;

public class Scene
{
    /// <summary>
    /// The help text, returned in place of a status line for an unknown word, an empty line or a
    /// command whose arguments fail to parse.
    /// </summary>
    const string Commands = "commands: server, host, client, disconnect, move X Y, scroll V, press KEY, release KEY, "
        + "slider V, lock 0|1, override 0|1, wall X Y W H, wait N";
    Dictionary<string, Button> buttons = new();
    NetworkManager network;
    Slider slider;
    GameObject player, sprite, camera;
    PlayerMovement movement;
    public DoorTrigger doorA, doorB;
    public MeshFilter fieldOfView;
    /// <summary>
    /// The count of Engine.Frame calls made by wait commands, shown at the start of every status
    /// line.
    /// </summary>
    int frames;

    static void Main()
    {
        // Reads until standard input ends, when ReadLine gives null, and writes one output line
        // for each input line.
        var scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Run(line));
        }
    }

    public Scene()
    {
        // The engine's object list, trigger pairs and input are static. Without this, a second
        // Scene, as the tests build, would also run the objects of the one before.
        Engine.Clear();
        // The network manager's Awake, like every script's, runs only at the first Engine.Frame.
        // Its Singleton stays unset until then.
        network = Make("NetworkManager").AddComponent<NetworkManager>();
        var canvas = Make("Canvas");
        var ui = canvas.AddComponent<NetworkManagerUI>();
        // Each pair is the command word and the prefix of the UI's object field. "host" sets
        // hostButton and hostB, while "disconnect" sets disconnectButton and dissconnectB.
        foreach (var (name, field) in new[] { ("server", "server"), ("host", "host"), ("client", "client"), ("disconnect", "dissconnect") })
        {
            // The object name capitalises the first letter, so "server" becomes "Server". The
            // buttons are made children of the Canvas.
            var button = buttons[name] = Make(name[..1].ToUpper() + name[1..], canvas).AddComponent<Button>();
            Set(ui, name + "Button", button);
            Set(ui, field + "B", button.gameObject);
        }
        slider = Make("HUD Slider").AddComponent<Slider>();
        slider.value = 1.5f;

        // The player starts at (0, 2) and is inactive, so its scripts get no messages until a
        // session start activates it.
        player = Make("Player", null, 0, 2);
        player.SetActive(false);
        // The scene's own player object serves as the prefab. Starting a session activates it and
        // spawns its NetworkBehaviours in place.
        network.PlayerPrefab = player;
        sprite = Make("Sprite", player);
        movement = player.AddComponent<PlayerMovement>();
        Set(movement, "sSprite", sprite);
        Set(movement, "hudSlider", slider.gameObject);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        // The camera is a child of the player, so it is only active in the hierarchy while the
        // player is.
        camera = Make("Camera", player);
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraScript>();
        follow.cameraHolder = camera;
        Set(follow, "playerTransformLocation", player.transform);
        Set(follow, "cameraTransformLocation", camera.transform);

        // The doors stand at x 4 and x -4, at the player's starting height.
        doorA = Door("Door A", 4);
        doorB = Door("Door B", -4);
        var airlock = Make("Airlock").AddComponent<AirLockScript>();
        airlock.DoorA = doorA;
        airlock.DoorB = doorB;
        airlock.CycleAirLock = Make("CycleAirLock");
        var detector = Make("Detector", null, 0, 6);
        detector.AddComponent<DetectionScript>();
        detector.AddComponent<Collider2D>().isTrigger = true;
        var view = Make("Field of view");
        view.AddComponent<FieldOfView>();
        fieldOfView = view.AddComponent<MeshFilter>();
        Make("Panel").AddComponent<PannelInteract>();
    }

    public string Run(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words. An empty line gives no
        // words, so FirstOrDefault returns null and falls to the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // InvariantCulture reads "1.5" the same on every machine. A missing word throws
        // IndexOutOfRangeException and a non-number throws FormatException, and both are caught
        // below.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                // A hidden button returns early with no status line and no frame.
                case string name when buttons.ContainsKey(name):
                    if (!buttons[name].gameObject.activeSelf)
                    {
                        return name + " is hidden: nothing happens";
                    }
                    buttons[name].onClick.Invoke();
                    break;
                case "move":
                    // Both axes are set together and hold their values until the next move.
                    Input.SetAxis("Horizontal", Number(1));
                    Input.SetAxis("Vertical", Number(2));
                    break;
                case "scroll":
                    Input.SetAxis("Mouse ScrollWheel", Number(1));
                    break;
                case "press":
                    // An unknown key name makes Enum.Parse throw ArgumentException, which gives
                    // the help text.
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "release":
                    Input.Release(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "slider":
                    slider.value = Number(1);
                    break;
                case "lock":
                    // Any non-zero number locks the door, so "lock 0.5" counts as on.
                    doorA.Doorlock = Number(1) != 0;
                    break;
                case "override":
                    doorA.OverRide = Number(1) != 0;
                    break;
                case "wall":
                    Make("Wall", null, Number(1), Number(2)).AddComponent<Collider2D>().size = new Vector2(Number(3), Number(4));
                    break;
                case "wait":
                    // The bound is parsed again on each pass, so a fraction rounds up: "wait 2.5"
                    // runs frames for i = 0, 1 and 2, which is three frames. "wait 0" runs none
                    // but still reports.
                    for (int i = 0; i < Number(1); i++, frames++)
                    {
                        Engine.Frame();
                    }
                    break;
                default:
                    return Commands;
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
        {
            return Commands;
        }
        string session = network.IsServer ? (network.IsClient ? "host" : "server") : network.IsClient ? "client" : "off";
        // Before the field of view has built a mesh, the mesh is null and the status reports 0
        // vertices.
        var edges = fieldOfView.mesh?.vertices ?? new Vector3[0];
        // The last count skips vertex 0 and counts vertices whose distance from (0, 0) is under
        // √2499, just under 50. The tests place ray ends that meet no wall 50 away.
        return $"frame {frames} | {session} | buttons {string.Join(" ", buttons.Keys.Where(name => buttons[name].gameObject.activeSelf))}"
            + $" | player {On(player)} at {Text(player.transform.localPosition)} facing {Text(sprite.transform.localRotation.eulerAngles.z)}"
            + $" velocity {Text(player.GetComponent<Rigidbody2D>().velocity)} stamina {Text(Get<float>(movement, "stamina"))}"
            + $" speed x{Text(Get<float>(movement, "ssm"))} | camera {On(camera)} at {Text(camera.transform.localPosition)}"
            + $" size {Text(camera.GetComponent<Camera>().orthographicSize)} | Door A {Door(doorA)}, Door B {Door(doorB)}"
            + $" | field of view {edges.Length} vertices, {edges.Skip(1).Count(v => v.x * v.x + v.y * v.y < 2499)} stopped by walls";
    }

    // Reads a serialized field as the inspector shows it.
    static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

    // Sets a serialized field by name, as loading a scene does.
    static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>
    /// Only non-public instance fields declared on the object's type are found. A public or
    /// misnamed field gives null, and Get or Set then throws NullReferenceException.
    /// </summary>
    static FieldInfo Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        // A null parent leaves the object at the root of the scene.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Each door is a trigger box at (x, 2) whose two leaf fields, "door" and "door2", point at
    /// child objects. Each child carries an Animator and a DoorAnimated.
    /// </summary>
    DoorTrigger Door(string name, float x)
    {
        var door = Make(name, null, x, 2);
        door.AddComponent<Collider2D>().isTrigger = true;
        var trigger = door.AddComponent<DoorTrigger>();
        foreach (var leaf in new[] { "door", "door2" })
        {
            var made = Make(name + " " + leaf, door);
            made.AddComponent<Animator>();
            Set(trigger, leaf, made.AddComponent<DoorAnimated>());
        }
        return trigger;
    }

    // Each leaf of the door, open or closed.
    static string Door(DoorTrigger door) => string.Join(" ", new[] { "door", "door2" }.Select(
        leaf => Get<DoorAnimated>(door, leaf).GetComponent<Animator>().GetBool("Open") ? "open" : "closed"));

    static string On(GameObject target) => target.activeSelf ? "on" : "off";

    /// <summary>
    /// At most two decimals are kept and trailing zeros dropped, so 9.916 prints as "9.92" and 4.0
    /// prints as "4".
    /// </summary>
    static string Text(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// A Vector2 velocity converts here with z 0, which is why the status shows "(8, 0, 0)".
    /// </summary>
    static string Text(Vector3 value) => $"({Text(value.x)}, {Text(value.y)}, {Text(value.z)})";
}
