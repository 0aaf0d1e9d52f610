// One test a job of ../shared/jobs.md, each played through the example's levels, then the rules those jobs rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a Host for a level index, where level 0 is the yard crane and level 1 the
/// truck, and feeds it text lines for touches, frames, velocities, wheel rpm and collisions. It
/// then asserts on scene objects, InputManager touches and what GUI drew. The helpers build the
/// line sequences: tap presses and lifts a finger, and drag presses, moves once and keeps holding.
/// The assertions read static state (GUI.drawn, PlayerPrefs.saved, Time.timeScale,
/// Application.loadedLevel), so the assembly turns off parallel test runs.
/// </summary>
public class GameTests
{
    // Screen points (origin bottom left) of the controls on the example's 800 x 480 screen.
    private const string ModeButton = "80 400", HookButton = "720 400", Gas = "740 60", Brake = "620 60", GearButton = "740 180";

    private static Host play(int level, params string[] lines)
    {
        Host host = new Host(level);
        input(host, lines);
        return host;
    }

    private static void input(Host host, params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Input(line);
        }
    }

    // A finger that begins at x, y, is dragged to toX and held for the frames.
    private static string[] drag(int finger, string x, string y, string toX, int frames)
    {
        // One frame passes between began and moved, so the move arrives as its own event. The
        // finger is never lifted, so the caller sends an ended line when a later drag must act
        // alone.
        return new[] { $"touch {finger} began {x} {y}", "frames 1", $"touch {finger} moved {toX} {y}", $"frames {frames}" };
    }

    private static string[] tap(int finger, string at)
    {
        // The trailing frame handles the ended phase. Job1 shows that one more frame is needed
        // before the touch leaves InputManager.OTouches.
        return new[] { $"touch {finger} began {at}", "frames 1", $"touch {finger} ended {at}", "frames 1" };
    }

    private static bool drawn(string texture)
    {
        // Job5's negative checks, such as !drawn("SteeringWheel"), only hold if this list keeps no
        // textures from earlier modes.
        return GUI.drawn.Any(d => d.texture.name == texture);
    }

    private static float yawTowards(Transform from, Transform to)
    {
        Vector3 direction = to.position - from.position;
        // Atan2(x, z) gives 0 along +z and 90 along +x. Direction (-1, 0, 0) gives -90, which
        // becomes 270 to match the 0 to 360 range of eulerAngles.
        float yaw = (float)Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        return yaw < 0f ? yaw + 360f : yaw;
    }

    [Fact]
    public void Job1_TouchesBecomeOTouchesWithGUIPositions()
    {
        // Screen y 400 becomes GUI y 80 because GUI y counts down from the top of the 480-high
        // screen: 480 - 400 = 80. The x value is unchanged.
        Host host = play(0, "touch 3 began 100 400", "frames 1");

        Assert.Equal(1, InputManager.OTouchCount);
        Assert.Equal(TouchPhase.Began, InputManager.OTouches[0].Touch.phase);
        Assert.Equal(3, InputManager.OTouches[0].Touch.fingerId);
        Assert.Equal(100f, InputManager.OTouches[0].GUIPosition.x);
        Assert.Equal(80f, InputManager.OTouches[0].GUIPosition.y);

        // A frame with no new event for finger 3 reports the touch as Stationary.
        input(host, "frames 1");
        Assert.Equal(TouchPhase.Stationary, InputManager.OTouches[0].Touch.phase);
        // The ended touch is still listed after the first frame; only the second frame empties the
        // list.
        input(host, "touch 3 ended 100 400", "frames 1", "frames 1");
        Assert.Equal(0, InputManager.OTouchCount);
    }

    [Fact]
    public void Job2_YardLeverMovesItsPartAndRests()
    {
        // A 32-pixel drag from 200 to 232 sets the depth lever to 0.5. Held for 50 frames, it
        // moves the depth child 0.5 along z, while the untouched side lever leaves its child at 0,
        // and the crane sound plays at a raised pitch.
        Host host = play(0, drag(0, "200", "40", "232", 50));
        CraneStaticController crane = host.Find("Crane").GetComponent<CraneStaticController>();
        AudioSource sound = host.Find("Crane").GetComponent<AudioSource>();

        Assert.Equal(0.5f, crane.DepthLever.Amount);
        Assert.Equal(0.5f, crane.DepthChild.localPosition.z, 2);
        Assert.Equal(0f, crane.SideChild.localPosition.z);
        Assert.Equal(6f, crane.HookChild.position.y);
        Assert.True(sound.isPlaying);
        Assert.Equal(1.025f, sound.pitch, 3);

        // A second finger drags the hook lever 100 pixels while depth is still held, raising the
        // hook from 6 to 7.5 in 50 frames. The rope's scale and height and the coil's z are
        // checked against the hook.
        input(host, drag(1, "600", "40", "700", 50));
        Assert.Equal(7.5f, crane.HookChild.position.y, 2);
        Assert.Equal(2.25f, crane.RopeChild.localScale.y, 2);
        Assert.Equal(9.75f, crane.RopeChild.position.y, 2);
        Assert.Equal(crane.HookCoilChild.position.z, crane.HookChild.position.z);

        // Lifting both fingers returns each lever to 0 within one frame and stops the sound.
        input(host, "touch 0 ended 232 40", "touch 1 ended 700 40", "frames 1");
        Assert.Equal(0f, crane.DepthLever.Amount);
        Assert.Equal(0f, crane.HookLever.Amount);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void YardLeversStopAtTheirBounds()
    {
        Host host = play(0);
        // Holding for hundreds of frames runs each part into its limit: depth stops at 8.7, side
        // (dragged left) at -2.7, and the hook rises to 0.25 below the coil.
        input(host, drag(0, "200", "40", "300", 500));
        input(host, drag(1, "400", "40", "300", 200));
        input(host, drag(2, "600", "40", "700", 300));
        CraneStaticController crane = host.Find("Crane").GetComponent<CraneStaticController>();

        Assert.Equal(8.7f, crane.DepthChild.localPosition.z, 3);
        Assert.Equal(-2.7f, crane.SideChild.localPosition.z, 3);
        Assert.Equal(crane.HookCoilChild.position.y - 0.25f, crane.HookChild.position.y, 3);

        // The raising finger is lifted first, so the lowering drag is the only input on the hook
        // lever; it takes the hook down to its floor at 1.5.
        input(host, "touch 2 ended 700 40", "frames 1");
        input(host, drag(3, "600", "40", "500", 500));
        Assert.Equal(1.5f, crane.HookChild.position.y, 3);
    }

    [Fact]
    public void Job3_TapSwitchesYardCamera()
    {
        // After the first frame the yard shows Camera1 with its matching icon; a tap on the mode
        // button swaps to Camera0.
        Host host = play(0, "frames 1");
        Assert.True(host.Find("Camera1").activeSelf);
        Assert.False(host.Find("Camera0").activeSelf);
        Assert.True(drawn("TextureCam1"));

        input(host, tap(0, ModeButton));
        Assert.True(host.Find("Camera0").activeSelf);
        Assert.False(host.Find("Camera1").activeSelf);
        Assert.True(drawn("TextureCam0"));
    }

    [Fact]
    public void Job4_TruckLeversDriveTheAnimations()
    {
        // Level 1 starts in drive mode (see Job5), so the mode button is tapped first to bring up
        // the crane levers.
        Host host = play(1, tap(0, ModeButton));
        // An 80-pixel drag held for 20 frames leaves Extend at 0.3 and Lift at 0.1 of animation
        // time, and plays the truck sound at pitch 1.05.
        input(host, drag(1, "320", "40", "400", 20));
        CranedVehicleController truck = host.Find("Truck").GetComponent<CranedVehicleController>();

        Assert.Equal(0.3f, truck.ExtendChild.animation["Extend"].time, 2);
        Assert.Equal(0.1f, truck.LiftChild.animation["Lift"].time, 3);
        Assert.True(host.Find("Truck").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1.05f, host.Find("Truck").GetComponent<AudioSource>().pitch, 3);
    }

    [Fact]
    public void TruckLeversStopAtTheirBoundsAndRotationWraps()
    {
        Host host = play(1, tap(0, ModeButton));
        // Both levers are held long enough to hit their ends, where Extend stops just above 1.9
        // and Lift just above 2.9.
        input(host, drag(1, "320", "40", "400", 200));
        input(host, drag(2, "480", "40", "560", 300));
        CranedVehicleController truck = host.Find("Truck").GetComponent<CranedVehicleController>();

        Assert.InRange(truck.ExtendChild.animation["Extend"].time, 1.9f, 1.91f);
        Assert.InRange(truck.LiftChild.animation["Lift"].time, 2.9f, 2.91f);

        // Three frames of leftward drag from time 0 give a Rotate time just under 2 rather than a
        // negative one, so the rotation wraps.
        input(host, drag(3, "160", "40", "100", 3));
        Assert.InRange(truck.RotationChild.animation["Rotate"].time, 1.98f, 1.99f);
    }

    [Fact]
    public void Job5_TapSwitchesDriveAndCraneMode()
    {
        Host host = play(1, "frames 1");
        CranedVehicleController truck = host.Find("Truck").GetComponent<CranedVehicleController>();
        // Before any tap the truck drives: the follow camera, drive icon and steering wheel show,
        // and the rotate lever does not. One tap flips all of these to crane mode.
        Assert.True(truck.Vehicle.Enabled);
        Assert.True(host.Find("CameraFollow").activeSelf);
        Assert.False(host.Find("CameraFocus").activeSelf);
        Assert.True(drawn("TextureDriveMode") && drawn("SteeringWheel") && !drawn("RotateLever.TextureBg"));

        input(host, tap(0, ModeButton));
        Assert.True(truck.Crane.Enabled && !truck.Vehicle.Enabled);
        Assert.True(host.Find("CameraFocus").activeSelf);
        Assert.False(host.Find("CameraFollow").activeSelf);
        Assert.True(drawn("TextureCraneMode") && drawn("RotateLever.TextureBg") && !drawn("SteeringWheel"));
    }

    [Fact]
    public void Job6_PedalsSteeringGearAndWheelsDriveTheTruck()
    {
        // Finger 0 holds the gas while finger 1 grabs the steering wheel at 96, 150 and turns it
        // to 150, 120, which gives an angle of 66.04.
        Host host = play(1, $"touch 0 began {Gas}", "frames 2", "touch 1 began 96 150", "frames 1", "touch 1 moved 150 120", "frames 2");
        WheelCollider front = host.Find("WheelFL").GetComponent<WheelCollider>();
        WheelCollider rear = host.Find("WheelRL").GetComponent<WheelCollider>();
        Vehicle vehicle = host.Find("Truck").GetComponent<CranedVehicleController>().Vehicle;

        // Only the rear wheels take motor torque and only the front wheels steer, at 0.3 of the
        // wheel angle. The drawn wheel and the front wheel's transform show the same angles.
        Assert.Equal(300f, rear.motorTorque);
        Assert.Equal(0f, front.motorTorque);
        Assert.Equal(66.04f, vehicle.SteeringWheel.Angle, 2);
        Assert.Equal(vehicle.SteeringWheel.Angle * 0.3f, front.steerAngle, 3);
        Assert.Equal(0f, rear.steerAngle);
        Assert.Equal(vehicle.SteeringWheel.Angle, GUI.drawn.Single(d => d.texture.name == "SteeringWheel").rotation);
        Assert.Equal(front.steerAngle, host.Find("WheelFL").transform.localEulerAngles.y, 3);

        input(host, "touch 0 ended " + Gas, "frames 2");
        Assert.Equal(0f, rear.motorTorque);

        // The steering finger is released before braking, and the brake then puts 500 torque on
        // the rear wheel.
        input(host, "touch 1 ended 150 120", "frames 2", $"touch 2 began {Brake}", "frames 2");
        Assert.Equal(500f, rear.brakeTorque);

        input(host, "touch 2 ended " + Brake, "frames 2");
        // The truck has no velocity here, so the gear tap takes effect. Gas then gives -300, the
        // second AudioSource plays, and one frame at rpm 100 turns WheelRR 12 degrees about x.
        input(host, tap(3, GearButton));
        input(host, $"touch 4 began {Gas}", "frames 2", "rpm WheelFL 100", "frames 1");
        Assert.Equal(-300f, rear.motorTorque);
        Assert.True(host.Find("Truck").GetComponents<AudioSource>()[1].isPlaying);
        Assert.Equal(12f, host.Find("WheelRR").transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void GearSwitchesOnlyAtRestAndMotorCutsAtTopSpeed()
    {
        // A velocity of 0.1 along z counts as moving, so the gear tap is ignored.
        Host host = play(1, "velocity Truck 0 0 0.1");
        input(host, tap(0, GearButton));
        Vehicle vehicle = host.Find("Truck").GetComponent<CranedVehicleController>().Vehicle;
        Assert.Equal(GearState.Forward, vehicle.Gear.State);

        // At 20 the motor is cut even with the gas held, and at 19.9 it returns to 300, so the top
        // speed lies between these two values.
        input(host, "velocity Truck 0 0 20", $"touch 1 began {Gas}", "frames 3");
        Assert.Equal(0f, host.Find("WheelRL").GetComponent<WheelCollider>().motorTorque);
        input(host, "velocity Truck 0 0 19.9", "frames 2");
        Assert.Equal(300f, host.Find("WheelRL").GetComponent<WheelCollider>().motorTorque);
    }

    [Fact]
    public void SteeringWheelIsClampedAndEasesBackAfterRelease()
    {
        // The move to 97, 20 asks for more turn than the wheel allows, so the angle stops at 90.
        Host host = play(1, $"touch 0 began {Gas}", "touch 1 began 96 150", "frames 1", "touch 1 moved 97 20", "frames 1");
        SteeringWheel wheel = host.Find("Truck").GetComponent<CranedVehicleController>().Vehicle.SteeringWheel;
        Assert.Equal(90f, wheel.Angle);

        // After release the wheel eases back only to between 88 and 89 in two frames, and 400 more
        // frames bring it to exactly 0.
        input(host, "touch 1 ended 97 20", "frames 2");
        Assert.InRange(wheel.Angle, 88f, 89f);
        input(host, "touch 0 ended " + Gas, "frames 400");
        Assert.Equal(0f, wheel.Angle);

        // A new grab that makes the same first move as Job6 ends at the same 66.04, even after a
        // further move to 96, 96.
        input(host, "touch 2 began 96 150", "frames 1", "touch 2 moved 150 120", "frames 1", "touch 2 moved 96 96", "frames 2");
        Assert.Equal(66.04f, wheel.Angle, 2);
    }

    [Fact]
    public void Job7_HookHoldsTheCrateUntilReleased()
    {
        // One frame after the hook touches the crate, the crate sits at ContactPoint with its
        // rotation and is kinematic.
        Host host = play(0, "collide Hook P_Crate", "frames 1");
        Transform crate = host.Find("P_Crate").transform;
        Transform contact = host.Find("ContactPoint").transform;
        Assert.Equal(contact.position, crate.position);
        Assert.Equal(contact.eulerAngles, crate.eulerAngles);
        Assert.True(host.Find("P_Crate").rigidbody.isKinematic);

        // The release tap clears the hook's reference, makes the crate dynamic again and draws the
        // release icon.
        input(host, tap(0, HookButton));
        HookController hook = host.Find("Hook").GetComponent<HookController>();
        Assert.Equal(HookState.Release, hook.State);
        Assert.Null(hook.SnappedObject);
        Assert.False(host.Find("P_Crate").rigidbody.isKinematic);
        Assert.True(drawn("TextureRelease"));

        // Moving the hook afterwards leaves the crate behind.
        input(host, drag(1, "600", "40", "700", 20));
        Assert.NotEqual(contact.position, crate.position);
    }

    [Fact]
    public void Job8_ArrowPointsAtTheCrateThenAtTheDropPoint()
    {
        Host host = play(0, "frames 1");
        Transform arrow = host.Find("Arrow").transform;
        Renderer renderer = host.Find("Arrow").GetComponent<Renderer>();
        // The arrow is red and points at the crate until the hook holds it, then turns green and
        // points at CrateDestination.
        Assert.Equal(new Color(1f, 0f, 0f, 1f), renderer.material.color);
        Assert.Equal(yawTowards(arrow, host.Find("P_Crate").transform), arrow.eulerAngles.y, 2);

        input(host, "collide Hook P_Crate", "frames 1");
        Assert.Equal(new Color(0f, 1f, 0f, 1f), renderer.material.color);
        Assert.Equal(yawTowards(arrow, host.Find("CrateDestination").transform), arrow.eulerAngles.y, 2);
    }

    [Fact]
    public void Job9_CrateOnTheDropZoneCompletesTheLevel()
    {
        // The hook entering the drop zone saves nothing and leaves time running.
        Host host = play(0, "collide DropZone Hook", "frames 1");
        Assert.False(PlayerPrefs.saved.ContainsKey("1"));
        Assert.Equal(1f, Time.timeScale);

        // The crate in the drop zone stores 1 under key "1", pauses time and shows the completion
        // texture.
        input(host, "collide DropZone P_Crate", "frames 1");
        Assert.Equal(1, PlayerPrefs.saved["1"]);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(drawn("TextureLevelComplete"));

        // A touch at the screen centre then loads level 1, restores the time scale and brings up
        // the truck.
        input(host, "touch 0 began 400 240", "frames 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(host.Find("Truck"));
    }

    [Fact]
    public void Job10_CrateSourceAndDestinationArePlacedAtRandom()
    {
        Host host = play(0, "frames 1");
        Vector3 source = host.Find("CrateSource").transform.position;
        Vector3 destination = host.Find("CrateDestination").transform.position;

        // The InRange bounds are inclusive. The crate starts 3 units above its source.
        Assert.InRange(source.x, -5f, 4f);
        Assert.Equal(7f, source.z);
        Assert.InRange(destination.x, -4f, 3f);
        Assert.InRange(destination.z, -8f, 4f);
        Assert.Equal(source + Vector3.up * 3, host.Find("P_Crate").transform.position);
    }

    [Fact]
    public void Job11_FollowCameraStandsBehindTheMovingTruck()
    {
        Host host = play(1, "frames 5");
        Transform camera = host.Find("CameraFollow").transform;
        // At rest the camera sits at 0, 4, -8. After 30 frames at 7 along +x, it trails
        // CameraTarget by more than 6 units in x, stays above it and faces it.
        Assert.Equal(new Vector3(0f, 4f, -8f), camera.position);

        input(host, "velocity Truck 7 0 0", "frames 30");
        Transform target = host.Find("CameraTarget").transform;
        Assert.True(camera.position.x < target.position.x - 6f);
        Assert.True(camera.position.y > target.position.y);
        Assert.Equal(yawTowards(camera, target), camera.eulerAngles.y, 2);
        Assert.Equal(56.7f, host.Find("CameraFollow").GetComponent<Camera>().fieldOfView, 2);
    }

    [Fact]
    public void Job12_FocusCameraLooksAtTheHook()
    {
        Host host = play(1, tap(0, ModeButton));
        Transform camera = host.Find("CameraFocus").transform;
        // In crane mode the focus camera faces the hook and pitches down by between 0 and 90
        // degrees.
        Assert.Equal(yawTowards(camera, host.Find("Hook").transform), camera.eulerAngles.y, 2);
        Assert.True(camera.eulerAngles.x > 0f && camera.eulerAngles.x < 90f);
    }
}
