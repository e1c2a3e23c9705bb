/*
 * Replays a recorded text sequence of ship and two tug poses and narrates it. Start parses every
 * line of sequenceData into a ReplayInfo array; each FixedUpdate then copies one record onto Ship,
 * Tug1 and Tug2, passes the recorded state to the ship's ShipAutoDriveInReplay and advances idx by
 * PlaySpeed. Update watches idx cross fixed record counts to set narration text, and OnGUI draws
 * that text in a draggable window through DoMessage, plus a speed slider. The ship script's state,
 * with Prompt as 0, gates both the intro pages and whether recorded states are applied, and Start
 * must run before the first FixedUpdate since records is filled there.
 */
using UnityEngine;

[System.Serializable]
public class aaJS_Reader : MonoBehaviour
{
    public Transform Ship;
    public Transform Tug1;
    public Transform Tug2;
    /// <summary>
    /// Records advanced per physics step; the slider sets it between 0 and 8, and at 0 playback
    /// holds on one record.
    /// </summary>
    public float PlaySpeed=1.0f;
    /// <summary>
    /// Index of the next record to apply; Update also reads it to time the narration, and Restart
    /// sets it back to 0.
    /// </summary>
    public int idx=0;
    /// <summary>
    /// Value of idx at the previous Update, so each narration threshold fires once, when idx first
    /// passes it.
    /// </summary>
    public int prevIdx=0;
    private float idxFraction=0;
    public string text=string.Empty;
    public bool showLabel=true;
    /// <summary>
    /// Message window size in pixels, used only to center msgRect in Start.
    /// </summary>
    private int wid=550;
    private int hei=200;
    /// <summary>
    /// Holds the window position; GUI.Window returns it moved when the user drags, and OnGUI stores
    /// it back.
    /// </summary>
    private Rect msgRect;
    public GUISkin theSkin;
    public object theFile;
    /// <summary>
    /// One record per line, 23 words separated by spaces in the order aaJS_Writer writes them.
    /// </summary>
    public TextAsset sequenceData;
    public ShipAutoDriveInReplay shipScript;

    /// <summary>
    /// Line count set in Start, blank lines included; playback stops at numRecords - 1.
    /// </summary>
    public int numRecords = 0;
    /// <summary>
    /// One parsed line: time, ship state, then position and quaternion of the ship, Tug1 and Tug2.
    /// Fields a line lacks stay zero, so a blank line gives zero positions and an all-zero
    /// rotation.
    /// </summary>
    public struct ReplayInfo
    {
        public float t;
        public int state;
        public Vector3 shipPos;
        public Quaternion shipRot;

        public Vector3 tug1Pos;
        public Quaternion tug1Rot;

        public Vector3 tug2Pos;
        public Quaternion tug2Rot;
    }
    public ReplayInfo[] records;
    public void Start()
    {
        // Centers the message window using the screen size at start; it is not recomputed on
        // resize. The screen may not be read in a MonoBehaviour constructor.
        msgRect = new Rect(Screen.width / 2 - wid / 2, Screen.height / 2 - hei / 2, wid, hei);
        // Ship must carry ShipAutoDriveInReplay, since FixedUpdate and DoMessage read and set its
        // state through this reference.
        shipScript = Ship.GetComponent<ShipAutoDriveInReplay>();

        // Local count that shadows the field and is copied to it after the loop; every line, empty
        // or not, adds one.
        int numRecords = 0;
        // Splits on the newline character only, so a text ending in a newline yields a final empty
        // line and thus an all-zero record.
        string[] lines = sequenceData.text.Split("\n"[0]);
        // Growable list that also shadows the field; ToBuiltin turns it into the typed array at
        // the end.
        UnityScript.Lang.Array records = new UnityScript.Lang.Array();
        for(int n=0;n<lines.Length;n++)
        {
            numRecords++;

            ReplayInfo item = new ReplayInfo();

            string line = lines[n];
            // Index of the next non-empty word: 0 is time, 1 state, 2 to 4 ship position, 5 to 8
            // ship rotation, and so on up to 22; later words are ignored. Example: "1.5 3 10 0 -4
            // ..." gives t 1.5, state 3 and shipPos (10, 0, -4).
            int field = 0;
            string[] words = line.Split(" "[0]);
            foreach (string word in words)
            {
                // Two spaces in a row, or the trailing space the writer leaves, produce empty
                // words; skipping them without counting keeps later values in their fields.
                if (word==" " || word==string.Empty)
                    continue;

                // Parsing uses the current culture, as the writer's ToString does; a word that
                // does not parse throws out of Start, leaving records unset and numRecords at 0.
                if (field==0)
                    item.t = float.Parse(word);
               else if (field==1)
                    item.state = int.Parse(word);
               else if (field==2)
                    item.shipPos.x = float.Parse(word);
                else if (field==3)
                    item.shipPos.y = float.Parse(word);
                else if (field==4)
                    item.shipPos.z = float.Parse(word);
                else if (field==5)
                    item.shipRot.x = float.Parse(word);
                else if (field==6)
                    item.shipRot.y = float.Parse(word);
                else if (field==7)
                    item.shipRot.z = float.Parse(word);
                else if (field==8)
                    item.shipRot.w = float.Parse(word);
               else if (field==9)
                    item.tug1Pos.x = float.Parse(word);
                else if (field==10)
                    item.tug1Pos.y = float.Parse(word);
                else if (field==11)
                    item.tug1Pos.z = float.Parse(word);
                else if (field==12)
                    item.tug1Rot.x = float.Parse(word);
                else if (field==13)
                    item.tug1Rot.y = float.Parse(word);
                else if (field==14)
                    item.tug1Rot.z = float.Parse(word);
                else if (field==15)
                    item.tug1Rot.w = float.Parse(word);                                    
                else if (field==16)
                    item.tug2Pos.x = float.Parse(word);
                else if (field==17)
                    item.tug2Pos.y = float.Parse(word);
                else if (field==18)
                    item.tug2Pos.z = float.Parse(word);
                else if (field==19)
                    item.tug2Rot.x = float.Parse(word);
                else if (field==20)
                    item.tug2Rot.y = float.Parse(word);
                else if (field==21)
                    item.tug2Rot.z = float.Parse(word);
                else if (field==22)
                    item.tug2Rot.w = float.Parse(word);

                field++;
            }
            records.Push(item);
        }
        // The field count matches the array length, since every line pushed exactly one item.
        this.numRecords = numRecords;
        this.records = records.ToBuiltin(typeof(ReplayInfo)) as ReplayInfo[];
    }
    public void FixedUpdate()
    {
        // The last record is never applied; with 0 or 1 records nothing plays, and once idx
        // reaches the end it stays there until Restart.
        if (idx>=numRecords-1)
            return;

        // Reached only with idx at most numRecords - 2, so the index is in range.
        var item = records[idx];

        // Poses are written every step, even while the intro pages show, since nothing here checks
        // the ship state first.
        Ship.transform.position=item.shipPos;
        Ship.transform.rotation=item.shipRot;
        Tug1.transform.position=item.tug1Pos;
        Tug1.transform.rotation=item.tug1Rot;
        Tug2.transform.position=item.tug2Pos;
        Tug2.transform.rotation=item.tug2Rot;
        // While the ship script is in state 0, recorded states are not applied, so playback never
        // moves it out of that state; later, a recorded 0 never overwrites the current state, and
        // any other value is cast to ShipDriveState.
        if (shipScript.state==0)
        {
        }
        else if (item.state!=0)
            shipScript.state = (ShipDriveState)item.state;
        // The fraction idx cannot hold is carried to the next step, so speeds below 1 or with a
        // fraction play back at the speed shown.
        float next = idx + idxFraction + PlaySpeed;
        // Example at PlaySpeed 0.5 from idx 10: next is 10.5, so idx 10 and fraction 0.5; the
        // following step gives 11.0 and idx 11. At speed 8 idx skips eight records per step.
        idx = (int)next;
        idxFraction = next - idx;
    }

    public void Update()
    {
        // Thresholds are tested for crossing rather than equality because idx can jump by up to 8
        // per step; the else-if chain sets at most one message per frame, and each sets showLabel
        // so a dismissed window reopens.
        if (idx>150 && prevIdx<=150)
        {
            text = "As the ship approaches the port, it will begin slowing down.  At the same time, " +
                "the captain will coordinate the dispatch of a harbor pilot.";
            showLabel = true;
        }

        else if (idx>400 && prevIdx<=400)
        {
            text = "The harbor pilot is intimately familiar with the water around the port and is specially " +
                "qualified to pilot the ship in the viscinity of the port and" +
                " coordinate the movement of the tugboats used to berth the ship.";
            showLabel = true;
        }

        else if (idx>800 && prevIdx<=800)
        {
            text = "The exact maneuver needed to berth the ship depends on the port layout and the " +
                "direction from which the ship arrives.\n\n" +
                "In this case, a straight approach will be demonstrated.";
            showLabel = true;
        }
      else if (idx>1200 && prevIdx<=1200)
        {
            text = "Here the harbor pilot is using one of the tugboats to approach the ship.  As " +
                "the tugboat approaches, the ship further reduces speed.";
            showLabel = true;
        }
      else if (idx>2000 && prevIdx<=2000)
        {
            text = "As the harbor pilot arrives with the tugboat, the incoming ship" +
                "  will slow down  further to allow the tugboat to approach and let the harbor pilot board.\n";
            showLabel = true;
        }
      else if (idx>3000 && prevIdx<=3000)
        {
            text = "The ship can completely stop, but in busy ports in order to save time, the pilot may board while " +
                   "the ship is moving.";
            showLabel = true;
        }
      else if (idx>3400 && prevIdx<=3400)
        {
            text = "Once the harbor pilot boards and in control of the ship, additional tugboats are dispatched" +
                " to help with the berthing maneuver.  " + 
                "The tugboat that ferried the harbor pilot will take the right towing position.\n\n" +
                "One additional tugboat is dispatched to help tow the ship.";
            showLabel = true;
        }
      else if (idx>4000 && prevIdx<=4000)
        {
            text = "The first tugboat will be pulling this ship from the right side.\n\n" +
                "The second tugboat will maneuver to a similar towing position on the left side.";
            showLabel = true;
        }

      else if (idx>5200 && prevIdx<=5200)
        {
            text = "With both tugboats in place, the ship is slowly towed towards the berth.\n\n" +
                "Depending on the size of the ship and the layout of the port, the harbor pilot " +
                "may partially use the ship's engines to help the tugboats tow the ship.";
            showLabel = true;
        }

      else if (idx>7000 && prevIdx<=7000)
        {
            text="Once the ship is near the berth, the tow cables are released and the tugboats will " +
                "now maneuver so they can push the boat sideways towards the berth.\n\n";
            showLabel = true;
        }

      else if (idx>7500 && prevIdx<=7500)
        {
            text="Some ships have small engines that can produce sideways thrust; here the tugboats will carefully" +
                " push the ship on its side.";
            showLabel = true;
        }

      else if (idx>8000 && prevIdx<=8000)
        {
            text="All maneuvers involving multiple tugboats require careful coordination. " +
                "It is the responsibility of the harbor pilot to coordinate the movement of " +
                "the tugboats and ensure the ship is moved as necessary.\n";
            showLabel = true;
        }

      else if (idx>14000 && prevIdx<=14000)
        {
            text="When the ship is near enough, ropes can be used to fine tune its placement" +
                " and secure it to eliminate any movement during loading and unloading.\n\n" +
                "The ship is now docked.  A port specialist will now board in order to " +
                "negotiate the logistics of the unloading and loading process.";
            showLabel = true;
        }

        // Must come after the checks so the crossing test compares against the previous frame;
        // after Restart idx drops to 0 and the messages fire again on replay.
        prevIdx = idx;
    }
    /// <summary>
    /// Intro page shown while the ship state is 0, from 0 to 3; Restart does not reset it, so a
    /// restart goes straight to the Begin page.
    /// </summary>
    private int IntroCount=0;

    /// <summary>
    /// Window body passed to GUI.Window. With the ship state at 0 it pages through four intro
    /// texts, each Next button raising IntroCount; Begin sets the state to Start and hides the
    /// window. After that it shows the current narration with Dismiss, and once playback reaches
    /// the end also Restart and Quit.
    /// </summary>
    public void DoMessage (int winId)
    {
        if (shipScript.state==0 && IntroCount==0)
        {
            text = "This simulation demonstrates the arrival and berthing of " +
                "a container ship at a port.\n\n" +
                "Use the slider on the lower right to control the simulation speed.";

            GUILayout.BeginVertical();
            GUILayout.Label (text, GUILayout.ExpandHeight (true));
            if (GUILayout.Button ("Next", GUILayout.ExpandWidth (false)))
                IntroCount = 1;
            GUILayout.EndVertical();
        }
        else if (shipScript.state==0 && IntroCount==1)
        {
            text = "Use the buttons above to change your 'view'.\n\n" +
                "You can look 'toward' specific objects OR hold down the shift key while " +
                "moving the mouse to change the view in any direction.";
            GUILayout.BeginVertical();
            GUILayout.Label (text, GUILayout.ExpandHeight (true));
            if (GUILayout.Button ("Next", GUILayout.ExpandWidth (false)))
                IntroCount = 2;
            GUILayout.EndVertical();
        }
        else if (shipScript.state==0 && IntroCount==2)
        {
            text = "You can move this window anywhere on the screen.";
            GUILayout.BeginVertical();
            GUILayout.Label (text, GUILayout.ExpandHeight (true));
            if (GUILayout.Button ("Next", GUILayout.ExpandWidth (false)))
                IntroCount = 3;
            GUILayout.EndVertical();
        }
        else if (shipScript.state==0 && IntroCount==3)
        {
            text = "Try changing your view so you are familiar with this operation before you begin.";
            GUILayout.BeginVertical();
            GUILayout.Label (text, GUILayout.ExpandHeight (true));
            if (GUILayout.Button ("Begin"))
            {
                // Leaving state 0 lets FixedUpdate apply recorded states from here on.
                shipScript.state = ShipDriveState.Start;
                Time.timeScale=1.0f;
                text=string.Empty;
                showLabel=false;
            }
            GUILayout.EndVertical();
        }
        else if (text != string.Empty || idx>=numRecords-1)
        {
            GUILayout.BeginVertical();
            GUILayout.Label (text, GUILayout.ExpandHeight (true));
            GUILayout.BeginHorizontal();
            if (GUILayout.Button ("Dismiss", GUILayout.ExpandWidth (false)))
            {
                text=string.Empty;
                showLabel=false;
            }

            if (idx>=numRecords-1)
            {
                if (GUILayout.Button ("Restart", GUILayout.ExpandWidth (false)))
                {
                    idx=0;
                    // State 0 with IntroCount still at 3 brings back the Begin page.
                    shipScript.state = 0;
                    showLabel=true;
                }

                if (GUILayout.Button ("Quit", GUILayout.ExpandWidth (false)))
                    Application.Quit();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        // Makes the whole window a drag handle; it comes last so the buttons above take their
        // clicks first.
        GUI.DragWindow (new Rect (0,0, 2000, 2000));
    }

    public void OnGUI()
    {
        GUI.skin = theSkin;

        // The window stays open at the end of playback even after Dismiss.
        if (showLabel || (idx>=numRecords-1))
            msgRect = GUI.Window (0, msgRect, DoMessage, "");

        // Slider sits right of center, 80 pixels above the bottom edge; the label 20 pixels lower
        // shows the speed to one decimal, for example 3 as "x3" and 2.5 as "x2.5".
        Rect rc = new Rect(Screen.width/2+150, Screen.height-80, 300, 70);
        PlaySpeed = GUI.HorizontalSlider (rc, PlaySpeed, 0.0f, 8.0f);
        rc.y += 20;
        GUI.Label (rc, "x"+PlaySpeed.ToString("0.#"));
    }
}
