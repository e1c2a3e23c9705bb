/*
 * Checks the camera buttons of the berthing scene. One test follows the orbit around a tugboat and
 * then the turn toward the ship. The other clicks every button in turn, in the built scene and in
 * a replay, and checks which of the two camera scripts is left enabled. xUnit builds a new
 * instance for each test, so each test gets its own temporary directory and output writer.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera panels of both ship scripts, in the scenes as example/ builds them.
/// </summary>
public class CameraTests
{
    private readonly StringWriter output = new StringWriter();

    public CameraTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    [Fact]
    public void OriginButtonsOrbitAndDirectionButtonsTurnTheCamera()
    {
        Host host = Host.Berthing(output);
        Transform cam = host.Cam.transform;
        host.Execute("click Start");
        host.Execute("run 1");
        host.Execute("click Tugboat 1");
        host.Execute("run 100");
        Vector3 offset = cam.position - host.Tug1.transform.position;
        Assert.Equal(30, offset.magnitude, 3);
        Assert.True(Vector3.Angle(cam.forward, -offset) < 0.01f);

        host.Execute("hold left shift");
        host.Execute("axis Mouse X 5");
        host.Execute("run 2");
        // With shift held and Mouse X at 5, two runs turn the offset by 10 degrees. After release,
        // two more runs leave it at 10, so the orbit moves only while shift is held.
        Assert.Equal(10, Vector3.Angle(offset, cam.position - host.Tug1.transform.position), 2);
        host.Execute("release left shift");
        host.Execute("run 2");
        Assert.Equal(10, Vector3.Angle(offset, cam.position - host.Tug1.transform.position), 2);

        host.Execute("click Ship 2");
        host.Execute("run 150");
        Assert.True(Vector3.Angle(cam.forward, host.Ship.transform.position - cam.position) < 1);
        host.End();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EachButtonLeavesOnlyItsCameraScriptEnabled(bool replay)
    {
        Host host = replay ? Host.Replay("0.02 1 0 32 0\n", output) : Host.Berthing(output);
        CustomMouseOrbit orbit = host.Cam.GetComponent<CustomMouseOrbit>();
        SmoothLookAt look = host.Cam.GetComponent<SmoothLookAt>();
        host.Execute("run 1");
        string[] order = { "Ship", "Ship 2", "Cranes", "Tugboat 1 2", "Tugboat 1", "Tugboat 2 2", "Tugboat 2", "TopView" };
        for (int i = 0; i < order.Length; i++)
        {
            host.Execute("click " + order[i]);
            host.Execute("run 2");
            Assert.Equal(i % 2 == 0, orbit.enabled);
            // Buttons at even positions turn on orbiting and those at odd positions turn on
            // looking. TopView, at position 7, leaves both scripts off, which the i < 7 check
            // encodes.
            Assert.Equal(i % 2 == 1 && i < 7, look.enabled);
            if (replay && order[i] == "Cranes")
                Assert.Equal((-130, 17), (orbit.x, orbit.y));
        }
        Assert.Equal(new Vector3(5, 200, 530), host.Cam.transform.position);
        Assert.Equal(0, Vector3.Angle(host.Cam.transform.forward, new Vector3(0, -1, 0)), 2);
        host.End();
    }
}
