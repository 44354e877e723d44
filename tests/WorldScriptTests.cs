/*
 * Tests that run world scripts in a play session and check what they do over simulated time. Each
 * test starts an empty play session or a named scene, then builds or finds objects. It then
 * advances time or frames and asserts positions, colours, timers, or whether an object still
 * exists. Asserting on a Unity object itself uses its implicit bool conversion, which turns false
 * once the object is destroyed.
 */
using UnityEngine;
using Xunit;

public class WorldScriptTests
{
    // A script on a small object under a scene root, activated as a scene builder does.
    static T Make<T>(string name, Vector3 position = default, GameObject root = null) where T : Component =>
        B.Go(name, root ?? B.Root("World"), position).AddComponent<T>();

    [Fact]
    public void J28_CamMovDriftsRightOneUnitASecond()
    {
        Play.Empty();
        var cam = Make<CamMov>("Cam", new Vector3(5, 2, 1));
        B.Finish();
        Host.Wait(1);
        // Start x 5 plus one unit a second over one second gives 6; three-decimal precision allows
        // for frame-step rounding.
        Assert.Equal(6f, cam.transform.position.x, 3);
        // The drift is along x only, so y and z must stay exactly as placed.
        Assert.Equal((2f, 1f), (cam.transform.position.y, cam.transform.position.z));
    }

    [Fact]
    public void J28_LightOrbitTurnsUntil195By180()
    {
        Play.Empty();
        var orbit = Make<LightOrbit>("Sun");
        orbit.spd = 40;
        B.Finish();
        Host.Wait(1);
        // With spd 40, one second gives x = 40/4 = 10 and y = 40/2 = 20.
        Assert.Equal(10f, orbit.x, 3);
        Assert.Equal(20f, orbit.y, 3);
        Host.Wait(20);
        // Unbounded, 21 seconds would reach x 210 and y 420, so the orbit must halt near 195 and
        // 180; the range allows one frame of overshoot.
        Assert.InRange(orbit.x, 195f, 195.4f);
        Assert.InRange(orbit.y, 180f, 180.7f);
    }

    [Fact]
    public void J28_StopLightFlipsBetweenRedAndGreen()
    {
        Play.Empty();
        var stop = Make<StopLight>("StopLight");
        var light = B.Go("Lamp", stop.gameObject).AddComponent<Light>();
        B.Finish();
        Host.Frames(1);
        Assert.True(stop.Stop);
        Assert.Equal(Color.red, light.color);
        // The timer is one of the whole values 4 to 7.
        Assert.Contains(stop.timer, new[] { 4f, 5f, 6f, 7f });
        // The extra 0.1 seconds gets past the flip frame whichever value the timer picked.
        Host.Wait(stop.timer + 0.1f);
        Assert.False(stop.Stop);
        Assert.Equal(Color.green, light.color);
    }

    [Fact]
    public void J28_EffectRemovesItselfAfterThreeSeconds()
    {
        Play.Empty();
        var effect = Make<EffectController>("SaleEffect");
        B.Finish();
        // The 2.9 and 3.1 second checks bracket the three-second lifetime.
        Host.Wait(2.9f);
        Assert.True(effect);
        Host.Wait(0.2f);
        Assert.False(effect);
    }

    [Fact]
    public void J28_OrderMarkerStaysWhilePurchasedThenGoes()
    {
        Play.Empty();
        var client = Make<BaseClient>("Client");
        // Disabled so Unity calls none of its per-frame methods during the test.
        client.enabled = false;
        client.Purchased = new[] { false, true };
        var marker = Make<ChangeItem>("Trigger", default, client.gameObject);
        marker.Owner = client;
        // clientID 1 selects Purchased[1], which is true, so the marker survives 40 seconds.
        marker.clientID = 1;
        B.Finish();
        Host.Wait(40);
        Assert.True(marker);
        client.Purchased[1] = false;
        Host.Wait(1.4f);
        Assert.True(marker);
        // The marker goes between 1.4 and 1.6 seconds after its purchase flag clears.
        Host.Wait(0.2f);
        Assert.False(marker);
    }

    [Fact]
    public void J28_FollowCarCamClosesInAndGoesOnDeselect()
    {
        Play.Empty();
        var player = Make<PlayerScript>("Player");
        player.enabled = false;
        var car = B.Go("Car", player.transform.parent.gameObject, new Vector3(20, 0, 0));
        player.SelectedDriver = car;
        var cam = Make<FollowCarCam>("DriverCam", new Vector3(0, 3, 0));
        cam.player = player;
        cam.Target = car;
        B.Finish();
        Host.Wait(1);
        // The camera starts at x 0 and the car sits at x 20, so one second leaves it part way
        // there, at its own height of 3.
        Assert.InRange(cam.transform.position.x, 1f, 19f);
        Assert.Equal(3f, cam.transform.position.y);
        player.SelectedDriver = null;
        Host.Frames(1);
        Assert.False(cam);
    }

    [Fact]
    public void J28_CityRangeGrowsTheDistrictOnEnterAndHidesItOnExit()
    {
        Play.Empty();
        var range = Make<CityRange>("City0");
        var box = range.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(50, 10, 50);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        range.gameObject.layer = 2;
        foreach (var n in new[] { "Houses", "Roads", "Lights", "Devices" }) B.Go(n, range.gameObject);
        var player = Make<PlayerScript>("Player", new Vector3(100, 0, 0));
        player.enabled = false;
        // A CharacterController is itself a collider, so the trigger box can register the player.
        player.gameObject.AddComponent<CharacterController>();
        B.Finish();
        Host.Frames(1);
        Transform houses = range.transform.GetChild(0);
        // The district begins flattened, with a y scale of 0, while the player is outside the box.
        Assert.Equal(0f, houses.localScale.y);
        player.transform.position = Vector3.zero;
        Host.Wait(7);
        Assert.Equal(Vector3.one, houses.localScale);
        player.transform.position = new Vector3(100, 0, 0);
        Host.Wait(7);
        Assert.False(houses.gameObject.activeSelf);
        // Children 0 and 3 are Houses and Devices, by their creation order.
        Assert.False(range.transform.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void J28_StormCameraFliesWithTheAxesAtItsHeightAboveTheGround()
    {
        Play.Scene("Menu");
        var storm = Object.FindObjectOfType<StormVFXTerrainDemoCamera>().transform;
        Host.Run("axis Vertical 1");
        Host.Wait(2);
        // Two seconds of forward axis should carry the camera between 7 and 10 on z.
        Assert.InRange(storm.position.z, 7f, 10f);
        Assert.Equal(2.5f, storm.position.y, 2);
        Host.Run("axis Vertical 0");
        Host.Wait(1.5f);
        float z = storm.position.z;
        Host.Wait(1);
        // After 1.5 seconds to settle, z must hold still with the axis at zero.
        Assert.Equal(z, storm.position.z, 3);
    }

    [Fact]
    public void J28_StormEffectRewindsToItsStartThenStops()
    {
        Play.Scene("Menu");
        var clouds = Object.FindObjectOfType<ParticleSystem>();
        Host.Wait(1);
        Assert.InRange(clouds.SimulatedTime, 0.9f, 1.1f);
        Assert.True(clouds.isPlaying);
        Host.Wait(1.5f);
        Assert.False(clouds.isPlaying);
        // By 2.5 seconds the clouds have stopped and their simulated time is back to 0.
        Assert.Equal(0f, clouds.SimulatedTime);
    }

    [Fact]
    public void J28_RightClickTogglesTheFlyCameraWhichTheAxesMoveAndTurn()
    {
        Play.Scene("TutorialGame");
        var body = Object.FindObjectOfType<PlayerScript>().con;
        Vector3 start = body.transform.position;
        Host.Run("mouse 1");
        Assert.True(body.ControllingCam);
        Host.Run("axis Horizontal 1");
        Host.Wait(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A distance of 28 to 32 units in one second means about 30 units a second.
        Assert.InRange(Vector3.Distance(start, body.transform.position), 28f, 32f);
        Host.Run("axis Horizontal 0");
        Host.Run("axis Mouse X 0.1");
        float yaw = body.transform.rotation.eulerAngles.y;
        Host.Wait(1);
        // Mathf.Repeat wraps the yaw change into 0–360, so a turn that crosses zero still reads as
        // about 30 degrees.
        Assert.InRange(Mathf.Repeat(body.transform.rotation.eulerAngles.y - yaw, 360), 29f, 31f);
        Host.Run("mouse 1");
        Vector3 stopped = body.transform.position;
        Host.Run("axis Horizontal 1");
        Host.Wait(0.5f);
        Assert.False(body.ControllingCam);
        // Once the fly camera is toggled off, the same axis input leaves the body where it
        // stopped.
        Assert.Equal(stopped, body.transform.position);
    }
}
