// The host's part, which the engine plays in the game: it loads the scenes that the scripts name,
// builds the GamePlay scene, plays level N (1 by default) to its end and prints what the screens show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The level comes from the first command-line argument and defaults to 1. int.Parse throws on text
// that is not a number, and the value is not range-checked here.
int level = args.Length > 0 ? int.Parse(args[0]) : 1;

var splash = new GameObject("SplashScreen");
splash.AddComponent<SplashScreen>();
// Frames run with no cap until something calls Application.LoadLevel("MainMenu"), because the
// stub's LoadLevel only records the name.
while (Application.loadedLevelName != "MainMenu")
{
    Engine.Frame(GamePlay.FrameTime);
}
// Engine.Frame updates only active objects, so deactivating the splash stops its behaviours.
splash.SetActive(false);

// The main menu has no scripts in src/: its level button saves the level and opens the Loading scene.
Preferences.Instance.Level = level;
// RateUs is still at its default 0 here, which sends the Loading scene on to gameplay. One frame
// runs its Awake, Start and Update before the object is switched off.
var loading = new GameObject("Loading");
loading.AddComponent<LoadingScene>();
Engine.Frame(GamePlay.FrameTime);
loading.SetActive(false);

// The scene's behaviours get Awake and Start in the first frame that Play runs.
var game = new GamePlay();
Play(1);
// Closing the board starts the level, and the next second lets the hint panel appear before its
// text is printed.
game.levels.closeObjective();
Play(1);
Console.WriteLine("Hint: " + game.levels.generalText.text);

switch (level)
{
    case 1:
    case 4:
        GamePlay.Touch(game.vehicle, "P2");
        break;
    case 2:
    case 5:
    case 7:
        GamePlay.Touch(game.vehicle, "P3");
        // The slider is held at full for a second and then set back to 0.5, the centre that
        // Joystick gives every slider. The angle read back is wrapped into 0–360.
        game.excavator.Body.value = 1;
        Play(1);
        game.excavator.Body.value = 0.5f;
        Console.WriteLine("Excavator body turned to " + game.excavator.Body_T.localEulerAngles.y);
        // Deliveries: level 2 makes 1, level 5 makes 2, and level 7 makes 3.
        for (int load = 0; load < (level == 2 ? 1 : level == 5 ? 2 : 3); load++)
        {
            // The bucket fills at the snow and delivers at the ice zone, with a second of frames
            // after each touch.
            GamePlay.Touch(game.bucket, "Snow");
            Play(1);
            GamePlay.Touch(game.bucket, "IceZone");
            Play(1);
        }
        break;
    default:
        // The vehicle reaches P9 first, which shows the truck controls. The truck touching P9 then
        // completes the level.
        GamePlay.Touch(game.vehicle, "P9");
        Play(1);
        GamePlay.Touch(game.truck, "P9");
        break;
}

// Frames run with no cap until a result panel shows. An expired countdown shows the failed panel.
while (!game.vehicle.levelcomplete.activeSelf && !game.vehicle.levelfailed.activeSelf)
{
    Engine.Frame(GamePlay.FrameTime);
}
Console.WriteLine(game.vehicle.levelcomplete.activeSelf ? "Level complete panel" : "Level failed panel");
Console.WriteLine("LevelUnlock: " + Preferences.Instance.LevelUnlock);

void Play(int seconds)
{
    // Thirty frames of 1/30 s make one second of game time. While timeScale is 0 the frames still
    // run but the timer does not move.
    for (int frame = 0; frame < 30 * seconds; frame++)
    {
        Engine.Frame(GamePlay.FrameTime);
    }
    Console.WriteLine("Timer: " + game.vehicle.timetext.text);
}

/// <summary>
/// The GamePlay scene, built with the inspector fields that the scene sets. The tests build it too.
/// </summary>
public class GamePlay
{
    /// <summary>
    /// Play in the example runs 30 of these frames per second.
    /// </summary>
    public const float FrameTime = 1 / 30f;

    public readonly LevelManager levels;
    public readonly parking vehicle;
    public readonly ExcavatorControls excavator;
    public readonly Excavtrhand bucket;
    public readonly truckpark truck;

    public GamePlay()
    {
        var car = new GameObject("Vehicle");
        // parking finds these components on its own object with GetComponent.
        car.AddComponent<Rigidbody>();
        car.AddComponent<Animator>();
        car.AddComponent<RCCCarControllerV2>();
        vehicle = car.AddComponent<parking>();
        // drum, cam and timetext are set before Fill, which fills only GameObject fields that are
        // still null.
        vehicle.drum = new GameObject("drumm");
        vehicle.cam = new GameObject("Camera").transform;
        vehicle.timetext = new GameObject("Timer").AddComponent<Text>();
        Fill(vehicle);
        // Only the car controls start active. Touching P3 swaps them for the excavator controls.
        vehicle.exvcontrol.SetActive(false);
        vehicle.truckcontrol.SetActive(false);

        // Fill runs before the arrays are set; the arrays are not GameObject fields, so Fill does
        // not touch them.
        levels = Fill(new GameObject("LevelManager").AddComponent<LevelManager>());
        levels.player = car.transform;
        levels.generalText = new GameObject("GeneralText").AddComponent<Text>();
        levels.storyBoard = new GameObject[8];
        levels.playerSpown = new Transform[8];
        // Index i is level i + 1. For example, level 3 spawns at (200, 0, 50) turned 80 degrees.
        // Every story board and level starts hidden until level setup shows one.
        for (int i = 0; i < 8; i++)
        {
            levels.storyBoard[i] = new GameObject("StoryBoard" + (i + 1));
            levels.storyBoard[i].SetActive(false);
            levels.Levels.Add(new GameObject("Level" + (i + 1)));
            levels.Levels[i].SetActive(false);
            levels.playerSpown[i] = new GameObject("Spawn" + (i + 1)).transform;
            levels.playerSpown[i].position = new Vector3(100 * i, 0, 50);
            levels.playerSpown[i].eulerAngles = new Vector3(0, 40 * i, 0);
        }

        excavator = Fill(new GameObject("Excavator").AddComponent<ExcavatorControls>());
        excavator.Body = Joystick();
        excavator.Body_T = new GameObject("Body").transform;
        excavator.Elbow = Joystick();
        excavator.Elbow_T = new GameObject("Elbow").transform;
        excavator.Arm = Joystick();
        excavator.Arm_T = new GameObject("Arm").transform;
        excavator.Hand = Joystick();
        excavator.Hand_T = new GameObject("Hand").transform;
        // The limits are in degrees. Negative minimums read back wrapped, so −30 reads 330.
        excavator.minBody = -90;
        excavator.maxBody = 90;
        excavator.minElbow = -30;
        excavator.maxElbow = 30;
        excavator.minArm = -30;
        excavator.maxArm = 30;
        excavator.minHand = -60;
        excavator.maxHand = 60;

        bucket = new GameObject("Bucket").AddComponent<Excavtrhand>();
        bucket.pk = vehicle;
        // The bucket's own block is the Snow object. The bucket's fields are filled after pk and
        // block are set, so those two stay.
        bucket.block = Touchable("Snow", "iceblock");
        Touchable("IceZone", "ice");
        Fill(bucket);
        bucket.iceinhand.SetActive(false);
        bucket.iceintruck.SetActive(false);

        truck = new GameObject("Truck").AddComponent<truckpark>();
        truck.pk = vehicle;
        // When the truck hits the terrain, the level fails until the vehicle has reached P9.
        Touchable("Terrain", "terrain");
        new GameObject("Ad").AddComponent<Ad>();
        // Touch finds these checkpoints by name; their tag is not used for that.
        foreach (var name in new[] { "P1", "P2", "P3", "P32", "P34", "P5", "P9" })
        {
            Touchable(name, "Untagged");
        }
    }

    /// <summary>
    /// Delivers the contact with the named object, as physics would, while it is active and has a
    /// collider.
    /// </summary>
    public static void Touch(Component by, string name)
    {
        // Find skips inactive objects. A target that is missing, inactive or without a collider
        // gets no message, for example P1 after its collider is destroyed.
        var target = GameObject.Find(name);
        var collider = target == null ? null : target.GetComponent<Collider>();
        if (collider != null)
        {
            by.gameObject.SendMessage("OnTriggerEnter", collider);
        }
    }

    static GameObject Touchable(string name, string tag)
    {
        var touchable = new GameObject(name);
        touchable.tag = tag;
        // The collider is what lets Touch and OverlapSphere find the object.
        touchable.AddComponent<Collider>();
        return touchable;
    }

    static Slider Joystick()
    {
        var slider = new GameObject("Slider").AddComponent<Slider>();
        // At 0.5 a joint does not move.
        slider.value = 0.5f;
        return slider;
    }

    /// <summary>
    /// Links each GameObject field still empty to an object named after the field.
    /// </summary>
    static T Fill<T>(T behaviour)
    {
        // Only public fields typed exactly GameObject and still null are filled, each with a new
        // object named after its field. typeof(T) is the static type, not the runtime type.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(behaviour) == null))
        {
            field.SetValue(behaviour, new GameObject(field.Name));
        }
        return behaviour;
    }
}
