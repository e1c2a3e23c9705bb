using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's host part: builds a scene in code with the objects and inspector values the
/// scripts expect, runs it on typed commands and prints what the GUI shows.
/// </summary>
public class Host
{
    public GameObject Ship;
    public GameObject Tug1;
    public GameObject Tug2;
    public GameObject Cam;
    public GameObject Mover;
    private readonly TextWriter output;
    private HashSet<string> lastTexts = new HashSet<string>();
    private int frame;

    private Host(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// The berthing scene: the ship out at sea heading for the port, two tugs, the cranes, the
    /// camera, the recorder and an automove object.
    /// </summary>
    public static Host Berthing(TextWriter output)
    {
        Host host = new Host(output);
        host.BuildCommon();
        Rigidbody body = host.Ship.rigidbody;
        ShipAutoDrive drive = host.Ship.AddComponent<ShipAutoDrive>();
        drive.control = host.Ship.AddComponent<ShipControls>();
        host.Wire(drive);
        // Arriving under way: a ship at rest would count as stopped on the first step.
        body.velocity = host.Ship.transform.forward * 20;
        aaJS_Writer writer = new GameObject("WriterGO").AddComponent<aaJS_Writer>();
        writer.Ship = host.Ship.transform;
        writer.Tug1 = host.Tug1.transform;
        writer.Tug2 = host.Tug2.transform;
        host.Mover = new GameObject("Buoy");
        host.Mover.AddComponent<automove>();
        return host;
    }

    /// <summary>
    /// The replay scene: the ship with ShipAutoDriveInReplay, two tugs, the cranes, the camera and
    /// the reader playing the recording.
    /// </summary>
    public static Host Replay(string recording, TextWriter output)
    {
        Host host = new Host(output);
        host.BuildCommon();
        ShipAutoDriveInReplay drive = host.Ship.AddComponent<ShipAutoDriveInReplay>();
        drive.ReplayMode = true;
        host.Wire(drive);
        // The recording moves the tugs; they do not sail the paths the replay script hands them.
        host.Tug1.GetComponent<TugboatBehavior>().enabled = false;
        host.Tug2.GetComponent<TugboatBehavior>().enabled = false;
        aaJS_Reader reader = new GameObject("ReaderGO").AddComponent<aaJS_Reader>();
        reader.Ship = host.Ship.transform;
        reader.Tug1 = host.Tug1.transform;
        reader.Tug2 = host.Tug2.transform;
        reader.theSkin = drive.theSkin;
        reader.sequenceData = new TextAsset(recording);
        return host;
    }

    private void BuildCommon()
    {
        Frames.Clear();
        Ship = new GameObject("Ship");
        Ship.transform.position = new Vector3(-20, 32, -200);
        Ship.transform.eulerAngles = new Vector3(0, 4.5f, 0);
        Rigidbody body = Ship.AddComponent<Rigidbody>();
        body.mass = 100;
        body.drag = 0.5f;
        body.angularDrag = 0.5f;
        // A box hull 32 wide, 10 high and 90 long.
        body.inertiaTensor = new Vector3(68333, 76000, 9367);
        Tug1 = NewTug("Tug 1", new Vector3(250, 32, 450));
        Tug2 = NewTug("Tug 2", new Vector3(-60, 32, 380));
        new GameObject("Cranes").transform.position = new Vector3(95, 45, 600);
        Cam = new GameObject("Main Camera");
        Cam.transform.position = new Vector3(-150, 80, 0);
        Cam.transform.eulerAngles = new Vector3(20, 60, 0);
        Cam.AddComponent<Camera>();
        Cam.AddComponent<SmoothLookAt>().enabled = false;
        Cam.AddComponent<CustomMouseOrbit>().enabled = false;
        Cam.AddComponent<returntomenu>();
    }

    /// <summary>
    /// Hands a ship script the scene objects it works with (both ship scripts name them alike)
    /// and gives the ship the FillContainer that the script's Start fills.
    /// </summary>
    private void Wire(dynamic drive)
    {
        Ship.AddComponent<FillContainer>();
        drive.ship = Ship;
        drive.tug1 = Tug1;
        drive.tug2 = Tug2;
        drive.theCraneLoc = GameObject.Find("Cranes");
        drive.theCam = Cam.GetComponent<Camera>();
        drive.theSkin = new GUISkin();
    }

    private GameObject NewTug(string name, Vector3 position)
    {
        GameObject tug = new GameObject(name);
        tug.transform.position = position;
        tug.AddComponent<TugboatBehavior>().ship = Ship.transform;
        return tug;
    }

    /// <summary>
    /// Carries out one command; false when the scene has ended.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string rest = string.Join(" ", words, 1, words.Length - 1);
        string last = words[words.Length - 1];
        string name = words.Length > 2 ? string.Join(" ", words, 1, words.Length - 2) : rest;
        switch (words[0])
        {
            case "run":
                if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out int frames))
                    return Usage();
                return Run(frames);
            case "click":
                int n = 1;
                bool numbered = words.Length > 2 && int.TryParse(last, out n) && !GUI.Drawn.Contains("button: " + rest);
                GUI.Click(numbered ? name : rest, numbered ? n : 1);
                return true;
            case "slider":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float slider))
                    return Usage();
                GUI.QueueSlider(slider);
                return true;
            case "key":
            case "release":
                Input.SetKey(rest, false);
                return true;
            case "hold":
                Input.SetKey(rest, true);
                return true;
            case "axis":
                if (words.Length < 3 || !float.TryParse(last, NumberStyles.Float, CultureInfo.InvariantCulture, out float axis))
                    return Usage();
                Input.SetAxis(name, axis);
                return true;
            case "screen":
                foreach (string drawn in GUI.Drawn)
                    output.WriteLine(drawn);
                output.WriteLine(Status());
                return true;
            default:
                return Usage();
        }
    }

    /// <summary>
    /// Answers a command that is unknown or whose number doesn't read; the scene goes on.
    /// </summary>
    private bool Usage()
    {
        output.WriteLine("Commands: run N, click CAPTION [N], slider V, key NAME, hold NAME, release NAME, axis NAME V, screen");
        return true;
    }

    private bool Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Frames.Step();
            frame++;
            HashSet<string> texts = new HashSet<string>();
            foreach (string drawn in GUI.Drawn)
            {
                if (drawn.StartsWith("label: ", StringComparison.Ordinal))
                {
                    string text = drawn.Substring(7);
                    if (texts.Add(text) && !lastTexts.Contains(text))
                        output.WriteLine("[frame " + frame + "] " + text);
                }
            }
            lastTexts = texts;
            if (GUI.MissedClick != null)
                output.WriteLine("(no button \"" + GUI.MissedClick + "\" on screen)");
            if (Application.RequestedLevel >= 0)
            {
                output.WriteLine("The scene asks for level " + Application.RequestedLevel + ".");
                return false;
            }
            if (Application.QuitRequested)
            {
                output.WriteLine("The scene quits.");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The ship's state, where the ship, tugs and camera are, the ship's yaw, where the camera
    /// looks and, in the berthing scene, where the buoy is.
    /// </summary>
    public string Status()
    {
        ShipAutoDrive drive = Ship.GetComponent<ShipAutoDrive>();
        object state = drive ? drive.state : Ship.GetComponent<ShipAutoDriveInReplay>().state;
        return string.Format(CultureInfo.InvariantCulture,
            "state {0} | ship {1} yaw {2:0.##} | tug 1 {3} | tug 2 {4} | camera {5} facing {6} | time {7:0.##}",
            state, Ship.transform.position, Ship.transform.eulerAngles.y, Tug1.transform.position,
            Tug2.transform.position, Cam.transform.position, Cam.transform.forward, Time.time)
            + (Mover ? " | buoy " + Mover.transform.position : "");
    }

    /// <summary>
    /// Ends the scene; OnDestroy runs.
    /// </summary>
    public void End()
    {
        Frames.Clear();
    }
}
