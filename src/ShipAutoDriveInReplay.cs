/*
 * Runs a scripted demonstration of a ship being berthed by two tugboats. Update advances a
 * ShipDriveState machine from Start through DriveToOuterRing, the towing states and
 * RotateToDock1-5, moving at most one state per frame. Each tug is commanded by writing its
 * cmdState, pushing world-space waypoints onto its moveInfo.traj and, in some states, resetting
 * nextPtIdx. Messanger appends narration to a FIFO queue that OnGUI shows one entry at a time,
 * timed in real seconds; OnGUI also draws camera buttons that switch between an orbit component
 * and a look-at component. Start pauses the game and leaves the state at Prompt, and nothing in
 * this class moves it on from there.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ShipAutoDriveInReplay : MonoBehaviour
{
    /// <summary>
    /// TugboatBehavior components fetched in Start and held as object, so every read and write
    /// (moveInfo, traj, cmdState, showRope, Idle) is late-bound by name. A renamed member fails
    /// only when that call runs.
    /// </summary>
    private object tug1Sc;
    private object tug2Sc;
    /// <summary>
    /// Camera components switched by the OnGUI buttons. After any button, at most one of the two is
    /// enabled, and TopView disables both.
    /// </summary>
    private object camScLook;
    private object camScOrbit;
    private Vector3 tug1Rel;
    private Vector3 tug2Rel;
    /// <summary>
    /// Starts as a fixed world point. WaitForTugToPull replaces it with a point relative to the
    /// ship before PulledStraight2 reads it, so the constructor value is not used on the normal
    /// state path.
    /// </summary>
    private Vector3 RotationPoint;
    /// <summary>
    /// Radius used in the Start state: targP is placed this far from CenterOfUniv along diff.
    /// </summary>
    private float OwnPowerRange;
    private float TugBoatPullRange;
    public GameObject ship;
    public Transform marker;
    public GameObject tug1;
    public GameObject tug2;
    /// <summary>
    /// Public, so it can be set from the Inspector or another script. Update returns at once and
    /// OnGUI skips narration while it is Prompt.
    /// </summary>
    public ShipDriveState state;
    /// <summary>
    /// Computed once in the Start state. It is the reference for distToTarg in DriveToOuterRing and
    /// for tug 2's first three waypoints.
    /// </summary>
    public Vector3 targP;
    public GameObject theCraneLoc;
    public Camera theCam;
    public GUISkin theSkin;
    private float initxErr;
    private object initYaw;
    /// <summary>
    /// When true, low ship speed no longer ends DriveToOuterRing, and RotateToDock2 leaves the
    /// Rigidbody's isKinematic unchanged.
    /// </summary>
    public bool ReplayMode;
    private object infoText;
    private object prev_err;
    private object integ;
    private object kI;
    /// <summary>
    /// UnityScript Array of Message entries, used first in first out. It is null until Start runs,
    /// so a Messanger call before Start throws a NullReferenceException on the Push.
    /// </summary>
    private object messageQueue;
    public object RecordScript;
    /// <summary>
    /// Holds a boxed Vector3 set in Start. Because the field is typed object, the subtraction in
    /// Update goes through InvokeBinaryOperator rather than the Vector3 operator.
    /// </summary>
    private object CenterOfUniv;
    public float PlaySpeed;

    /// <summary>
    /// Sets private defaults only; the remaining state is set up in Start.
    /// </summary>
    public ShipAutoDriveInReplay()
    {
        RotationPoint = new Vector3((float) -153, (float) 32, (float) 512);
        OwnPowerRange = 350f;
        TugBoatPullRange = 160f;
    }

    /// <summary>
    /// Sets time scale to zero and the state to Prompt. This class never raises timeScale again or
    /// leaves Prompt by itself, so the demonstration waits until state is changed from outside.
    /// </summary>
    public virtual void Start()
    {
        CenterOfUniv = new Vector3((float) 80, (float) 32, (float) 620);
        state = ShipDriveState.Prompt;
        Time.timeScale = (float) 0;
        tug1Sc = tug1.GetComponent(typeof(TugboatBehavior));
        tug2Sc = tug2.GetComponent(typeof(TugboatBehavior));
        camScLook = theCam.GetComponent(typeof(SmoothLookAt));
        camScOrbit = theCam.GetComponent(typeof(CustomMouseOrbit));
        // The queue must exist before anything calls Messanger.
        messageQueue = new UnityScript.Lang.Array();
        // Fill is resolved by name at run time on the FillContainer component of this GameObject.
        UnityRuntimeServices.Invoke(GetComponent(typeof(FillContainer)), "Fill", new object[]{}, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Queues a narration message without showing it. dur is measured against
    /// Time.realtimeSinceStartup, so it keeps counting while timeScale is 0. A message waits behind
    /// earlier entries: queuing 15 s then 20 s shows the second only after the first has expired.
    /// </summary>
    public virtual void Messanger(string text, float dur)
    {
        Message msg = new Message();
        msg.text = text;
        msg.duration = dur;
        // False marks the message as not yet shown. OnGUI sets it true and stamps startTime the
        // first time the message reaches the head of the queue.
        msg.active = false;
        (messageQueue as UnityScript.Lang.Array).Push(msg);
    }

    public virtual void AutoDriveToEdge()
    {
    }

    public virtual void TowToRotationPoint()
    {
    }

    public virtual void RotateToDock()
    {
    }

    /// <summary>
    /// Runs the branch for the current state only. Start, PulledStraightPre, PulledStraight1,
    /// RotateToDock1 and RotateToDock4 each last a single frame because they set the next state
    /// unconditionally. The other states wait on distances, tug idleness or alignment.
    /// </summary>
    public virtual void Update()
    {
        // Vector from CenterOfUniv to the ship's position, kept as a boxed value for the
        // late-bound Normalize below.
        object diff = RuntimeServices.InvokeBinaryOperator("op_Subtraction", transform.position, CenterOfUniv);
        // A point 75 local units ahead of the ship's origin along its local z axis, transformed
        // with its rotation and scale. The arrival tests in DriveToOuterRing and PulledStraight2
        // measure from this point, not from the origin.
        Vector3 bwPos = transform.TransformPoint(new Vector3((float) 0, (float) 0, (float) 75));
        float distToTarg;
        string message;
        Vector3 tug1Pos;
        Vector3 tug2Pos;
        Vector3 targP2;
        // diff and bwPos are computed even while waiting in Prompt, but nothing uses them then.
        if (state == ShipDriveState.Prompt) return;
        else if (state == ShipDriveState.Start)
        {
            UnityRuntimeServices.Invoke(diff, "Normalize", new object[]{}, typeof(MonoBehaviour));
            // targP = CenterOfUniv + OwnPowerRange * diff. For example, a unit diff of (0,0,1)
            // gives (80,32,620) + 350*(0,0,1) = (80,32,970).
            targP = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Addition", CenterOfUniv, RuntimeServices.InvokeBinaryOperator("op_Multiply", OwnPowerRange, diff));
            // The 20-unit shift is along world x, not the ship's axes. In the example above the
            // target becomes (60,32,970).
            targP.x = targP.x - 20;
            state = ShipDriveState.DriveToOuterRing;
            message = "As the ship approaches the port, it will begin slowing down.  At the same time, " + "the captain will coordinate the dispatch of a harbor pilot.\n\n" + "The harbor pilot is intimately familiar with the water around the port and is specially " + "qualified to pilot the ship in the viscinity of the port and" + " coordinate the movement of the tugboats used to berth the ship.";
            this.Messanger(message, 20);
        }
        else if (state == ShipDriveState.DriveToOuterRing)
        {
            // Uses the bow-side point bwPos, so arrival means that point reaching targP, not the
            // ship's origin.
            distToTarg = (bwPos - targP).magnitude;
            targP2 = new Vector3();
            AutoDriveToEdge();
            // Checking for an empty trajectory makes this block run once: after the pushes below,
            // length is at least 1. Without the check, waypoints and messages would be queued
            // again every frame while distToTarg < 650.
            if (distToTarg < 650 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "length"), 1)))
            {
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
                // Waypoints are computed from the ship's position and heading on this frame and
                // stored as fixed world points, so they do not follow the ship afterwards. Tug 1's
                // path runs from 500 ahead and 145 to starboard, converging to about 31.5 to
                // starboard at 550 ahead.
                targP2 = transform.position + (500f) * transform.forward + (145f) * transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (450f) * transform.forward + (95f) * transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (465f) * transform.forward + (42f) * transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (490f) * transform.forward + (32.5f) * transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (550f) * transform.forward + (31.5f) * transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                // moveInfo is read, its nextPtIdx is set, and the result is written back into
                // tug1Sc. If moveInfo is a value type, the getter returns a copy, and without
                // PropagateValueTypeChanges the index reset would be lost.
                object tObj = UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo");
                RuntimeServices.SetProperty(tObj, "nextPtIdx", 0);
                UnityRuntimeServices.PropagateValueTypeChanges(new global::UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new global::UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug1Sc, "moveInfo", tObj) });
                // These three messages play back to back after anything already queued: 15 + 16 +
                // 20 = 51 real seconds in total.
                message = "The exact maneuver needed to berth the ship depends on the port layout and the " + "direction from which the ship arrives.\n\n" + "In this case, a straight approach will be demonstrated.";
                this.Messanger(message, 15);
                message = "Here the harbor pilot is using one of the tugboats to approach the ship.  As " + "the tugboat approaches, the ship further reduces speed.";
                this.Messanger(message, 16);
                message = "As the harbor pilot arrives with the tugboat, the incoming ship" + "  will slow down  further to allow the tugboat to approach and let the harbor pilot board.\n\n" + "The ship can completely stop, but in busy ports in order to save time, the pilot may board while " + "the ship is moving.";
                this.Messanger(message, 20);
            }
            // Tug 2 is dispatched once the bow point is within 10 of targP and tug 2's trajectory
            // is empty. If a single frame takes distToTarg below 1, this block runs before the
            // state change further down, so its five points come before the three appended there.
            if (distToTarg < 10 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "length"), 1)))
            {
                RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.MoveTo);
                // The first three points are offsets from the fixed targP; the last two are
                // offsets from the ship's current position. Subtracting transform.right places
                // them to port.
                targP2 = targP + 10f * ship.transform.forward - 180f * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = targP - 80f * ship.transform.forward - 135f * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = targP - 95f * ship.transform.forward - 70f * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + 45f * ship.transform.forward - 40f * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + 70f * ship.transform.forward - 40f * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                object tObj2 = UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo");
                RuntimeServices.SetProperty(tObj2, "nextPtIdx", 0);
                UnityRuntimeServices.PropagateValueTypeChanges(new global::UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new global::UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug2Sc, "moveInfo", tObj2) });
                message = "Once the harbor pilot is boarded and in control of the ship, additional tugboats are dispatched" + " to help with the berthing maneuver.\n\n" + "The tugboat that ferried the harbor pilot will take the right towing position.\n\n" + "One additional tugboat is dispatched to help tow the ship.";
                this.Messanger(message, 20);
            }
            // Angle in degrees between the ship's forward axis and tug 1's forward axis, in the
            // range 0 to 180. Below 0.2, tug 1 is treated as aligned.
            float pilotAngle = Vector3.Angle(transform.forward, (Vector3) (UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "transform"), "forward")));
            if (pilotAngle < 0.2f)
            {
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
                // Nudges tug 1's position relative to its parent by a fixed step per frame, so the
                // speed depends on frame rate. For example, from z = -30 it takes about 125 frames
                // at 0.08 per frame to reach -20; x moves 0.05 per frame down toward 23.
                if ((tug1.transform.localPosition.z < -20))
                {
                    float upZ = tug1.transform.localPosition.z + 0.08f;
                    Vector3 tempLocPos = tug1.transform.localPosition;
                    tempLocPos.z = upZ;
                    tug1.transform.localPosition = tempLocPos;
                }
                if ((tug1.transform.localPosition.x > 23))
                {
                    float upX = tug1.transform.localPosition.x - 0.05f;
                    Vector3 tempLocPos = tug1.transform.localPosition;
                    tempLocPos.x = upX;
                    tug1.transform.localPosition = tempLocPos;
                }
            }
            // && binds tighter than ||. Outside replay, a ship slower than 0.2 also triggers the
            // change; in replay mode only distToTarg < 1 does.
            if ((!ReplayMode && GetComponent<Rigidbody>().velocity.magnitude < 0.2f || distToTarg < 1))
            {
                // Enters the straight-pull setup. Tug 1 gets five points from 40 to 130 ahead at
                // 37 to 41 to starboard. Tug 2 gets three points at 40 to 42 to port, appended to
                // whatever its trajectory already holds. Tug 2's cmdState is not changed here.
                state = ShipDriveState.PulledStraightPre;
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
                targP2 = transform.position + (40f) * transform.forward + (37f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (55f) * transform.forward + (39f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (75f) * transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (100f) * transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (130f) * transform.forward + (41f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (75f) * ship.transform.forward - (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (100f) * ship.transform.forward - (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = transform.position + (130f) * ship.transform.forward - (42f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                message = "The first tugboat will be pulling this ship from the right side.\n\n" + "The second tugboat will maneuver to a similar towing position on the left side.";
                this.Messanger(message, 10);
            }
        }
        else if (state == ShipDriveState.PulledStraightPre)
        {
            // Pushes a column of points at 40 to starboard, from 45 to 130 ahead of the ship, but
            // only if tug 1's trajectory is empty on this frame; otherwise nothing is added.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "length"), 1)))
            {
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
                targP2 = ship.transform.position + (45f) * ship.transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = ship.transform.position + (55f) * ship.transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = ship.transform.position + (75f) * ship.transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = ship.transform.position + (100f) * ship.transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
                targP2 = ship.transform.position + (130f) * ship.transform.forward + (40f) * ship.transform.right;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            }
            // Advances whether or not points were pushed, so this state lasts exactly one frame.
            state = ShipDriveState.PulledStraight1;
        }
        else if (state == ShipDriveState.PulledStraight1)
        {
            // One-frame state that only queues narration before waiting on the tugs.
            message = "Tugboats move relatively slow but have powerful engines.";
            this.Messanger(message, 10);
            state = ShipDriveState.WaitForTugToPull;
        }
        else if (state == ShipDriveState.WaitForTugToPull)
        {
            // Tug position in the ship's local space. A z above 60 means the tug is more than 60
            // local units ahead of the ship's origin, and its rope is shown. Nothing in this state
            // hides a rope again.
            tug1Pos = transform.InverseTransformPoint(tug1.transform.position);
            if (tug1Pos.z > 60) RuntimeServices.SetProperty(tug1Sc, "showRope", true);
            tug2Pos = transform.InverseTransformPoint(tug2.transform.position);
            float pilotAngle = Vector3.Angle(transform.forward, (Vector3) (UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "transform"), "forward")));
            // Tug 2's rope also requires it to be aligned within 0.2 degrees of the ship's
            // heading.
            if (pilotAngle < 0.2f && tug2Pos.z > 60) RuntimeServices.SetProperty(tug2Sc, "showRope", true);
            // Waits until both tugs report Idle, then fixes both relative to the ship and moves
            // on.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug1Sc, "Idle")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug2Sc, "Idle")))
            {
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
                RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.StayFixedRel);
                state = ShipDriveState.PulledStraight2;
                // The rotation point lies 350 local units ahead of and 22 to port of the ship's
                // origin. With unit scale it starts about sqrt(275^2 + 22^2) ≈ 275.9 from bwPos,
                // which is 75 ahead.
                RotationPoint = transform.TransformPoint(new Vector3((float) -22, (float) 0, (float) 350));
                message = "With both tugboats in place, the ship is slowly towed towards the berth.\n\n" + "Depending on the size of the ship and the layout of the port, the harbor pilot " + "may partially use the ship's engines to help the tugboats tow the ship.";
                this.Messanger(message, 18);
            }
        }
        else if (state == ShipDriveState.PulledStraight2)
        {
            // TowToRotationPoint runs every frame. The state ends once the bow point is within 10
            // of RotationPoint, so with unit scale about 266 units must be closed from the
            // distance computed above.
            TowToRotationPoint();
            if ((RotationPoint - bwPos).magnitude < 10) state = ShipDriveState.RotateToDock1;
        }
        else if (state == ShipDriveState.RotateToDock1)
        {
            RuntimeServices.SetProperty(tug1Sc, "showRope", true);
            RuntimeServices.SetProperty(tug2Sc, "showRope", true);
            // Both tugs switch to MoveTo before their new paths are pushed and their indices
            // reset.
            RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
            RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.MoveTo);
            // Tug 1 crosses from starboard, ahead of the bow, to the port side, ending about 42
            // units to port of the bow point. Offsets are taken from bwPos, not from the ship's
            // origin.
            targP2 = bwPos + (100f) * transform.forward + (20f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos + (110f) * transform.forward - (5f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos + (30f) * transform.forward - (55f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (35f) * transform.forward - (70f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (70f) * transform.forward - (62f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (90f) * transform.forward - (55f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (92f) * transform.forward - (42f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            object tObj = UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo");
            RuntimeServices.SetProperty(tObj, "nextPtIdx", 0);
            UnityRuntimeServices.PropagateValueTypeChanges(new global::UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new global::UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug1Sc, "moveInfo", tObj) });
            // Tug 2 swings out to about 130 to port and comes back in to 42 to port, 41 behind the
            // bow point. Tug 1 ends at the same lateral offset 92 behind, so both tugs finish
            // along the port side.
            targP2 = bwPos + (110f) * transform.forward - (56f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos + (132f) * transform.forward - (92f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos + (100f) * transform.forward - (130f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos + (40f) * transform.forward - (120f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (0f) * transform.forward - (95f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (35f) * transform.forward - (75f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (37f) * transform.forward - (65f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            targP2 = bwPos - (41f) * transform.forward - (42f) * transform.right;
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[]{targP2}, typeof(MonoBehaviour));
            object tObj2 = UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo");
            RuntimeServices.SetProperty(tObj2, "nextPtIdx", 0);
            UnityRuntimeServices.PropagateValueTypeChanges(new global::UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new global::UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug2Sc, "moveInfo", tObj2) });
            // Raising linear drag to 0.95 makes the Rigidbody lose speed faster during the
            // sideways push.
            GetComponent<Rigidbody>().drag = 0.95f;
            state = ShipDriveState.RotateToDock2;
            message = "Once the ship is near the berth, the tow cables are released and the tugboats will " + "now maneuver so they can push the boat sideways towards the berth.\n\n" + "Some ships have small engines that can produce sideways thrust; here the tugboats will carefully" + " push the ship on its side.";
            this.Messanger(message, 20);
            RuntimeServices.SetProperty(tug1Sc, "showRope", false);
            RuntimeServices.SetProperty(tug2Sc, "showRope", false);
        }
        else if (state == ShipDriveState.RotateToDock2)
        {
            // Ropes are forced off on every frame of this state while it waits for both tugs to
            // report Idle.
            RuntimeServices.SetProperty(tug1Sc, "showRope", false);
            RuntimeServices.SetProperty(tug2Sc, "showRope", false);
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug1Sc, "Idle")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug2Sc, "Idle")))
            {
                RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
                RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.StayFixedRel);
                initxErr = 71 - transform.position.x;
                initYaw = transform.eulerAngles.y;
                // Outside replay, the Rigidbody becomes non-kinematic, so physics moves the ship
                // from here on. In replay its kinematic setting is left unchanged.
                if (!ReplayMode) GetComponent<Rigidbody>().isKinematic = false;
                state = ShipDriveState.RotateToDock3;
                message = "All maneuvers involving multiple tugboats require careful coordination. " + "It is the responsibility of the harbor pilot to coordinate the movement of " + "the tugboats and ensure the ship is moved as necessary.\n\nIt takes years of " + "experience to master the process, but it is always a stressful job.";
                this.Messanger(message, 20);
            }
        }
        else if (state == ShipDriveState.RotateToDock3)
        {
            RuntimeServices.SetProperty(tug1Sc, "showRope", false);
            RuntimeServices.SetProperty(tug2Sc, "showRope", false);
            // RotateToDock runs every frame. The state ends when 71 - x < 0.1, that is x > 70.9 in
            // world space. For example, x = 70.95 gives 0.05 and ends it, while x = 60 gives 11
            // and continues. Any x beyond 71 also passes.
            RotateToDock();
            if (71 - transform.position.x < 0.1F) state = ShipDriveState.RotateToDock4;
        }
        else if (state == ShipDriveState.RotateToDock4)
        {
            // One-frame state that queues the last two messages. The 9999-second duration keeps
            // the final message at the head of the queue for about 2.8 hours.
            message = "When the ship is near enough, ropes can be used to fine tune its placement" + " and secure it to eliminate any movement during loading and unloading.\n\n" + "The ship is now docked.  A port specialist will now board in order to " + "negotiate the logistics of the unloading and loading process.";
            this.Messanger(message, 15);
            state = ShipDriveState.RotateToDock5;
            message = "This demonstration is now completed!";
            this.Messanger(message, 9999);
        }
        else if (state == ShipDriveState.RotateToDock5) Time.timeScale = (float) 0;
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, once per GUI event. Button handling, message
    /// activation and the Shift can therefore happen on any of those calls.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.skin = null;
        int h = 0;
        int w = 0;
        int j = 0;
        int c = 0;
        w = 130;
        h = 170;
        // Layout uses integer division: with h = 170 and c = 5, row j sits at y = j*170/6, giving
        // 28, 56, 85, 113 and 141 for j = 1 to 5. Each row group is 170/5 - 2 = 32 high.
        GUI.BeginGroup(new Rect(8, 5, w, h));
        GUI.Box(new Rect(0, 0, w, h), "View from");
        c = 5;
        j = 1;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Ship"))
        {
            // The "View from" buttons disable the look-at component and aim the orbit component at
            // a target from a set distance.
            RuntimeServices.SetProperty(camScLook, "enabled", false);
            RuntimeServices.SetProperty(camScOrbit, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "target", transform);
            RuntimeServices.SetProperty(camScOrbit, "distance", 100f);
        }
        GUI.EndGroup();
        j = 2;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Cranes"))
        {
            RuntimeServices.SetProperty(camScLook, "enabled", false);
            RuntimeServices.SetProperty(camScOrbit, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "target", theCraneLoc.transform);
            // Only the crane view also sets the orbit angles x and y, so the camera starts from a
            // fixed viewpoint around the crane location.
            RuntimeServices.SetProperty(camScOrbit, "x", -130);
            RuntimeServices.SetProperty(camScOrbit, "y", 17);
            RuntimeServices.SetProperty(camScOrbit, "distance", 15f);
        }
        GUI.EndGroup();
        j = 3;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Tugboat 1"))
        {
            RuntimeServices.SetProperty(camScLook, "enabled", false);
            RuntimeServices.SetProperty(camScOrbit, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "target", tug1.transform);
            RuntimeServices.SetProperty(camScOrbit, "distance", 30f);
        }
        GUI.EndGroup();
        j = 4;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Tugboat 2"))
        {
            RuntimeServices.SetProperty(camScLook, "enabled", false);
            RuntimeServices.SetProperty(camScOrbit, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "target", tug2.transform);
            RuntimeServices.SetProperty(camScOrbit, "distance", 30f);
        }
        GUI.EndGroup();
        j = 5;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "TopView"))
        {
            // Disables both camera components and places the camera at a fixed world position.
            // Euler x = 90 points its forward axis straight down.
            RuntimeServices.SetProperty(camScLook, "enabled", false);
            RuntimeServices.SetProperty(camScOrbit, "enabled", false);
            theCam.transform.position = new Vector3((float) 5, (float) 200, (float) 530);
            theCam.transform.eulerAngles = new Vector3((float) 90, (float) 0, (float) 0);
        }
        GUI.EndGroup();
        GUI.EndGroup();
        // The first panel spans x = 8 to 138, so placing this one at 10 + w = 140 puts it just to
        // its right.
        GUI.BeginGroup(new Rect(10 + w, 5, w, h));
        GUI.Box(new Rect(0, 0, w, h), "Look toward");
        c = 5;
        j = 1;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Ship"))
        {
            // The "Look toward" buttons only turn the camera toward a target with the look-at
            // component; its position stays where the last view left it.
            RuntimeServices.SetProperty(camScLook, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "enabled", false);
            RuntimeServices.SetProperty(camScLook, "target", transform);
        }
        GUI.EndGroup();
        j = 2;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Tugboat 1"))
        {
            RuntimeServices.SetProperty(camScLook, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "enabled", false);
            RuntimeServices.SetProperty(camScLook, "target", tug1.transform);
        }
        GUI.EndGroup();
        j = 3;
        GUI.BeginGroup(new Rect(5, j * h / (c + 1), w - 5, h / c - 2));
        if (GUI.Button(new Rect(0, 5, w - 15, 20), "Tugboat 2"))
        {
            RuntimeServices.SetProperty(camScLook, "enabled", true);
            RuntimeServices.SetProperty(camScOrbit, "enabled", false);
            RuntimeServices.SetProperty(camScLook, "target", tug2.transform);
        }
        GUI.EndGroup();
        GUI.EndGroup();
        // The camera buttons work even in Prompt, but narration is drawn only after the
        // demonstration has started.
        if (state == ShipDriveState.Prompt) return;
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(messageQueue, "length"), 0)))
        {
            // Reads element 0, the oldest queued message.
            object curMsg = RuntimeServices.GetSlice(this, "messageQueue", new object[]{0});
            // A message's clock starts the first time it reaches the head and is drawn, not when
            // it was queued.
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(curMsg, "active"), false))
            {
                RuntimeServices.SetProperty(curMsg, "active", true);
                RuntimeServices.SetProperty(curMsg, "startTime", Time.realtimeSinceStartup);
            }
            // The message is shown while the real seconds since startTime stay below its duration.
            // For example, startTime 100.0 with duration 15 is shown until 115.0 and removed on
            // the first OnGUI call at or after that. The next message then starts on a later call.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", Time.realtimeSinceStartup, UnityRuntimeServices.GetProperty(curMsg, "startTime")), UnityRuntimeServices.GetProperty(curMsg, "duration"))))
            {
                // The skin is set only around this label and then reset to null, so the buttons
                // above keep the default skin.
                GUI.skin = theSkin;
                // Centres a 350-wide label horizontally. Screen.width 1024 gives x = 512 - 175 =
                // 337, and the integer division makes 1025 give the same 337.
                UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[]{new Rect((float) ((Screen.width / 2) - 175), (float) 15, (float) 350, (float) 200), UnityRuntimeServices.GetProperty(curMsg, "text")}, typeof(MonoBehaviour));
                GUI.skin = null;
            }
            else UnityRuntimeServices.Invoke(messageQueue, "Shift", new object[]{}, typeof(MonoBehaviour));
        }
    }

}
