/*
 * Plays recordings through Host.Replay, drives the scene with text commands and reads what was
 * drawn from GUI.Drawn. Begin clicks through the intro first. The tests pin how records place the
 * ship and tugs, how speed and narration follow, and what Restart and Quit do.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The replay scene as example/ builds it.
/// </summary>
public class ReplayTests
{
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Runs one frame after each click so it is handled before the next page is clicked; three Next
    /// clicks and one Begin click leave playback started.
    /// </summary>
    private Host Begin(string recording)
    {
        Host host = Host.Replay(recording, output);
        foreach (string page in new[] { "Next", "Next", "Next", "Begin" })
        {
            host.Execute("click " + page);
            host.Execute("run 1");
        }
        return host;
    }

    [Fact]
    public void ARecordingPlaysBackWithItsNarration()
    {
        // Record i puts the ship at x = i; from record 10 on the state is PulledStraight2.
        StringBuilder recording = new StringBuilder();
        // Each line holds a time rising by 0.02 and a state number, then for the ship, Tug1 and
        // Tug2 a position and four more numbers; for i = 3 the ship sits at (3, 32, 0) and Tug2 at
        // (3, 32, 20).
        for (int i = 0; i < 400; i++)
            recording.Append((i + 1) * 0.02f).Append(i < 10 ? " 1 " : " 7 ").Append(i).Append(" 32 0 0 0 0 1 ")
                .Append(i).Append(" 32 10 0 0 0 1 ").Append(i).Append(" 32 20 0 0 0 1\n");
        Host host = Host.Replay(recording.ToString(), output);
        ShipAutoDriveInReplay drive = host.Ship.GetComponent<ShipAutoDriveInReplay>();
        string[] pages = { "Use the slider", "change your 'view'", "move this window", "Try changing your view" };
        host.Execute("run 1");
        for (int page = 0; page < 4; page++)
        {
            Assert.Contains(pages[page], string.Join("\n", GUI.Drawn));
            Assert.Contains(page < 3 ? "button: Next" : "button: Begin", GUI.Drawn);
            // No record is applied while the intro shows, so the ship stays at x = -20.
            Assert.Equal(-20, host.Ship.transform.position.x);
            host.Execute(page < 3 ? "click Next" : "click Begin");
            host.Execute("run 2");
        }
        // Record 0 is in place after Begin and each frame applies the next one, so 19 frames later
        // x is 19.
        Assert.Equal(0, host.Ship.transform.position.x);
        host.Execute("run 19");
        Assert.Equal(19, host.Ship.transform.position.x);
        Assert.Equal(new Vector3(19, 32, 20), host.Tug2.transform.position);
        Assert.Equal(ShipDriveState.PulledStraight2, drive.state);
        Assert.Contains(GUI.Drawn, drawn => drawn.Contains("harbor pilot.\n\nThe harbor pilot is intimately"));

        host.Execute("run 131");
        Assert.Contains("label: As the ship approaches the port, it will begin slowing down.  At the same time, the captain will coordinate the dispatch of a harbor pilot.", GUI.Drawn);
        Assert.Contains("button: Dismiss", GUI.Drawn);
        host.Execute("click Dismiss");
        host.Execute("run 2");
        Assert.DoesNotContain("button: Dismiss", GUI.Drawn);

        // The slider sets how many records a frame advances: at 4, one frame moves x to x + 4.
        host.Execute("slider 4");
        host.Execute("run 2");
        float x = host.Ship.transform.position.x;
        host.Execute("run 1");
        Assert.Equal(x + 4, host.Ship.transform.position.x);

        // These frames carry playback past the last of the 400 records.
        host.Execute("run 100");
        Assert.Contains("button: Restart", GUI.Drawn);
        host.Execute("click Quit");
        Assert.False(host.Execute("run 1"));
        Assert.True(Application.QuitRequested);
        host.End();
    }

    [Fact]
    public void FieldsStayAlignedShortLinesLeaveZerosAndTheLastRecordIsNotApplied()
    {
        // The double space is skipped, so the ship reads (1, 2, 3); the short second line leaves
        // Tug1's fields at zero.
        Host host = Begin("0.02 1 1  2 3 0 0 0 1 10 32 10 0 0 0 1 20 32 20 0 0 0 1\n0.04 2 5 32 6\n0.06 2 7 32 8 0 0 0 1 0 0 0 0 0 0 1 0 0 0 0 0 0 1");
        host.Execute("run 1");
        Assert.Equal(new Vector3(1, 2, 3), host.Ship.transform.position);
        Assert.Equal(new Vector3(10, 32, 10), host.Tug1.transform.position);
        // Ten frames pass the third line, yet the ship keeps the second record's position.
        host.Execute("run 10");
        Assert.Equal(new Vector3(5, 32, 6), host.Ship.transform.position);
        Assert.Equal(Vector3.zero, host.Tug1.transform.position);
        host.End();
    }

    [Fact]
    public void RestartShowsOnlyTheBeginPageAndRecordsKeepTheIntroState()
    {
        Host host = Begin("0.02 3 1 2 3\n0.04 3 4 5 6\n0.06 3 7 8 9\n");
        ShipAutoDriveInReplay drive = host.Ship.GetComponent<ShipAutoDriveInReplay>();
        host.Execute("run 5");
        Assert.Equal(ShipDriveState.WaitForHarborPilot, drive.state);
        host.Execute("click Dismiss");
        host.Execute("run 1");
        host.Execute("click Restart");
        host.Execute("run 2");
        // Restart goes back to the first record and to Prompt, not the recorded state.
        Assert.Equal(new Vector3(1, 2, 3), host.Ship.transform.position);
        Assert.Equal(ShipDriveState.Prompt, drive.state);
        Assert.Contains("button: Begin", GUI.Drawn);
        Assert.DoesNotContain("button: Next", GUI.Drawn);
        host.End();
    }
}
