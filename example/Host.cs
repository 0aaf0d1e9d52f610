// Does Unity's part for the game's scripts: builds a level's objects as its scene would, feeds the
// touches typed on standard input, runs the frames and prints what the game did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps every object of the current level in the order it was built, and drives them all through
/// that one list. LoadLevel fills the list, Input queues touches or runs frames, frame sends the
/// per-frame messages, and Print reports the results. Touch state carries from one frame to the
/// next in mDown and mNext until a level change clears it.
/// </summary>
public class Host
{
    /// <summary>
    /// LoadLevel ends the game for any index outside 0 to LevelCount - 1, so loading level 1 + 1 =
    /// 2 ends it, as does any negative index.
    /// </summary>
    public const int LevelCount = 2;

    /// <summary>
    /// Creation order matters: send and Print walk this list front to back, and Find returns the
    /// first object that matches a name.
    /// </summary>
    private readonly List<GameObject> mObjects = new List<GameObject>();
    /// <summary>
    /// Holds each object already sent Start; an object that is inactive at first is started on the
    /// first send after it becomes active.
    /// </summary>
    private readonly HashSet<GameObject> mStarted = new HashSet<GameObject>();
    /// <summary>
    /// Fingers still held after the last frame, each with its last touch; a finger that gets no new
    /// touch line is reported as Stationary.
    /// </summary>
    private readonly Dictionary<int, Touch> mDown = new Dictionary<int, Touch>();
    /// <summary>
    /// Touches typed since the last frame, one per finger: a second touch line for the same finger
    /// before the next frame replaces the first.
    /// </summary>
    private readonly Dictionary<int, Touch> mNext = new Dictionary<int, Touch>();
    /// <summary>
    /// Compared with Application.loadedLevel after each frame to notice that a script asked for
    /// another level.
    /// </summary>
    private int mLevel;

    /// <summary>
    /// Set once a level outside the range is loaded; Main then stops reading, and a running frames
    /// command stops early.
    /// </summary>
    public bool Ended { get; private set; }

    public static void Main(string[] args)
    {
        // Makes current-culture parsing and formatting, such as int.Parse and Print's F-formatted
        // numbers, use '.' whatever the machine's settings are.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The optional first argument picks the starting level, and it is 0 when the argument is
        // absent.
        Host host = new Host(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            host.Input(line);
        }
        // Once the game has ended, its end message stays the last output; otherwise the final
        // state is shown after input runs out.
        if (!host.Ended)
        {
            host.Print();
        }
    }

    public Host(int level)
    {
        // With these values each frame lasts 0.02 s, so Time.deltaTime is 0.02 while timeScale is
        // 1 and 0 while the game is paused.
        Screen.width = 800;
        Screen.height = 480;
        Time.unscaledDeltaTime = 0.02f;
        Time.timeScale = 1f;
        LoadLevel(level);
    }

    public void LoadLevel(int level)
    {
        // Setting loadedLevel before building keeps frame's loadedLevel != mLevel check false for
        // the level just built.
        Application.LoadLevel(level);
        mLevel = level;
        // Everything from the previous level goes, held touches included, so fingers that were
        // down before a level change are not reported in the new level.
        mObjects.Clear();
        mStarted.Clear();
        mDown.Clear();
        mNext.Clear();
        // Cleared so that the first camera the new scene creates becomes Camera.main.
        Camera.main = null;
        if (level < 0 || level >= LevelCount)
        {
            Console.WriteLine("level " + level + " is past the last level: the game ends");
            Ended = true;
            return;
        }
        add("GlobalController", null, 0f, 0f, 0f).AddComponent<GlobalController>();
        // Both builders return the hook object, which gets the same HookController setup on either
        // level.
        GameObject hook = level == 0 ? buildYard() : buildTruck();
        HookController hookController = hook.AddComponent<HookController>();
        hookController.TextureRelease = texture("TextureRelease");
        hookController.TextureSnap = texture("TextureSnap");
        // As a child of the hook, its position follows the hook at half a unit below it.
        hookController.ContactPoint = add("ContactPoint", hook.transform, 0f, -0.5f, 0f).transform;
        // The Rigidbody lets the velocity command name P_Crate.
        GameObject crate = add("P_Crate", null, 0f, 0.5f, 0f);
        crate.AddComponent<Rigidbody>();
        RandomLocater locater = add("RandomLocater", null, 0f, 0f, 0f).AddComponent<RandomLocater>();
        locater.Crate = crate.transform;
        locater.CrateSource = add("CrateSource", null, 0f, 0f, 7f).transform;
        locater.CrateDestination = add("CrateDestination", null, 0f, 0f, 0f).transform;
        GameObject pauseMenu = add("PauseMenu", null, 0f, 0f, 0f);
        pauseMenu.AddComponent<UIHandler>().TextureLevelComplete = texture("TextureLevelComplete");
        // Made a child of CrateDestination, so its position follows wherever the destination is
        // moved.
        add("DropZone", locater.CrateDestination, 0f, 0f, 0f).AddComponent<LevelCompleteController>().PauseMenu = pauseMenu;
        GameObject arrow = add("Arrow", null, 0f, 3f, 0f);
        ArrowController arrowController = arrow.AddComponent<ArrowController>();
        arrowController.Hook = hook;
        arrowController.Crate = crate.transform;
        arrowController.DropPoint = locater.CrateDestination;
        // Print reports this renderer's material color.
        arrowController.ArrowRenderer = arrow.AddComponent<Renderer>();
        arrowController.Color1 = new Color(1f, 0f, 0f, 1f);
        arrowController.Color2 = new Color(0f, 1f, 0f, 1f);
    }

    // The level 0 scene: the yard crane.
    private GameObject buildYard()
    {
        // Positions add up along the parents: HookCoil sits at 0 + 10 + 0 + 2 = 12 units up, while
        // Hook and Rope hang directly off the crane at heights 6 and 9.
        GameObject crane = add("Crane", null, 0f, 0f, 0f);
        CraneStaticController controller = crane.AddComponent<CraneStaticController>();
        controller.DepthChild = add("Depth", crane.transform, 0f, 10f, 0f).transform;
        controller.SideChild = add("Side", controller.DepthChild, 0f, 0f, 0f).transform;
        controller.HookCoilChild = add("HookCoil", controller.SideChild, 0f, 2f, 0f).transform;
        GameObject hook = add("Hook", crane.transform, 0f, 6f, 0f);
        controller.HookChild = hook.transform;
        controller.RopeChild = add("Rope", crane.transform, 0f, 9f, 0f).transform;
        // Built first, so it becomes Camera.main on level 0.
        controller.Camera0 = camera("Camera0", 0f, 8f, -20f);
        controller.Camera1 = camera("Camera1", 15f, 20f, 0f);
        controller.TextureCam0 = texture("TextureCam0");
        controller.TextureCam1 = texture("TextureCam1");
        controller.AudioClipLever = new AudioClip { name = "AudioClipLever" };
        controller.DepthLever = lever("DepthLever");
        controller.SideLever = lever("SideLever");
        controller.HookLever = lever("HookLever");
        return hook;
    }

    // The level 1 scene: the crane truck.
    private GameObject buildTruck()
    {
        GameObject truck = add("Truck", null, 0f, 0f, 0f);
        // The Rigidbody lets the velocity command name Truck.
        truck.AddComponent<Rigidbody>();
        CranedVehicleController controller = truck.AddComponent<CranedVehicleController>();
        // A chain of three parts, each 0.5 above its parent and holding one clip named for it, so
        // Lift ends at height 1.5 and HookCoil at (0, 9.5, 4).
        controller.RotationChild = animated("Rotation", truck.transform, "Rotate");
        controller.ExtendChild = animated("Extension", controller.RotationChild, "Extend");
        controller.LiftChild = animated("Lift", controller.ExtendChild, "Lift");
        controller.HookCoilChild = add("HookCoil", controller.LiftChild, 0f, 8f, 4f).transform;
        GameObject hook = add("Hook", truck.transform, 0f, 5f, 4f);
        controller.HookChild = hook.transform;
        controller.RopeChild = add("Rope", truck.transform, 0f, 7f, 4f).transform;
        // The first camera of level 1, so it becomes Camera.main.
        controller.CameraFollow = camera("CameraFollow", 0f, 4f, -8f);
        CameraControllerFollow follow = controller.CameraFollow.AddComponent<CameraControllerFollow>();
        follow.Target = add("CameraTarget", truck.transform, 0f, 2f, 0f).transform;
        follow.Height = 2f;
        follow.Distance = 3f;
        follow.PositionDamping = 3f;
        follow.VelocityDamping = 5f;
        controller.CameraFocus = camera("CameraFocus", 10f, 8f, -10f);
        controller.CameraFocus.AddComponent<CameraControllerFocus>().Target = hook.transform;
        controller.TextureCraneMode = texture("TextureCraneMode");
        controller.TextureDriveMode = texture("TextureDriveMode");
        controller.AudioClipLever = new AudioClip { name = "AudioClipLever" };
        controller.AudioClipGear = new AudioClip { name = "AudioClipGear" };
        controller.AudioEngine = new AudioClip { name = "AudioEngine" };
        controller.Crane = new Crane
        {
            Rotator = new Rotator { Lever = lever("RotateLever") },
            Extender = new Extender { Lever = lever("ExtendLever") },
            Lifter = new Lifter { Lever = lever("LiftLever") },
            Roller = new Roller { Lever = lever("RollLever") },
        };
        controller.Vehicle = new Vehicle
        {
            Gear = new Gear { TextureForward = texture("TextureForward"), TextureBack = texture("TextureBack") },
            Motor = new Motor { MaximumTorque = 300f, MaximumBrakeTorque = 500f },
            PedalBrake = pedal("PedalBrake"),
            PedalGas = pedal("PedalGas"),
            SteeringWheel = new SteeringWheel { Texture = texture("SteeringWheel"), MaximumAngle = 90f },
            Wheels = new[] { wheel("WheelFL", truck, -1f, 2f), wheel("WheelFR", truck, 1f, 2f), wheel("WheelRL", truck, -1f, -2f), wheel("WheelRR", truck, 1f, -2f) },
            SteerRatio = 0.3f,
        };
        return hook;
    }

    /// <summary>
    /// The parent is set before the local position, so x, y and z are offsets from the parent, or
    /// world coordinates when parent is null.
    /// </summary>
    private GameObject add(string name, Transform parent, float x, float y, float z)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        mObjects.Add(gameObject);
        return gameObject;
    }

    private GameObject camera(string name, float x, float y, float z)
    {
        GameObject gameObject = add(name, null, x, y, z);
        Camera camera = gameObject.AddComponent<Camera>();
        // Only the first camera since LoadLevel becomes main; later cameras leave it alone.
        if (Camera.main == null)
        {
            Camera.main = camera;
        }
        return gameObject;
    }

    private Transform animated(string name, Transform parent, string clip)
    {
        GameObject gameObject = add(name, parent, 0f, 0.5f, 0f);
        // The clip is added under its own name, so the animation state is looked up by that same
        // name, for example "Rotate".
        gameObject.AddComponent<Animation>().AddClip(new AnimationClip { name = clip }, clip);
        return gameObject.transform;
    }

    // The front wheels steer, the rear ones drive.
    private Wheel wheel(string name, GameObject truck, float x, float z)
    {
        GameObject gameObject = add(name, truck.transform, x, 0.5f, z);
        // A wheel placed at z = 0 would get neither role.
        return new Wheel { Transform = gameObject.transform, Collider = gameObject.AddComponent<WheelCollider>(), IsSteeringWheel = z > 0f, IsDrivingWheel = z < 0f };
    }

    private static Lever lever(string name)
    {
        // Prefixing the lever's name, as in "HookLever.TextureBg", keeps each lever's lines apart
        // among the drawn textures that Print writes.
        return new Lever { TextureBg = texture(name + ".TextureBg"), TextureLever = texture(name + ".TextureLever") };
    }

    private static Pedal pedal(string name)
    {
        return new Pedal { TextureActive = texture(name + ".TextureActive"), TextureSteady = texture(name + ".TextureSteady") };
    }

    private static Texture2D texture(string name)
    {
        // Only the name is set, and the name is all that Print shows of a texture.
        return new Texture2D { name = name };
    }

    public GameObject Find(string name)
    {
        // With duplicate names the earliest-built object wins; the ArgumentException for a missing
        // name is what Input catches and reports.
        GameObject found = mObjects.Find(o => o.name == name);
        if (found == null)
        {
            throw new ArgumentException("level " + mLevel + " has no object " + name);
        }
        return found;
    }

    private T find<T>(string name) where T : Component
    {
        // Returns the first component of type T on the named object, and throws as Find does when
        // there is none.
        T component = Find(name).GetComponent<T>();
        if (component == null)
        {
            throw new ArgumentException(name + " has no " + typeof(T).Name);
        }
        return component;
    }

    // Takes one input line (see the README).
    public void Input(string line)
    {
        // Repeated spaces give no empty words, and a blank line gives no words at all, which the
        // "" case ignores.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "touch":
                    // "touch 0 began 400 240" queues finger 0 beginning at (400, 240); the phase
                    // name ignores case, and the touch takes effect at the next frame.
                    int finger = int.Parse(words[1]);
                    mNext[finger] = new Touch { fingerId = finger, phase = Enum.Parse<TouchPhase>(words[2], true), position = new Vector2(number(words[3]), number(words[4])) };
                    break;
                case "frames":
                    // A count of zero or less runs nothing, and a frame that ends the game stops
                    // the remaining frames.
                    for (int i = int.Parse(words[1]); i > 0 && !Ended; --i)
                    {
                        frame();
                    }
                    break;
                case "collide":
                    // "collide A B" hands A's behaviours an OnCollisionEnter whose collision names
                    // B.
                    Find(words[1]).SendMessage("OnCollisionEnter", new Collision(Find(words[2])));
                    break;
                case "velocity":
                    // The named object needs a Rigidbody here, as the rpm command needs a
                    // WheelCollider; otherwise find throws and the line is reported.
                    find<Rigidbody>(words[1]).velocity = new Vector3(number(words[2]), number(words[3]), number(words[4]));
                    break;
                case "rpm":
                    find<WheelCollider>(words[1]).rpm = number(words[2]);
                    break;
                case "print":
                    Print();
                    break;
                default:
                    throw new FormatException("unknown command " + words[0]);
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("cannot read '" + line + "': " + e.Message);
        }
    }

    private static float number(string word)
    {
        // Parses with '.' as the decimal separator whatever the culture.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // One frame as Unity runs it: the touches, Start once, FixedUpdate, Update, LateUpdate, OnGUI.
    private void frame()
    {
        // The touches reported this frame are every queued one, plus each held finger with no new
        // line, repeated as Stationary at its last position. For example, if finger 0 began at
        // (400, 240) last frame and nothing new was typed, it shows up Stationary at (400, 240).
        List<Touch> touches = new List<Touch>(mNext.Values);
        foreach (Touch touch in mDown.Values)
        {
            if (!mNext.ContainsKey(touch.fingerId))
            {
                touches.Add(new Touch { fingerId = touch.fingerId, phase = TouchPhase.Stationary, position = touch.position });
            }
        }
        // Ended and Canceled touches are reported this once and then forgotten; any other phase
        // keeps the finger held.
        foreach (Touch touch in mNext.Values)
        {
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                mDown.Remove(touch.fingerId);
            }
            else
            {
                mDown[touch.fingerId] = touch;
            }
        }
        mNext.Clear();
        // Set before any message is sent, so every script sees the same touches for the whole
        // frame.
        UnityEngine.Input.touches = touches.ToArray();

        // Starts every active object not yet started before any FixedUpdate, so Start runs ahead
        // of the first update in that frame.
        send(null);
        // While the game is paused (timeScale 0, as UIHandler.OnLevelComplete sets it),
        // FixedUpdate is skipped, but Update and OnGUI still run so that a touch can resume the
        // game.
        if (Time.timeScale > 0f)
        {
            send("FixedUpdate");
        }
        send("Update");
        send("LateUpdate");
        // Emptied right before OnGUI, so Print shows only what the last frame drew.
        GUI.drawn.Clear();
        send("OnGUI");

        // A level that any script requests during this frame is built only after the whole frame
        // has run; an index out of range ends the game instead.
        if (Application.loadedLevel != mLevel)
        {
            LoadLevel(Application.loadedLevel);
        }
    }

    // GlobalController's object is the first, so it updates first.
    private void send(string method)
    {
        foreach (GameObject gameObject in mObjects)
        {
            if (!gameObject.activeSelf)
            {
                continue;
            }
            // Add returns true only the first time, so each object is sent Start once.
            if (mStarted.Add(gameObject))
            {
                gameObject.SendMessage("Start");
            }
            if (method != null)
            {
                gameObject.SendMessage(method);
            }
        }
    }

    public void Print()
    {
        // The header gives the level and timeScale, which show whether a level change or a pause
        // has happened.
        Console.WriteLine("level " + Application.loadedLevel + ", timeScale " + Time.timeScale);
        // Inactive objects are listed too, marked as such, and their positions are world positions
        // summed along the parent chain.
        foreach (GameObject gameObject in mObjects)
        {
            Transform t = gameObject.transform;
            Console.WriteLine(gameObject.name + (gameObject.activeSelf ? "" : " (inactive)") + " position " + t.position + " eulerAngles " + t.eulerAngles + " localScale " + t.localScale);
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                // Only these component kinds print a state line; Transform and the game's
                // behaviours print none.
                string state = component switch
                {
                    Rigidbody r => $"velocity {r.velocity} isKinematic {r.isKinematic}",
                    WheelCollider w => $"motorTorque {w.motorTorque:F1} brakeTorque {w.brakeTorque:F1} steerAngle {w.steerAngle:F2} rpm {w.rpm:F1}",
                    Animation a => string.Join(", ", a.states.Select(s => $"{s.Key} time {s.Value.time:F3}")),
                    AudioSource s => $"{s.clip.name} playing {s.isPlaying} pitch {s.pitch:F3} volume {s.volume:F2}",
                    Camera c => $"fieldOfView {c.fieldOfView:F2}",
                    Renderer r => $"color {r.material.color}",
                    _ => null,
                };
                if (state != null)
                {
                    Console.WriteLine("  " + component.GetType().Name + " " + state);
                }
            }
        }
        foreach (var drawn in GUI.drawn)
        {
            // Lists the textures drawn in the last OnGUI, in the order they were drawn.
            Console.WriteLine($"drawn {drawn.texture.name} at {drawn.rect} rotated {drawn.rotation:F2}");
        }
        // Only values made permanent with PlayerPrefs.Save appear here; values that were set but
        // never saved are not printed.
        foreach (KeyValuePair<string, int> pair in PlayerPrefs.saved)
        {
            Console.WriteLine("PlayerPrefs " + pair.Key + " = " + pair.Value);
        }
    }
}
