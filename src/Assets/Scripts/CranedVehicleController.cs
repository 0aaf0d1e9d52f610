/*
 * Switches one vehicle between driving and crane work. A corner button toggles the mode, which
 * enables either the Vehicle or the Crane along with the matching camera. Crane levers don't move
 * transforms directly: they scrub the time of three paused animation clips, while the hook and
 * rope are placed by hand. Audio covers lever sounds in crane mode, a gear sound when reversing
 * and an engine loop whose pitch follows speed.
 */
using UnityEngine;


public class CranedVehicleController : MonoBehaviour
{

    public Vehicle Vehicle;
    public Crane Crane;

    public Texture TextureCraneMode;
    public Texture TextureDriveMode;

    public Transform RotationChild;
    public Transform ExtendChild;
    public Transform LiftChild;
    public Transform HookChild;
    public Transform HookCoilChild;
    public Transform RopeChild;
    
    public AudioClip AudioClipLever;
    public AudioClip AudioClipGear;
    public AudioClip AudioEngine;

    private AudioSource mAudioSourceLever;
    private AudioSource mAudioSourceGear;
    private AudioSource mAudioSourceEngine;

    public GameObject CameraFollow;
    public GameObject CameraFocus;

    private Rect mRectangleMode { get; set; }

    /// <summary>
    /// SwitchGameMode flips this together with the enabled flags and the active cameras.
    /// </summary>
    private GameMode Mode { get; set; }

    public void SwitchGameMode()
    {
        if (Mode == GameMode.Crane)
        {
            Mode = GameMode.Drive;
            Vehicle.Enabled = true;
            Crane.Enabled = false;
            CameraFollow.SetActive(true);
            CameraFocus.SetActive(false);
        }
        else
        {
            Mode = GameMode.Crane;
            Vehicle.Enabled = false;
            Crane.Enabled = true;
            CameraFollow.SetActive(false);
            CameraFocus.SetActive(true);
        }

    }
     
    void Start()
    {
        // Setting Crane and then switching means play starts in Drive mode with the follow camera.
        Mode = GameMode.Crane;
        SwitchGameMode();

        // Zeroing the center of mass puts it at the body's local origin instead of the point
        // computed from its colliders.
        rigidbody.centerOfMass = Vector3.zero;

        float rectSize = Screen.width * 0.2f;
        float rectTop = Screen.height - rectSize * 0.75f;
        float halfRectSize = rectSize * 0.5f;
        mRectangleMode = new Rect(0, 0, rectSize, rectSize);
       
        // Crane levers sit at 20, 40, 60 and 80 percent of the width. The driving controls are
        // sized from screen height, with the wheel at bottom left and the brake, gas and gear at
        // bottom right.
        Crane.Rotator.Lever.Rectangle = new Rect(Screen.width * 0.2f - halfRectSize, rectTop, rectSize, rectSize);
        Crane.Extender.Lever.Rectangle = new Rect(Screen.width * 0.4f - halfRectSize, rectTop, rectSize, rectSize);
        Crane.Lifter.Lever.Rectangle = new Rect(Screen.width * 0.6f - halfRectSize, rectTop, rectSize, rectSize);
        Crane.Roller.Lever.Rectangle = new Rect(Screen.width * 0.8f - halfRectSize, rectTop, rectSize, rectSize);
        
        // This call must come after the lever rectangles are set, because each Lever.Start reads
        // its Rectangle.
        Crane.Start();

        Vehicle.SteeringWheel.Rectangle = new Rect(0, Screen.height - (Screen.height * 0.4f), Screen.height * 0.4f, Screen.height * 0.4f);
        Vehicle.PedalGas.Rectangle = new Rect(Screen.width - (Screen.height * 0.25f), Screen.height - (Screen.height * 0.25f), Screen.height * 0.25f, Screen.height * 0.25f);
        Vehicle.PedalBrake.Rectangle = new Rect(Screen.width - (Screen.height * 0.5f), Screen.height - (Screen.height * 0.25f), Screen.height * 0.25f, Screen.height * 0.25f);
        Vehicle.Gear.Rectangle = new Rect(Screen.width - (Screen.height * 0.25f), Screen.height - (Screen.height * 0.5f), Screen.height * 0.25f, Screen.height * 0.25f);

        Vehicle.Start(rigidbody);

        // Each clip is enabled at full weight with speed 0, so it never advances by itself and its
        // time acts as a position that handleCraneControls sets.
        RotationChild.animation["Rotate"].enabled = true;
        RotationChild.animation["Rotate"].weight = 1;
        RotationChild.animation["Rotate"].speed = 0;

        ExtendChild.animation["Extend"].enabled = true;
        ExtendChild.animation["Extend"].weight = 1;
        ExtendChild.animation["Extend"].speed = 0;

        LiftChild.animation["Lift"].enabled = true;
        LiftChild.animation["Lift"].weight = 1;
        LiftChild.animation["Lift"].speed = 0;
                
        mAudioSourceLever = CreateAudioSource(AudioClipLever);
        mAudioSourceGear = CreateAudioSource(AudioClipGear);
        mAudioSourceEngine = CreateAudioSource(AudioEngine);
    }

    void FixedUpdate()
    {
        Vehicle.FixedUpdate();
    }
   
    void Update()
    {
        if (InputManager.OTouchCount > 0)
        {
            foreach (OTouch oTouch in InputManager.OTouches)
            {
                if (oTouch.Touch.phase == TouchPhase.Began)
                {
                    if (mRectangleMode.Contains(oTouch.GUIPosition))
                    {
                        SwitchGameMode();
                    }
                }
            }
        }


        // The crane levers update here, before handleCraneControls uses this frame's Amount
        // values.
        Crane.Update();
        Vehicle.Update();


        handleCraneControls();
        handleAudio();
    }
   
    void OnGUI()
    {
        if (Mode == GameMode.Crane)
        {
            GUI.DrawTexture(mRectangleMode, TextureCraneMode);
        }
        else
        {
            GUI.DrawTexture(mRectangleMode, TextureDriveMode);
        }
        
        Crane.OnGUI();
        Vehicle.OnGUI();
    }
   
    private void handleCraneControls()
    {
        // Rotate wraps instead of stopping: below 0 it jumps to 1.99, and past 1.99 it returns to
        // 0. It advances 0.1 clip seconds per second at full lever.
        if (RotationChild.animation["Rotate"].time < 0f)
        {
            RotationChild.animation["Rotate"].time = 1.99f;
        }
        else if (RotationChild.animation["Rotate"].time > 1.99f)
        {
            RotationChild.animation["Rotate"].time = 0.0f;
        }
        RotationChild.animation["Rotate"].time += Crane.Rotator.Lever.Amount * Time.deltaTime * 0.1f;

        // Extend and Lift are clamped, to 0.1..1.9 and 0.1..2.9, and move 0.5 clip seconds per
        // second at full lever.
        if (ExtendChild.animation["Extend"].time < 0.1f)
        {
            ExtendChild.animation["Extend"].time = 0.1f;
        }
        else if (ExtendChild.animation["Extend"].time > 1.9f)
        {
            ExtendChild.animation["Extend"].time = 1.9f;
        }
        ExtendChild.animation["Extend"].time += Crane.Extender.Lever.Amount * Time.deltaTime * 0.5f;

        if (LiftChild.animation["Lift"].time < 0.1f)
        {
            LiftChild.animation["Lift"].time = 0.1f;
        }
        else if (LiftChild.animation["Lift"].time > 2.9f)
        {
            LiftChild.animation["Lift"].time = 2.9f;
        }
        LiftChild.animation["Lift"].time += Crane.Lifter.Lever.Amount * Time.deltaTime * 0.5f;

        // The hook tracks the coil's x and z, moves vertically at up to 1.5 units per second,
        // stays between 1.5 and 0.25 below the coil, and has its yaw zeroed.
        HookChild.LookAt(HookCoilChild);

        float hookPosition = HookChild.position.y + Crane.Roller.Lever.Amount * Time.deltaTime * 1.5f;

        if (hookPosition > HookCoilChild.position.y - 0.25f)
        {
            hookPosition = HookCoilChild.position.y - 0.25f;
        }
        else if (hookPosition < 1.5f)
        {
            hookPosition = 1.5f;
        }

        HookChild.position = new Vector3(HookCoilChild.position.x, hookPosition, HookCoilChild.position.z);
        Vector3 rotation = HookChild.eulerAngles;
        rotation.y = 0f;
        HookChild.eulerAngles = rotation;

        // A coil at 10 and a hook at 4 give a rope y scale of 3, centered at height 7.
        float hookScale = HookCoilChild.position.y - HookChild.position.y;
        RopeChild.localScale = new Vector3(RopeChild.localScale.x, hookScale * 0.5f, RopeChild.localScale.z);
        RopeChild.position = (HookCoilChild.position + HookChild.position) * 0.5f;
    }
  
    private void handleAudio()
    {
        if (Mode == GameMode.Crane)
        {
            // The pitch comes from the first moving lever in the order Extender, Rotator, Lifter,
            // Roller; a Roller alone at 0.5 gives pitch 1.1.
            if (!mAudioSourceLever.isPlaying)
            {
                if (Crane.Extender.Lever.Amount != 0.0f)
                {
                    mAudioSourceLever.pitch = 1f + Mathf.Abs(Crane.Extender.Lever.Amount) * 0.05f;
                    mAudioSourceLever.Play();
                }
                else if (Crane.Rotator.Lever.Amount != 0.0f)
                {
                    mAudioSourceLever.pitch = 1f + Mathf.Abs(Crane.Rotator.Lever.Amount) * 0.1f;
                    mAudioSourceLever.Play();
                }
                else if (Crane.Lifter.Lever.Amount != 0.0f)
                {
                    mAudioSourceLever.pitch = 1f + Mathf.Abs(Crane.Lifter.Lever.Amount) * 0.15f;
                    mAudioSourceLever.Play();
                }
                else if (Crane.Roller.Lever.Amount != 0.0f)
                {
                    mAudioSourceLever.pitch = 1f + Mathf.Abs(Crane.Roller.Lever.Amount) * 0.2f;
                    mAudioSourceLever.Play();
                }
            }
            else if (mAudioSourceLever.time > 0.9f)
            {
                if (Crane.Extender.Lever.Amount != 0.0f
                    || Crane.Rotator.Lever.Amount != 0.0f
                    || Crane.Lifter.Lever.Amount != 0.0f
                    || Crane.Roller.Lever.Amount != 0.0f)
                {
                    mAudioSourceLever.time = 0.0f;
                }
            }

            // An exact zero is reliable here, because Lever snaps values under 0.001 to 0 and sets
            // 0 on release.
            if (Crane.Extender.Lever.Amount == 0.0f 
                && Crane.Rotator.Lever.Amount == 0.0f
                && Crane.Lifter.Lever.Amount == 0.0f
                && Crane.Roller.Lever.Amount == 0.0f)
            {

                mAudioSourceLever.Stop();
            }
        }
        
        // The gear clip restarts each time it finishes while reversing in Drive mode.
        if (Mode == GameMode.Drive && Vehicle.Gear.State == GearState.Back && !mAudioSourceGear.isPlaying)
        {
            mAudioSourceGear.Play();
        }
        
        // The engine runs in both modes at volume 0.2, looped by rewinding at 0.9 seconds.
        if (mAudioSourceEngine.time > 0.9f)
        {
            mAudioSourceEngine.time = 0.0f;
        }
        if (!mAudioSourceEngine.isPlaying)
        {
            mAudioSourceEngine.volume = 0.2f;
            mAudioSourceEngine.Play();
        }
        // Speed is clamped to 0..0.4; a Speed of 0.4 with Direction 1 gives pitch 1.04.
        mAudioSourceEngine.pitch = 1.0f + (Mathf.Clamp(Vehicle.Speed, 0f, 0.4f) * Vehicle.Gear.Direction * 0.1f);
    }
    
    /// <summary>
    /// Each call adds a new AudioSource to this object; Start creates three, one per clip.
    /// </summary>
    private AudioSource CreateAudioSource(AudioClip clip)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }
}
