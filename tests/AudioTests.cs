/*
 * Tests for music tracks, named sounds, footsteps, door knocking, barking dogs and basement
 * footsteps. Each test builds its objects with the statically imported GameWorld helpers (Obj,
 * Add, Box, Clip), runs game time through Engine, then checks AudioSource state, logged messages
 * or flags. Tests that need the player call StartNewGame first. Trigger-driven scripts are tested
 * by moving the player's transform into or out of trigger boxes and running a few frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;

public class AudioTests : GameTest
{
    /// <summary>
    /// The music player's AudioSource sits on the GameManager object, so the music test reads the
    /// current clip from here.
    /// </summary>
    static AudioSource Music => GameManager.Instance.GetComponent<AudioSource>();

    [Fact]
    public void J23_MusicTracksNextTrackAndVolume()
    {
        Game.Music.Play("Pause");
        Assert.Equal("Pause", Music.clip.name);
        // The next track is not switched in at once: it is still "Pause" after 0.5 s and
        // "Building" after 1.5 s, so the change falls between those times.
        Game.Music.PlayNextTrack("Building");
        Engine.Run(0.5f);
        Assert.Equal("Pause", Music.clip.name);
        Engine.Run(1f);
        Assert.Equal("Building", Music.clip.name);
        Assert.True(Music.isPlaying);

        Game.Music.Play("Nothing");
        // An unknown track name plays nothing and only logs this exact message.
        Assert.Contains("Track: Nothing не найден!", Debug.Messages);
        Game.Music.TurnOffMusic();
        // Turning music off reads back as -80; turning it on again sets the mixer's "MusicVolume"
        // parameter to -2.
        Assert.Equal(-80f, Game.Music.GetCurrentVolume());
        Game.Music.TurnOnMusic();
        Game.Music.audioMixer.GetFloat("MusicVolume", out var volume);
        Assert.Equal(-2f, volume);
        Game.Music.StopPlaying();
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void J23_NamedSoundsPlayOnTheirTargetAndUnknownOnesAreLogged()
    {
        var target = Obj("Target");
        // The sound gets its own AudioSource on the target, fully 3D (spatialBlend 1), and 1.2 s
        // later that component is gone.
        Game.Audio.Play("DoorLocked", target);
        var source = target.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(("DoorLocked", 1f), (source.clip.name, source.spatialBlend));
        Engine.Run(1.2f);
        Assert.Null(target.GetComponent<AudioSource>());

        Game.Sound.Play("Laugh");
        // Without a target the sound plays on one of the AudioSources on the GameManager object.
        Assert.Contains(Game.gameObject.GetComponents<AudioSource>(), s => s.clip?.name == "Laugh" && s.isPlaying);
        Game.Sound.Play("Nothing");
        Game.Audio.Play("Nothing", target);
        // Both the untargeted and the targeted path log the same message for an unknown name, so
        // it appears twice.
        Assert.Equal(2, Debug.Messages.Count(m => m == "Sound: Nothing не найден!"));
        Game.Sound.ChangeVolume(-10);
        Assert.Equal(-10f, Game.Sound.GetCurrentVolume());
    }

    [Fact]
    public void J23_FootstepsFollowTheSurface()
    {
        StartNewGame();
        var steps = Player.GetComponent<Footsteps>();
        steps.Step();
        // The new game's floor gives level 0, an untagged floor gives 0.3 and a "Ventilation"
        // floor on a sitting step gives 0.4, all compared to 3 decimal places.
        Assert.Equal(0f, steps.level);
        Assert.True(steps.footstepsSource.GetComponent<AudioSource>().isPlaying);

        GameObject.Find("Floor").tag = "Untagged";
        steps.Step();
        Assert.Equal(0.3f, steps.level, 3);
        GameObject.Find("Floor").tag = "Ventilation";
        steps.SitStep(1);
        Assert.Equal(0.4f, steps.level, 3);
    }

    [Fact]
    public void J23_DoorKnocksUntilTheClownWasSeen()
    {
        StartNewGame();
        var knock = Add<AudioSource>("Knock").gameObject.AddComponent<DoorKnock>();
        // A 0.2 s clip, 2 to 3 knocks and pauses of 0.5 to 0.6 s keep the timing short enough that
        // a knock is playing at 1.7 s.
        knock.knocks = new[] { Clip("Knock", 0.2f) };
        (knock.minKnockCount, knock.maxKnockCount, knock.minPauseKnock, knock.maxPauseKnock) = (2, 3, 0.5f, 0.6f);
        Engine.Run(1.7f);
        Assert.True(knock.GetComponent<AudioSource>().isPlaying);

        // Once the clown has been seen in the bedroom, a newly added DoorKnock stays silent for 2
        // s.
        Progress.SawClownInBedroom = true;
        var silent = Add<AudioSource>("SilentDoor").gameObject.AddComponent<DoorKnock>();
        Engine.Run(2f);
        Assert.False(silent.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void J23_DogsBarkWhilePlayerIsNear()
    {
        StartNewGame();
        var dogHouse = Add<AudioSource>("DogHouse");
        dogHouse.clip = Clip("Bark", 0.5f);
        // Stopped first, so isPlaying can only turn true through DogsBark.
        dogHouse.Stop();
        var near = Box("NearDogs", new Vector3(0, 1, 10), Vector3.one * 3);
        near.isTrigger = true;
        near.gameObject.AddComponent<DogsBark>().dogHouse = dogHouse.gameObject;

        // At y 0.01 the player stands inside the 3-unit box centred at (0, 1, 10).
        Player.transform.position = new Vector3(0, 0.01f, 10);
        Engine.Run(2f);
        Assert.True(dogHouse.isPlaying && dogHouse.loop);
        Player.transform.position = Vector3.zero;
        Engine.Run(1f);
        Assert.False(dogHouse.isPlaying);
    }

    [Fact]
    public void J23_BasementStepsDependOnWhoIsInside()
    {
        StartNewGame();
        var playerSteps = Player.GetComponent<Footsteps>().footstepsSource;
        var enemySteps = Obj("ClownSteps");
        enemySteps.tag = "EnemyFootsteps";
        var outside = Box("BasementOut", new Vector3(0, 1, 0), Vector3.one * 3);
        outside.isTrigger = true;
        outside.gameObject.AddComponent<FootstepsOutBasement>();
        var inside = Box("BasementIn", new Vector3(0, 1, 20), Vector3.one * 3);
        inside.isTrigger = true;
        inside.gameObject.AddComponent<FootstepsInBasement>();
        // The player starts at the origin, inside the outside box, so that box's contact registers
        // first.
        Engine.Run(0.2f);

        Player.transform.position = new Vector3(0, 0.01f, 20);
        Engine.Run(0.2f);
        // Entering the inside box sets the basement flag and hides both sets of footsteps; walking
        // back to the origin clears the flag and shows them both.
        Assert.True(BasementController.playerInBasement);
        Assert.False(playerSteps.activeSelf || enemySteps.activeSelf);

        Player.transform.position = Vector3.zero;
        Engine.Run(0.2f);
        Assert.False(BasementController.playerInBasement);
        Assert.True(playerSteps.activeSelf && enemySteps.activeSelf);
    }
}
