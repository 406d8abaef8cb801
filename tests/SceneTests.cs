/*
 * Each test builds a fresh Scene, plays console commands through Run and checks substrings of the
 * returned status line, so the assertions depend on that line's exact format. Play discards the
 * output of the commands it is given, and the test runs the last command itself to read its
 * status. Most tests begin with "wait 1", which sends Awake and Start to the scripts that are
 * active before any session starts. Scene's constructor clears the static engine state, so no
 * objects from an earlier test are left in the scene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time, each in a fresh scene.
public class SceneTests
{
    // Builds the scene as the start does and plays its commands.
    static Scene Play(params string[] lines)
    {
        var scene = new Scene();
        Array.ForEach(lines, line => scene.Run(line));
        return scene;
    }

    [Fact]
    public void MenuStartsAndEndsEachSession()
    {
        var scene = Play("wait 1");
        foreach (var session in new[] { "server", "host", "client" })
        {
            // Only wait advances the frame count, so it stays at 1. Once a session starts, only
            // the disconnect button is visible, and after disconnect the three start buttons are
            // visible again.
            Assert.StartsWith($"frame 1 | {session} | buttons disconnect |", scene.Run(session));
            Assert.StartsWith("frame 1 | off | buttons server host client |", scene.Run("disconnect"));
        }
    }

    [Fact]
    public void OnlyTheOwnerSeesThroughItsCameraAndMoves()
    {
        Assert.Contains("player on at (0, 2, 0) facing 0 velocity (0, 0, 0) stamina 10 speed x1 | camera on",
            Play("wait 1", "host").Run("wait 1"));
        // A server's player is spawned as owned by client 1 rather than here, so its camera is off
        // and held input leaves it at rest even after five frames.
        Assert.Contains("player on at (0, 2, 0) facing 0 velocity (0, 0, 0) stamina 10 speed x1 | camera off",
            Play("wait 1", "server", "move 1 0").Run("wait 5"));
    }

    [Fact]
    public void HeldAxesMoveAndTurnThePlayerAndTheCameraFollows()
    {
        var scene = Play("wait 1", "host");
        // Horizontal input turns the sprite before vertical does.
        foreach (var (x, y, facing) in new[] { (0, -1, 180), (0, 1, 0), (-1, 1, 90), (1, -1, -90) })
        {
            scene.Run($"move {x} {y}");
            Assert.Contains($"facing {facing} ", scene.Run("wait 1"));
        }
        scene.Run("wait 9");
        scene.Run("move 0 0");
        // 200 * 0.02 = 4 units a second, 0.08 a frame.
        Assert.Contains("at (0.72, 1.28, 0) facing -90 velocity (0, 0, 0)", scene.Run("wait 1"));
        Assert.Contains("camera on at (0.72, 1.28, -11)", scene.Run("wait 1"));
    }

    [Fact]
    public void SprintRunsOnStaminaAtTheSliderMultiplier()
    {
        var scene = Play("wait 1", "host", "slider 2", "wait 1", "move 1 0", "press LeftShift");
        // The velocity is 8 because 4 is doubled by the slider. Stamina falls from 10 to 9.92 over
        // two frames, which is 0.04 a frame.
        Assert.Contains("velocity (8, 0, 0) stamina 9.92 speed x2 ", scene.Run("wait 2"));
        scene.Run("release LeftShift");
        Assert.Contains("velocity (4, 0, 0) stamina 10 speed x1 ", scene.Run("wait 100"));

        // Run below zero the sprint stops; pressed again below 1 stamina, nothing happens.
        scene.Run("press LeftShift");
        Assert.Contains("stamina 0.94 speed x1 ", scene.Run("wait 300"));
        scene.Run("press LeftShift");
        // Stamina rises from 0.94 to 0.96 in one frame, which is 0.02 a frame while not sprinting.
        Assert.Contains("stamina 0.96 speed x1 ", scene.Run("wait 1"));
    }

    [Fact]
    public void ScrollingZoomsBetweenOneAndTen()
    {
        var scene = Play("wait 1", "host", "scroll 1");
        Assert.Contains("size 1 |", scene.Run("wait 10"));
        scene.Run("scroll -1");
        Assert.Contains("size 10 |", scene.Run("wait 20"));
    }

    [Fact]
    public void DoorOpensNearThePlayerAndObeysItsLock()
    {
        // Forty frames at 0.08 carry the player to x 3.2. The boxes are 1 wide, so the player
        // overlaps Door A at x 4 because |3.2 - 4| = 0.8 is under 1.
        var scene = Play("wait 1", "host", "move 1 0", "wait 40", "move 0 0");
        Assert.Contains("Door A open open, Door B closed closed", scene.Run("wait 2"));
        // The airlock's lock holds it shut, on even frames too.
        scene.doorA.AirDoorlock = true;
        Assert.Contains("Door A closed closed", scene.Run("wait 2"));
        scene.doorA.AirDoorlock = false;
        scene.Run("lock 1");
        Assert.Contains("Door A closed closed", scene.Run("wait 1"));
        scene.Run("override 1");
        Assert.Contains("Door A open open", scene.Run("wait 1"));
        scene.Run("lock 0");
        // It stays open until the last of two bodies leaves.
        var other = new GameObject("Player 2");
        other.AddComponent<Collider2D>();
        other.AddComponent<Rigidbody2D>().transform.localPosition = new(4, 2, 0);
        scene.Run("move -1 0");
        // After 20 frames the player is back at x 1.6, outside the trigger, but the second body
        // still overlaps it.
        Assert.Contains("Door A open open", scene.Run("wait 20"));
        other.SetActive(false);
        Assert.Contains("Door A closed closed", scene.Run("wait 2"));
    }

    [Fact]
    public void FieldOfViewStopsAtAWallPlacedBeforeTheFirstFrame()
    {
        var scene = Play("wall 10 0 2 2");
        // The rays from 0 to -5.4 degrees meet the wall; the others end 50 from the origin.
        Assert.EndsWith("field of view 52 vertices, 4 stopped by walls", scene.Run("wait 1"));
        var mesh = scene.fieldOfView.mesh;
        // The first ray ends at x 9, the wall's left face, which is 10 - 2 / 2.
        Assert.Equal((9f, 0f), (mesh.vertices[1].x, mesh.vertices[1].y));
        // 150 indices make 50 triangles. Each triangle joins the origin, vertex 0, with two
        // neighbouring ray ends out of the 51.
        Assert.Equal(150, mesh.triangles.Length);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles[..6]);
    }

    [Fact]
    public void DetectorLogsWhatEntersIt()
    {
        var log = new StringWriter();
        // Debug.Log in this engine writes to Console, so redirecting Console catches the
        // detector's log. Forty frames up take the player to y 5.2, within 1 of the detector at y
        // 6.
        Console.SetOut(log);
        Play("wait 1", "host", "move 0 1", "wait 40");
        Assert.Contains("Triggered with: Player", log.ToString());
    }
}
