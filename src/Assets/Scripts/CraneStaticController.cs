/*
 * Drives a fixed crane from three on-screen levers. Each frame it reads touches to toggle between
 * two cameras, updates each lever's Amount, moves the depth and side carriages, raises or lowers
 * the hook and stretches the rope between hook and coil. The lever sound is started, looped and
 * stopped from those same Amount values.
 */
using UnityEngine;


public class CraneStaticController : MonoBehaviour
{
    public GameObject Camera0;
    public GameObject Camera1;

    public Texture TextureCam0;
    public Texture TextureCam1;

    private Transform mSelfTransform;

    public Transform DepthChild;
    public Transform SideChild;
    public Transform HookChild;
    public Transform HookCoilChild;
    public Transform RopeChild;

    public AudioClip AudioClipLever;

    private AudioSource mAudioSourceLever;

    public Lever DepthLever;
    public Lever SideLever;
    public Lever HookLever;

    /// <summary>
    /// Square corner button, one fifth of the screen width wide, whose tap switches cameras.
    /// </summary>
    private Rect mRectangleMode { get; set; }

    private CraneStaticMode CameraMode { get; set; }

    public void SwitchGameMode()
    {
        if (CameraMode == CraneStaticMode.Cam0)
        {
            CameraMode = CraneStaticMode.Cam1;
            Camera0.SetActive(false);
            Camera1.SetActive(true);
        }
        else
        {
            CameraMode = CraneStaticMode.Cam0;
            Camera0.SetActive(true);
            Camera1.SetActive(false);
        }

    }

    void Start()
    {
        CameraMode = CraneStaticMode.Cam0;

        // Starting from Cam0 and switching at once leaves Camera1 active when play begins.
        SwitchGameMode();

        // On a 1000x600 screen the levers are 200 wide and centered at 250, 500 and 750. Their
        // tops sit at 450, so a quarter of each hangs below the screen edge.
        float rectSize = Screen.width * 0.2f;
        float rectTop = Screen.height - rectSize * 0.75f;
        float halfRectSize = rectSize * 0.5f;

        DepthLever.Rectangle = new Rect(Screen.width * 0.25f - halfRectSize, rectTop, rectSize, rectSize);
        SideLever.Rectangle = new Rect(Screen.width * 0.50f - halfRectSize, rectTop, rectSize, rectSize);
        HookLever.Rectangle = new Rect(Screen.width * 0.75f - halfRectSize, rectTop, rectSize, rectSize);

        // These calls must follow the Rectangle assignments, because Lever.Start copies Rectangle
        // into its pivot and knob rectangle.
        DepthLever.Start();
        SideLever.Start();
        HookLever.Start();

        mRectangleMode = new Rect(0, 0, rectSize, rectSize);

        mAudioSourceLever = CreateAudioSource(AudioClipLever);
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

        DepthLever.Update();
        SideLever.Update();
        HookLever.Update();        

        handleCraneControls();
        handleAudio();
    }
   
    void OnGUI()
    {
        if (CameraMode == CraneStaticMode.Cam0)
        {
            GUI.DrawTexture(mRectangleMode, TextureCam0);
        }
        else
        {
            GUI.DrawTexture(mRectangleMode, TextureCam1);
        }

        DepthLever.OnGUI();
        SideLever.OnGUI();
        HookLever.OnGUI();
    }
   
    private void handleCraneControls()
    {
        //depth
        {
            // An Amount in -1..1 moves the carriage up to one unit per second along local z,
            // clamped to ±8.7. The side carriage below works the same way within ±2.7.
            float depthPosition = DepthChild.localPosition.z + DepthLever.Amount * Time.deltaTime;
            
            if (depthPosition < -8.7f)
            {
                depthPosition = -8.7f;
            }
            else if (depthPosition > 8.7f)
            {
                depthPosition = 8.7f;
            }

            DepthChild.localPosition = new Vector3(DepthChild.localPosition.x, DepthChild.localPosition.y, depthPosition);
        }
        //side
        {
            float sidePosition = SideChild.localPosition.z + SideLever.Amount * Time.deltaTime;
            if (sidePosition < -2.7f)
            {
                sidePosition = -2.7f;
            }
            else if (sidePosition > 2.7f)
            {
                sidePosition = 2.7f;
            }

            SideChild.localPosition = new Vector3(SideChild.localPosition.x, SideChild.localPosition.y, sidePosition);
        }
        //hook
        {
            // Aiming at the coil tilts the hook toward it; the yaw is zeroed after the move so the
            // hook doesn't spin about the vertical.
            HookChild.LookAt(HookCoilChild);

            // Height changes by up to 1.5 units per second and is kept between 1.5 and 0.25 below
            // the coil. If the coil is below 1.75, the top check wins.
            float hookPosition = HookChild.position.y + HookLever.Amount * Time.deltaTime * 1.5f;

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

            // The rope's y scale is half the coil-to-hook gap and the rope is centered between
            // them; a coil at 10 and a hook at 4 give scale 3 at height 7.
            float hookScale = HookCoilChild.position.y - HookChild.position.y;
            RopeChild.localScale = new Vector3(RopeChild.localScale.x, hookScale * 0.5f, RopeChild.localScale.z);
            RopeChild.position = (HookCoilChild.position + HookChild.position) * 0.5f;
        }
    }
    
    private void handleAudio()
    {
        // A new play starts only while the sound is silent. The pitch comes from depth first, then
        // side, then hook; a depth Amount of -0.6 gives pitch 1.03.
        if (!mAudioSourceLever.isPlaying)
        {
            if (DepthLever.Amount != 0.0f)
            {
                mAudioSourceLever.pitch = 1f + Mathf.Abs(DepthLever.Amount) * 0.05f;
                mAudioSourceLever.Play();
            }
            else if (SideLever.Amount != 0.0f)
            {
                mAudioSourceLever.pitch = 1f + Mathf.Abs(SideLever.Amount) * 0.1f;
                mAudioSourceLever.Play();
            }
            else if (HookLever.Amount != 0.0f)
            {
                mAudioSourceLever.pitch = 1f + Mathf.Abs(HookLever.Amount) * 0.15f;
                mAudioSourceLever.Play();
            }
        }

        // Rewinding past 0.9 seconds keeps the clip looping while any lever is off center.
        if (mAudioSourceLever.time > 0.9f)
        {
            if (DepthLever.Amount != 0.0f || SideLever.Amount != 0.0f || HookLever.Amount != 0.0f)
            {
                mAudioSourceLever.time = 0.0f;
            }
        }

        // All three levers within 0.01 of center counts as idle and silences the sound at once.
        if (DepthLever.Amount < 0.01f && DepthLever.Amount > -0.01f 
            && SideLever.Amount < 0.01f && SideLever.Amount > -0.01f
            && HookLever.Amount < 0.01f && HookLever.Amount > -0.01f)
        {
            mAudioSourceLever.time = 0.0f;
            mAudioSourceLever.Stop();
        }
    }
    
    private AudioSource CreateAudioSource(AudioClip clip)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }
}
