/*
 * Tests for camera and scene effects: shake, follow, copy and dolly zoom; fog, sky and the
 * realtime light under each quality level and the park event; selection flashing and forward
 * casting; cold rooms that kill after a time; tent fog and invisibility; and the timed log file.
 * Objects are built with the statically imported GameWorld helpers, and a frame or more is run
 * before each check, so each script has started and updated.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameWorld;

public class EffectsTests : GameTest
{
    [Fact]
    public void J24_CameraShakeFollowCopyAndDollyZoom()
    {
        var shake = Add<CameraShake>("Shake");
        shake.debugMode = false;
        shake.ShakeCamera(0.5f, 1f);
        Engine.Step();
        // One frame after the shake starts the local rotation is off identity; 30 s later it is
        // back at identity.
        Assert.NotEqual(0f, shake.transform.localRotation.x + shake.transform.localRotation.y);
        Engine.Run(30f);
        Assert.Equal(Quaternion.identity.w, shake.transform.localRotation.w);

        var follow = Add<CameraFollow>("Follow");
        (follow.head, follow.cameraPoint, follow.player) = (Obj("Head").transform, Obj("Point").transform, Obj("Body").transform);
        follow.head.position = new Vector3(0, 2, 0);
        follow.cameraPoint.position = new Vector3(5, 0, 0);
        var copy = Add<CopyTransform>("Copy");
        copy.copy = follow.head;
        var player = Obj("Target").transform;
        var camera = Add<Camera>("Dolly");
        var dolly = camera.gameObject.AddComponent<DollyZoom>();
        dolly.Player = player;
        player.position = new Vector3(0, 0, 10);
        Engine.Step();
        dolly.DollyZoomEnabled = true;
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);

        // The follower takes the camera point's x and z with the head's height, giving (5, 2, 0),
        // while CopyTransform copies the head's position as its local position.
        Assert.Equal(new Vector3(5, 2, 0), follow.transform.position);
        Assert.Equal(new Vector3(0, 2, 0), copy.transform.localPosition);
        // With the target at z 10 and "Vertical" held at 1 for 0.5 s, the camera ends near z 2.5
        // with a field of view above 60.
        Assert.Equal(2.5f, camera.transform.position.z, 1);
        Assert.True(camera.fieldOfView > 60f);
    }

    [Fact]
    public void J24_FogSkyAndRealtimeLightFollowQualityAndPark()
    {
        GameSettings.Instance.Quality = QualityType.Low;
        var fogCamera = Add<Camera>("FogCamera");
        fogCamera.gameObject.AddComponent<CameraFog>();
        var particles = Add<ParticleSystem>("ParkFogLow");
        particles.gameObject.AddComponent<ParkFog>();
        var park = Add<ParkController>("Park");
        park.realtimeLight = Obj("Sun");
        var bedroomCamera = Add<Camera>("BedroomCamera");
        bedroomCamera.gameObject.AddComponent<CameraBedroom>();
        Engine.Step();
        // Low quality gives the fog camera a solid-colour clear and a 40-unit far plane, and
        // deactivates the "ParkFogLow" particles.
        Assert.Equal((CameraClearFlags.SolidColor, 40f), (fogCamera.clearFlags, fogCamera.farClipPlane));
        Assert.False(particles.gameObject.activeSelf);

        GameSettings.Instance.Quality = QualityType.High;
        var more = Add<ParticleSystem>("ParkFogHigh");
        more.gameObject.AddComponent<ParkFog>();
        Engine.Step();
        // Under High quality a newly added ParkFog caps its particles at 200.
        Assert.Equal(200, more.main.maxParticles);

        EventManager.Instance.SendEvent(EventNames.Game.PARK_REALTIME_LIGHT, true);
        // The event's true value turns the light and fog on, with fog ending at 80 and the bedroom
        // camera on a solid colour; false turns both off and puts that camera back on the skybox.
        Assert.True(park.realtimeLight.activeSelf && RenderSettings.fog);
        Assert.Equal(80f, RenderSettings.fogEndDistance);
        Assert.Equal(CameraClearFlags.SolidColor, bedroomCamera.clearFlags);
        EventManager.Instance.SendEvent(EventNames.Game.PARK_REALTIME_LIGHT, false);
        Assert.False(park.realtimeLight.activeSelf || RenderSettings.fog);
        Assert.Equal(CameraClearFlags.Skybox, bedroomCamera.clearFlags);

        Add<SkyboxRotate>("Sky").RotateSkybox(45);
        Assert.Equal(45f, RenderSettings.skybox.GetFloat("_Rotation"));
        Add<FPSTarget>("Fps");
        Engine.Step();
        // FPSTarget sets 30 frames per second and turns vSync off.
        Assert.Equal((30, 0), (Application.targetFrameRate, QualitySettings.vSyncCount));
    }

    [Fact]
    public void J24_SelectedObjectFlashesAndCastingFindsWhatIsAhead()
    {
        var flash = Add<SelectedFlash>("Flash");
        var target = Add<MeshRenderer>("Flashed");
        flash.selectedObject = target.gameObject;
        (flash.redCol, flash.blueCol) = (200, 200);
        Engine.Run(0.5f);
        // With red and blue set to 200, the colour after 0.5 s is (100, 0, 200); clearing the
        // selection resets it to white.
        Assert.Equal(new Color32(100, 0, 200, 255), (Color32)target.material.color);
        flash.selectedObject = null;
        Engine.Step();
        Assert.Equal(Color.white, target.material.color);

        Box("Wall", new Vector3(0, 0, 5), Vector3.one);
        Add<CastingToObjects>("Eyes");
        Engine.Step();
        // The wall at z 5 stands straight ahead of the caster at the origin, and the static field
        // holds the hit object's name.
        Assert.Equal("Wall", CastingToObjects.selectedObject);
    }

    /// <summary>
    /// The room is inactive while its fog objects and panel are wired, then reactivated so Freezing
    /// starts with them set; the panel sits 5 units off on x and z.
    /// </summary>
    static Freezing ColdRoom(string name, Vector3 at)
    {
        var room = Box(name, at, Vector3.one * 3);
        room.isTrigger = true;
        room.gameObject.SetActive(false);
        var freezing = room.gameObject.AddComponent<Freezing>();
        (freezing.fogConditioner, freezing.fogRoom) = (Obj(name + "Fog"), Obj(name + "RoomFog"));
        freezing.pushPanel = Box(name + "Panel", at + new Vector3(5, 0, 5), Vector3.one).gameObject;
        room.gameObject.SetActive(true);
        return freezing;
    }

    [Fact]
    public void J24_FreezingTooLongKillsAndLeavingStopsIt()
    {
        StartNewGame();
        // A 3 s death time: 1 s inside, the ice overlay's cutoff has dropped below 0.9, and by 3.5
        // s the player has died to 4 lives and the overlay is gone.
        Object.FindObjectOfType<HUD>().deathTime = 3f;
        ColdRoom("ColdRoom", new Vector3(0, 1, 10));
        Player.transform.position = new Vector3(0, 0.01f, 10);
        Engine.Run(1f);
        Assert.True(GameObject.Find("Ice").GetComponent<Image>().material.GetFloat("_Cutoff") < 0.9f);
        Engine.Run(2.5f);
        Assert.Equal(4, Progress.Lives);
        Assert.Null(GameObject.Find("Ice"));

        Engine.Run(4f);
        var other = ColdRoom("OtherColdRoom", new Vector3(10, 1, 0));
        Player.transform.position = new Vector3(10, 0.01f, 0);
        // Leaving after 1 s costs no life, switches the room's collider and fog off, returns the
        // music to "Building" and marks the escape hint done.
        Engine.Run(1f);
        Player.transform.position = Vector3.zero;
        Engine.Run(4f);
        Assert.Equal(4, Progress.Lives);
        Assert.False(other.GetComponent<BoxCollider>().enabled);
        Assert.False(other.fogRoom.activeSelf);
        Assert.Equal("Building", GameManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.True(Game.Hint.Hints["EscapeFromFreezing"].isDone);

        ColdRoom("LastColdRoom", new Vector3(-10, 1, 0));
        Player.transform.position = new Vector3(-10, 0.01f, 0);
        // A third room still kills after 3.5 s inside, leaving 3 lives.
        Engine.Run(3.5f);
        Assert.Equal(3, Progress.Lives);
    }

    [Fact]
    public void J24_TentFogAndInvisibility()
    {
        StartNewGame();
        var tent = Box("TentFog", new Vector3(0, 1, 0), Vector3.one * 3);
        tent.isTrigger = true;
        var fog = tent.gameObject.AddComponent<FogTent>();
        fog.fog = Obj("Fog");
        fog.fog.SetActive(false);
        var hide = Box("Invisible", new Vector3(0, 1, 10), Vector3.one * 3);
        hide.isTrigger = true;
        hide.gameObject.AddComponent<PlayerInvisible>();
        Engine.Run(0.2f);
        // The player starts at the origin, inside the tent box, so its fog is on; standing outside
        // turns it off.
        Assert.True(fog.fog.activeSelf);
        Player.transform.position = new Vector3(0, 0.01f, 20);
        Engine.Run(0.2f);
        Assert.False(fog.fog.activeSelf);
        Player.transform.position = new Vector3(0, 0.01f, 10);
        Engine.Run(0.2f);
        // Inside the invisibility box the player is tagged "PlayerInvisible" with its SoundSphere
        // off; outside, the tag and sphere are restored.
        Assert.Equal("PlayerInvisible", Player.tag);
        Assert.False(Player.GetComponentInChildren<SoundSphere>().enabled);

        Player.transform.position = new Vector3(0, 0.01f, 20);
        Engine.Run(0.2f);
        Assert.Equal("Player", Player.tag);
        Assert.True(Player.GetComponentInChildren<SoundSphere>().enabled);
    }

    [Fact]
    public void J26_LoggerAppendsTimedLines()
    {
        Logger.Log("first");
        Logger.Log("second");

        // Each Log call appends one line to "log.dp" under Application.dataPath, starting with an
        // hours:minutes:seconds.fraction time and a space.
        var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "log.dp"));
        Assert.Equal(2, lines.Length);
        Assert.Matches(@"^\d\d:\d\d:\d\d\.\d+ first$", lines[0]);
        Assert.EndsWith(" second", lines[1]);
    }
}
