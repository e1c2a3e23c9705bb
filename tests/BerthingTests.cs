/*
 * Runs the berthing scene once for the whole test class and checks what that run leaves behind:
 * the distinct drive states, the log and screen text, and the per-step record file. BerthingRun is
 * an xUnit class fixture, so its constructor does all 20000 runs before either test, and both
 * tests only read its fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The berthing scene as example/ builds it, run once from Start to the end of the demonstration.
/// </summary>
public class BerthingRun
{
    public readonly List<ShipDriveState> States = new List<ShipDriveState>();
    public readonly string Output;
    public readonly string Screen;
    public readonly string[] Records;
    public readonly int FixedSteps;
    public readonly Transform[] Poses;

    public BerthingRun()
    {
        // A fresh temporary working directory means the relative sequence.txt read at the end
        // resolves where no earlier run has written.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        StringWriter output = new StringWriter();
        Host host = Host.Berthing(output);
        ShipAutoDrive drive = host.Ship.GetComponent<ShipAutoDrive>();
        host.Execute("click Start");
        for (int i = 0; i < 20000; i++)
        {
            host.Execute("run 1");
            // A state is added only when it differs from the last one added, so States lists each
            // change of state rather than each frame.
            if (States.Count == 0 || States[States.Count - 1] != drive.state)
                States.Add(drive.state);
        }
        Output = output.ToString();
        output.GetStringBuilder().Clear();
        host.Execute("screen");
        Screen = output.ToString();
        FixedSteps = (int)Math.Round(Time.time / Time.fixedDeltaTime);
        Poses = new[] { host.Ship.transform, host.Tug1.transform, host.Tug2.transform };
        host.End();
        Records = File.ReadAllLines("sequence.txt");
    }
}

public class BerthingTests : IClassFixture<BerthingRun>
{
    private readonly BerthingRun run;

    public BerthingTests(BerthingRun run)
    {
        this.run = run;
    }

    [Fact]
    public void StartRunsTheDemonstrationToTheQuay()
    {
        Assert.Equal(new[]
        {
            ShipDriveState.Start, ShipDriveState.DriveToOuterRing, ShipDriveState.PulledStraightPre,
            ShipDriveState.PulledStraight1, ShipDriveState.WaitForTugToPull, ShipDriveState.PulledStraight2,
            ShipDriveState.RotateToDock1, ShipDriveState.RotateToDock2, ShipDriveState.RotateToDock3,
            ShipDriveState.RotateToDock4, ShipDriveState.RotateToDock5,
        }, run.States);
        int pilot = run.Output.IndexOf("dispatch of a harbor pilot", StringComparison.Ordinal);
        int towed = run.Output.IndexOf("slowly towed towards the berth", StringComparison.Ordinal);
        int docked = run.Output.IndexOf("The ship is now docked", StringComparison.Ordinal);
        int done = run.Output.IndexOf("This demonstration is now completed!", StringComparison.Ordinal);
        // IndexOf gives -1 for a missing phrase, so pilot being at least 0, with each later index
        // strictly greater, proves all four phrases appear in this order.
        Assert.True(0 <= pilot && pilot < towed && towed < docked && docked < done, run.Output);
        Assert.Contains("label: This demonstration is now completed!", run.Screen);
        // When the screen text ends in a line break, the last split element is empty, so [^2]
        // picks the last printed line.
        Assert.StartsWith("state RotateToDock5", run.Screen.Split('\n')[^2]);
        Assert.True(run.Poses[0].position.x > 70.9f, run.Screen);
        Assert.Equal(32, run.Poses[0].position.y, 2);
    }

    [Fact]
    public void EachPhysicsStepRecordsStateAndPoses()
    {
        Assert.Equal(run.FixedSteps, run.Records.Length);
        Assert.StartsWith("0.02 1 ", run.Records[0]);
        string[] last = run.Records[^1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Two leading fields, the state number second, then seven per object for ship, Tug1 and
        // Tug2 (position x, y, z, rotation x, y, z, w): 2 + 3 × 7 = 23.
        Assert.Equal(23, last.Length);
        Assert.Equal((int)ShipDriveState.RotateToDock5, int.Parse(last[1]));
        for (int i = 0; i < 3; i++)
        {
            Vector3 p = run.Poses[i].position;
            Quaternion r = run.Poses[i].rotation;
            float[] expected = { p.x, p.y, p.z, r.x, r.y, r.z, r.w };
            // Field 2 + 7i + k: Tug2's rotation w, for example, is 2 + 14 + 6 = 22, the last
            // field. Values match to two decimal places.
            for (int k = 0; k < 7; k++)
                Assert.Equal(expected[k], float.Parse(last[2 + 7 * i + k], CultureInfo.InvariantCulture), 2);
        }
    }
}
