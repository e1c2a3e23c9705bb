/*
 * Runs the berthing scene through Host to check the small helpers: the automover, the escape key,
 * queued messages, buoyancy, replay mode and the axis controls. Each test gets a new scene and one
 * frame already run.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The small helpers and the rules the demonstration rests on, in the berthing scene as example/
/// builds it.
/// </summary>
public class SceneRuleTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly Host host;
    private readonly ShipAutoDrive drive;

    public SceneRuleTests()
    {
        // Gives every test an empty working directory of its own, so relative paths the scene
        // touches start fresh.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        host = Host.Berthing(output);
        drive = host.Ship.GetComponent<ShipAutoDrive>();
        host.Execute("run 1");
    }

    [Fact]
    public void AutomoveGoesTwoUnitsASecondAlongItsZ()
    {
        // Until Start the mover holds z at 0; afterwards z tracks twice the scene time, and the
        // time check makes sure about two seconds really passed.
        host.Execute("run 50");
        Assert.Equal(0, host.Mover.transform.position.z);
        host.Execute("click Start");
        host.Execute("run 101");
        Assert.Equal(2 * Time.time, host.Mover.transform.position.z, 3);
        Assert.True(Time.time > 1.9f);
        host.End();
    }

    [Fact]
    public void ReleasingEscapeAsksForLevelOne()
    {
        host.Execute("key escape");
        // The level request ends the run, so run returns false.
        Assert.False(host.Execute("run 5"));
        Assert.Equal(1, Application.RequestedLevel);
        Assert.Contains("level 1", output.ToString());
        host.End();
    }

    [Fact]
    public void OnlyTheHeadMessageShowsAndExpiresInRealTimeWhileFrozen()
    {
        drive.state = ShipDriveState.RotateToDock5;
        drive.Messanger("first", 1);
        drive.Messanger("second", 1);
        // Only the head of the queue is drawn; the first message's second runs out within these
        // frames even though Time.time stays 0.
        host.Execute("run 10");
        Assert.Contains("label: first", GUI.Drawn);
        Assert.DoesNotContain("label: second", GUI.Drawn);
        host.Execute("run 50");
        Assert.Contains("label: second", GUI.Drawn);
        Assert.DoesNotContain("label: first", GUI.Drawn);
        Assert.Equal(0, Time.time);
        host.End();
    }

    [Fact]
    public void BuoyancyLiftsAHullBelowTheWaterline()
    {
        // As in a scene without the recorder.
        drive.RecordScript = null;
        // y = 30 lies below the level of 32 the hull settles at.
        host.Ship.transform.position = new Vector3(-20, 30, -200);
        Time.timeScale = 1;
        host.Execute("run 1");
        Assert.True(host.Ship.rigidbody.velocity.y > 0);
        host.Execute("run 1000");
        Assert.Equal(32, host.Ship.transform.position.y, 1);
        host.End();
    }

    [Fact]
    public void ReplayModeAddsNoForce()
    {
        drive.ReplayMode = true;
        // Zero drag means any added force or torque would change these velocities, though the
        // state still advances.
        host.Ship.rigidbody.drag = 0;
        Vector3 velocity = host.Ship.rigidbody.velocity;
        host.Execute("click Start");
        host.Execute("run 200");
        Assert.Equal(ShipDriveState.DriveToOuterRing, drive.state);
        Assert.Equal(velocity, host.Ship.rigidbody.velocity);
        Assert.Equal(Vector3.zero, host.Ship.rigidbody.angularVelocity);
        host.End();
    }

    [Fact]
    public void StatesWithoutAStepTakeGasAndSteerFromTheAxes()
    {
        drive.state = ShipDriveState.WaitForHarborPilot;
        Time.timeScale = 1;
        host.Execute("axis Gas -1");
        host.Execute("axis Steer 0.5");
        host.Execute("run 1");
        // Gas -1 gives thrust 1200 and Gas 1 gives 0; Steer 0.5 gives steer 2250.
        Assert.Equal(1200, drive.control.thrust);
        Assert.Equal(2250, drive.control.steer);
        host.Execute("axis Gas 1");
        host.Execute("run 1");
        Assert.Equal(0, drive.control.thrust);
        host.End();
    }
}
