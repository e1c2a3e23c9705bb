/*
 * Drives a TugboatBehavior frame by frame against a bare ship object, checking the MoveTo path,
 * idleness when no command is set, and StayFixedRel following the ship.
 */
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TugboatTests
{
    private static TugboatBehavior NewTug(out GameObject ship)
    {
        // Empties the scene so each test starts with only this ship and tug.
        Frames.Clear();
        ship = new GameObject("Ship");
        TugboatBehavior tug = new GameObject("Tug").AddComponent<TugboatBehavior>();
        tug.transform.position = new Vector3(0, 32, 0);
        tug.ship = ship.transform;
        return tug;
    }

    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Frames.Step();
    }

    [Fact]
    public void MoveToSailsThePathInOrderAndEndsIdleWithTrajEmptied()
    {
        TugboatBehavior tug = NewTug(out _);
        tug.moveInfo.traj.Push(new Vector3(0, 32, 20));
        tug.moveInfo.traj.Push(new Vector3(20, 32, 20));
        tug.cmdState = TugCommand.MoveTo;
        Assert.False(tug.Idle);

        Run(100);
        // The first leg, 20 units long, is done after 100 frames, and the tug has already turned
        // to face the second point along +x.
        Assert.Equal(0, (tug.transform.position - new Vector3(0, 32, 20)).magnitude, 3);
        Assert.Equal(90, tug.transform.eulerAngles.y, 1);
        Assert.False(tug.Idle);

        Run(101);
        Assert.Equal(0, (tug.transform.position - new Vector3(20, 32, 20)).magnitude, 3);
        Assert.True(tug.Idle);
        // Reached points are taken off traj, so it is empty once the tug is idle.
        Assert.Equal(0, tug.moveInfo.traj.length);
    }

    [Fact]
    public void WaypointsWithoutMoveToLeaveTheTugPutAndIdle()
    {
        TugboatBehavior tug = NewTug(out _);
        tug.moveInfo.traj.Push(new Vector3(0, 32, 20));

        Run(50);
        Assert.True(tug.Idle);
        Assert.Equal(new Vector3(0, 32, 0), tug.transform.position);
        Assert.Equal(1, tug.moveInfo.traj.length);
    }

    [Fact]
    public void StayFixedRelCarriesTheTugWithTheShip()
    {
        TugboatBehavior tug = NewTug(out GameObject ship);
        tug.cmdState = TugCommand.StayFixedRel;
        ship.transform.position = new Vector3(100, 0, 0);
        ship.transform.eulerAngles = new Vector3(0, 90, 0);

        // The tug follows the ship without a frame being run; with the ship turned 90 degrees,
        // local z = 5 points along world +x, giving (105, 32, 0).
        Assert.Equal(0, (tug.transform.position - new Vector3(100, 32, 0)).magnitude, 3);
        tug.transform.localPosition = new Vector3(0, 32, 5);
        Assert.Equal(0, (tug.transform.position - new Vector3(105, 32, 0)).magnitude, 3);

        tug.cmdState = TugCommand.MoveTo;
        ship.transform.position = Vector3.zero;
        // After leaving StayFixedRel the tug no longer moves with the ship.
        Assert.Equal(0, (tug.transform.position - new Vector3(105, 32, 0)).magnitude, 3);
    }
}
