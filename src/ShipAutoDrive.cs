/*
 * Runs a ship's arrival and berthing as a frame-by-frame state machine. Update reads state, sets
 * thrust and steer on the ship's controls, queues waypoints on two tugboat scripts and queues
 * captions, then applies the resulting force and torque. The sequence starts paused. The Start
 * button in OnGUI sets state to Start and timeScale to 1, and from then on each state advances
 * itself once its distance, speed or tug-idle test passes. FixedUpdate holds the hull at a fixed
 * height with a per-corner PID force and hands the state to a recorder when Start found one.
 * ReplayMode skips the steering helpers, the force application and the floating control, so only
 * state changes, tug commands and captions run.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The tug, camera and recorder scripts are held as object and reached by member name through
/// RuntimeServices. A renamed or missing member on those scripts therefore fails only at runtime,
/// not at compile time.
/// </summary>
[Serializable]
public class ShipAutoDrive : MonoBehaviour {
	public UnityEngine.GameObject ship;
	public ShipControls control;
	public UnityEngine.Transform marker;
	public UnityEngine.GameObject tug1;
	public UnityEngine.GameObject tug2;
	/// <summary>
	/// Update branches on this every frame. OnGUI moves it from Prompt to Start, and after that
	/// only Update changes it.
	/// </summary>
	public ShipDriveState state;
	/// <summary>
	/// Set once in the Start state to a point on the ring around CenterOfUniv. AutoDriveToEdge
	/// steers toward it, and DriveToOuterRing measures bwPos against it.
	/// </summary>
	public UnityEngine.Vector3 targP;
	public UnityEngine.GameObject theCraneLoc;
	public UnityEngine.Camera theCam;
	public UnityEngine.GUISkin theSkin;
	/// <summary>
	/// When true, the DriveToOuterRing exit no longer fires on low speed. Only distToTarg below 1
	/// can end that state.
	/// </summary>
	public bool ReplayMode;
	/// <summary>
	/// Stays null unless Start finds "WriterGO" with an aaJS_Writer on it.
	/// </summary>
	public object RecordScript;
	public float PlaySpeed;
	/// <summary>
	/// TugboatBehavior components fetched in Start. Later states set cmdState, showRope and
	/// moveInfo on them and read Idle, all by name.
	/// </summary>
	private object tug1Sc;
	private object tug2Sc;
	private object camScLook;
	private object camScOrbit;
	private UnityEngine.Vector3 tug1Rel;
	private UnityEngine.Vector3 tug2Rel;
	/// <summary>
	/// Each of these holds one entry per lift point in FixedUpdate, indexed 0 to 3 in pontPos
	/// order: the last error, the running sum of error times fixedDeltaTime, and the integral
	/// gains.
	/// </summary>
	private object prev_err;
	private object integ;
	private object kI;
	private object CenterOfUniv;
	/// <summary>
	/// WaitForTugToPull overwrites this with a point ahead of the ship before TowToRotationPoint
	/// first reads it.
	/// </summary>
	private UnityEngine.Vector3 RotationPoint = new UnityEngine.Vector3((float)-153, (float)32, (float)512);
	/// <summary>
	/// Radius of the ring around CenterOfUniv on which targP is placed. It is also the distance
	/// from the centre inside which AutoDriveToEdge gives zero thrust.
	/// </summary>
	private float OwnPowerRange = 350f;
	private float TugBoatPullRange = 160f;
	/// <summary>
	/// Both are captured in RotateToDock2 when the final sideways move starts. RotateToDock blends
	/// yaw by how much of this starting x gap is left.
	/// </summary>
	private float initxErr;
	private object initYaw;
	private object infoText;
	/// <summary>
	/// First-in, first-out list of Message entries. Messanger appends to it, and OnGUI shows the
	/// head entry and removes it once its duration ends.
	/// </summary>
	private object messageQueue;
	/// <summary>
	/// Must run before the first Update and FixedUpdate. It creates the four-slot arrays that
	/// FixedUpdate indexes, fetches the tug and camera scripts that later states and buttons use,
	/// and sets timeScale to 0 so nothing moves before the Start button.
	/// </summary>
	public virtual void Start() {
		prev_err = new UnityScript.Lang.Array(new object[] {(float)0, (float)0, (float)0, (float)0});
		integ = new UnityScript.Lang.Array(new object[] {(float)0, (float)0, (float)0, (float)0});
		// The rear lift points (indices 2 and 3, at local z -40) get twice the integral gain of
		// the front pair.
		kI = new UnityScript.Lang.Array(new object[] {25, 25, 50, 50});
		CenterOfUniv = new UnityEngine.Vector3((float)80, (float)32, (float)620);
		targP = new UnityEngine.Vector3((float)0, (float)32, (float)0);
		state = ShipDriveState.Prompt;
		UnityEngine.Time.timeScale = (float)0;
		tug1Sc = tug1.GetComponent(typeof(TugboatBehavior));
		tug2Sc = tug2.GetComponent(typeof(TugboatBehavior));
		camScLook = this.theCam.GetComponent(typeof(SmoothLookAt));
		camScOrbit = this.theCam.GetComponent(typeof(CustomMouseOrbit));
		messageQueue = new UnityScript.Lang.Array();
		UnityEngine.Time.timeScale = (float)0;
		(this.GetComponent(typeof(FillContainer)) as FillContainer).Fill();
		UnityEngine.GameObject writer = UnityEngine.GameObject.Find("WriterGO");
		if ((bool)writer) {
			// A missing "WriterGO" leaves RecordScript null, and FixedUpdate then records nothing.
			RecordScript = (writer.GetComponent(typeof(aaJS_Writer)) as aaJS_Writer);
			if (RuntimeServices.EqualityOperator(RecordScript, null)) {
				UnityEngine.MonoBehaviour.print("NO SCRIPT!!!");
			}
		}
	}
	/// <summary>
	/// Queues a caption instead of drawing it, so several calls in one frame play one after
	/// another. active starts false so that OnGUI starts the dur-second timer when the entry
	/// reaches the head, not when it is queued.
	/// </summary>
	public virtual void Messanger(string text, float dur) {
		Message tMessage = new Message();
		tMessage.text = text;
		tMessage.duration = dur;
		tMessage.active = false;
		(messageQueue as UnityScript.Lang.Array).Push(tMessage);
	}
	/// <summary>
	/// Sets thrust and steer to bring the ship to the ring, leaving force application to Update.
	/// Thrust depends on distance from CenterOfUniv, not from targP, and steering is scaled down at
	/// low speed so a slow hull is not spun in place.
	/// </summary>
	public virtual void AutoDriveToEdge() {
		if (ReplayMode) return;
		// Vector from CenterOfUniv to the ship; its length is the distance used for thrust.
		object dir = RuntimeServices.InvokeBinaryOperator("op_Subtraction", this.ship.transform.position, CenterOfUniv);
		object dist = UnityRuntimeServices.GetProperty(dir, "magnitude");
		UnityRuntimeServices.Invoke(dir, "Normalize", new object[] {}, typeof(UnityEngine.MonoBehaviour));
		// Thrust ramps from 0 at 350 units from the centre to 1200 at 500 units or more;
		// Mathf.Lerp clamps its factor, so values under 350 give 0. For example, at 425 the factor
		// is (425 - 350) / 150 = 0.5, so thrust is 600.
		control.thrust = UnityEngine.Mathf.Lerp((float)0, (float)1200, UnityEngine.Mathf.Min((float)1, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Subtraction", dist, OwnPowerRange), 150f))));
		// Vector3.Angle is unsigned, in degrees from 0 to 180, so the side of the turn comes from
		// the cross product below.
		float angle = (float)(UnityEngine.Vector3.Angle(this.ship.transform.forward, (targP - this.ship.transform.position)));
		if (UnityEngine.Vector3.Cross(this.ship.transform.forward, (targP - this.ship.transform.position)).y > 0) {
			control.steer = 250 * angle;
		} else {
			control.steer = -250 * angle;
		}
		float shipVelAbs = this.ship.rigidbody.velocity.magnitude;
		// The scale grows with speed and caps at 1 from 22 upward. At a speed of 11 the steer is
		// halved.
		float reduceTorqFactor = (float)(UnityEngine.Mathf.Lerp((float)0, (float)1f, UnityEngine.Mathf.Min((float)1, (float)(shipVelAbs / 22f))));
		control.steer = control.steer * reduceTorqFactor;
	}
	/// <summary>
	/// Same pattern as AutoDriveToEdge but gentler, aiming at RotationPoint. Thrust is capped at
	/// 500, the steer gain is 13 and the steer scale reaches full at speed 15. It uses this
	/// object's own transform and rigidbody.
	/// </summary>
	public virtual void TowToRotationPoint() {
		if (ReplayMode) return;
		UnityEngine.Vector3 dir = (transform.position - RotationPoint);
		float dist = dir.magnitude;
		dir.Normalize();
		// Full thrust of 500 at 50 or more units from RotationPoint. At 25 units the factor is
		// 0.5, so thrust is 250.
		control.thrust = UnityEngine.Mathf.Lerp((float)0, (float)500, UnityEngine.Mathf.Min((float)1, (float)(dist / 50f)));
		float angle = (float)(UnityEngine.Vector3.Angle(this.transform.forward, (dir - this.transform.position)));
		// The turn side is taken from the cross product's y with the direction to RotationPoint.
		if (UnityEngine.Vector3.Cross(this.transform.forward, (RotationPoint - this.transform.position)).y > 0) {
			control.steer = 13 * angle;
		} else {
			control.steer = -13 * angle;
		}
		float shipVelAbs = this.rigidbody.velocity.magnitude;
		// At speed 7.5 the steer is halved. At 15 or more it is applied in full.
		float reduceTorqFactor = (float)(UnityEngine.Mathf.Lerp((float)0, (float)1f, UnityEngine.Mathf.Min((float)1, (float)(shipVelAbs / 15f))));
		control.steer = control.steer * reduceTorqFactor;
	}
	/// <summary>
	/// Bypasses physics: each frame it moves the ship's x directly toward 71 and sets yaw from how
	/// far along that move it is. It depends on initxErr and initYaw, which RotateToDock2 sets
	/// first.
	/// </summary>
	public virtual void RotateToDock() {
		if (ReplayMode) return;
		float dxErr = 71 - (this.transform.position.x);
		double t;
		// Step speed in units per second by remaining gap: 2.2 above 3, 1.5 above 1, and 0.5
		// otherwise. This slows the approach to x = 71.
		if (dxErr > 3) {
			t = 2.2f * UnityEngine.Time.deltaTime;
		} else {
			if (dxErr > 1) {
				t = 1.5f * UnityEngine.Time.deltaTime;
			} else {
				t = 0.5f * UnityEngine.Time.deltaTime;
			}
		}
		UnityEngine.Vector3 tmpPos = this.transform.position;
		tmpPos.x = (float)(this.transform.position.x + t);
		this.transform.position = tmpPos;
		// Fraction of the starting gap already covered. With initxErr 20 and dxErr 5, lerp is
		// 0.75, so yaw becomes a quarter of initYaw; at x = 71 the yaw reaches 0.
		float lerp = (float)(1 - (dxErr / initxErr));
		float newYangle = UnityEngine.Mathf.Lerp(System.Convert.ToSingle(initYaw), (float)0, lerp);
		UnityEngine.Vector3 tmpEuler = this.transform.eulerAngles;
		tmpEuler.y = newYangle;
		this.transform.eulerAngles = tmpEuler;
	}
	/// <summary>
	/// Runs once per frame. Thrust and steer are rebuilt from zero in every state, then applied as
	/// force and torque at the end. Prompt returns before that, so nothing is pushed while the
	/// start panel shows.
	/// </summary>
	public virtual void Update() {
		object dir = RuntimeServices.InvokeBinaryOperator("op_Subtraction", transform.position, CenterOfUniv);
		// World point 75 local units ahead of the ship's origin along its forward axis. The
		// distance checks against targP and RotationPoint measure from here.
		UnityEngine.Vector3 bwPos = transform.TransformPoint(new UnityEngine.Vector3((float)0, (float)0, (float)75));
		string tVar;
		UnityEngine.Vector3 nextPos;
		control.thrust = 0;
		control.steer = 0;
		// Prompt until player hits start
		if (state == ShipDriveState.Prompt) {
			return;
		}
		if (state == ShipDriveState.Start) {
			UnityRuntimeServices.Invoke(dir, "Normalize", new object[] {}, typeof(UnityEngine.MonoBehaviour));
			// Places targP on the ring of radius OwnPowerRange around CenterOfUniv, on the ship's
			// side, then shifts it 20 units toward negative x.
			targP = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", CenterOfUniv, RuntimeServices.InvokeBinaryOperator("op_Multiply", OwnPowerRange, dir));
			targP.x = targP.x - 20;
			state = ShipDriveState.DriveToOuterRing;
			UnityEngine.MonoBehaviour.print("State = start");
			tVar = ("As the ship approaches the port, it will begin slowing down.  At the same time, " + "the captain will coordinate the dispatch of a harbor pilot.\n\n" + "The harbor pilot is intimately familiar with the water around the port and is specially " + "qualified to pilot the ship in the viscinity of the port and" + " coordinate the movement of the tugboats used to berth the ship.");
			Messanger(tVar, 20);
		} else if (state == ShipDriveState.DriveToOuterRing) {
			float distToTarg = (bwPos - targP).magnitude;
			AutoDriveToEdge();
			// Runs only when tug1's trajectory is empty. After the five points are pushed, this
			// block is skipped while any of them remain, so the points and captions are not added
			// again each frame.
			if ((distToTarg < 650 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "length"), 1)))) {
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
				// Waypoints are built from the ship's pose in this frame and pushed in order, so
				// the tug visits them as listed.
				nextPos = (this.transform.position + (500 * this.transform.forward) + (145 * this.transform.right));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = (this.transform.position + (450 * this.transform.forward) + (95 * this.transform.right));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = (this.transform.position + (465 * this.transform.forward) + (42 * this.transform.right));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = (this.transform.position + (490 * this.transform.forward) + (((float)32.5) * this.transform.right));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = (this.transform.position + (550 * this.transform.forward) + (((float)31.5) * this.transform.right));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				// moveInfo comes back as a copy. Setting nextPtIdx on tObj only reaches tug1Sc
				// after PropagateValueTypeChanges writes the copy back.
				object tObj = UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo");
				RuntimeServices.SetProperty(tObj, "nextPtIdx", 0);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug1Sc, "moveInfo", tObj)});
				tVar = ("The exact maneuver needed to berth the ship depends on the port layout and the " + "direction from which the ship arrives.\n\n" + "In this case, a straight approach will be demonstrated.");
				Messanger(tVar, 15);
				tVar = ("Here the harbor pilot is using one of the tugboats to approach the ship.  As " + "the tugboat approaches, the ship further reduces speed.");
				Messanger(tVar, 16);
				tVar = ("As the harbor pilot arrives with the tugboat, the incoming ship" + "  will slow down  further to allow the tugboat to approach and let the harbor pilot board.\n\n" + "The ship can completely stop, but in busy ports in order to save time, the pilot may board while " + "the ship is moving.");
				Messanger(tVar, 20);
			}
			// These zeros come after AutoDriveToEdge, so they override its output for this frame
			// once the ship is within 10 units of targP.
			if (distToTarg < 10) {
				control.thrust = 0;
				control.steer = 0;
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "length"), 1))) {
					RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.MoveTo);
					// These tug2 points are placed from targP rather than the ship's position, so
					// they stay where they are while the ship drifts.
					nextPos = targP + 10 * ship.transform.forward - 180 * ship.transform.right;
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
					nextPos = targP - 80 * ship.transform.forward - 135 * ship.transform.right;
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
					nextPos = targP - 95 * ship.transform.forward - 70 * ship.transform.right;
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
					nextPos = transform.position + 45 * ship.transform.forward - 40 * ship.transform.right;
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
					nextPos = transform.position + 70 * ship.transform.forward - 40 * ship.transform.right;
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
					object tObj = UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo");
					RuntimeServices.SetProperty(tObj, "nextPtIdx", 0);
					UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug2Sc, "moveInfo", tObj)});
					tVar = ("Once the harbor pilot is boarded and in control of the ship, additional tugboats are dispatched" + " to help with the berthing maneuver.\n\n" + "The tugboat that ferried the harbor pilot will take the right towing position.\n\n" + "One additional tugboat is dispatched to help tow the ship.");
					Messanger(tVar, 20);
				}
			}
			float pilotAngle;
			// Angle in degrees between the ship's heading and tug1's heading. Below 0.2 the tug
			// counts as lined up and is held relative to the ship.
			pilotAngle = (float)(UnityEngine.Vector3.Angle(transform.forward, (tug1Sc as TugboatBehavior).transform.forward));
			if (pilotAngle < 0.2) {
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
				// Moves tug1's localPosition by 0.08 in z per frame until z reaches -20, and by
				// 0.05 in x until x drops to 23. Because this is per frame, the speed depends on
				// frame rate.
				if (tug1.transform.localPosition.z < -20) {
					float upZ = (tug1.transform.localPosition.z + 0.08f);
					UnityEngine.Vector3 tempLocPos = tug1.transform.localPosition;
					tempLocPos.z = upZ;
					tug1.transform.localPosition = tempLocPos;
				}
				if (tug1.transform.localPosition.x > 23) {
					float upX = (tug1.transform.localPosition.x - 0.05f);
					UnityEngine.Vector3 tempLocPos = tug1.transform.localPosition;
					tempLocPos.x = upX;
					tug1.transform.localPosition = tempLocPos;
				}
			}
			// && binds before ||, so low speed ends the state only outside ReplayMode, while
			// distToTarg below 1 ends it in either mode.
			if ((!ReplayMode && this.rigidbody.velocity.magnitude < 0.2 || distToTarg < 1)) {
				state = ShipDriveState.PulledStraightPre;
				control.thrust = 0;
				control.steer = 0;
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
				// Unlike the earlier pushes, this block does not reset nextPtIdx. The points for
				// both tugs are appended behind whatever each trajectory still holds.
				nextPos = transform.position + 40 * transform.forward + 37 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 55 * transform.forward + 39 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 75 * transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 100 * transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 130 * transform.forward + 41 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 75 * ship.transform.forward - 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 100 * ship.transform.forward - 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = transform.position + 130 * ship.transform.forward - 42 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				tVar = ("The first tugboat will be pulling this ship from the right side.\n\n" + "The second tugboat will maneuver to a similar towing position on the left side.");
				Messanger(tVar, 10);
			}
		} else if (state == ShipDriveState.PulledStraightPre) {
			// Runs for one frame only. The state changes below whether or not tug1's trajectory
			// was empty.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "length"), 1))) {
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
				nextPos = ship.transform.position + 45 * ship.transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = ship.transform.position + 55 * ship.transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = ship.transform.position + 75 * ship.transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = ship.transform.position + 100 * ship.transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
				nextPos = ship.transform.position + 130 * ship.transform.forward + 40 * ship.transform.right;
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			}
			state = ShipDriveState.PulledStraight1;
		} else if (state == ShipDriveState.PulledStraight1) {
			// Another one-frame state: it queues one caption and moves on.
			tVar = "Tugboats move relatively slow but have powerful engines.";
			Messanger(tVar, 10);
			state = ShipDriveState.WaitForTugToPull;
		} else if (state == ShipDriveState.WaitForTugToPull) {
			UnityEngine.Vector3 tug1Pos;
			// Tug positions in the ship's local frame. z above 60 means the tug is more than 60
			// units ahead, which is when its rope is shown.
			tug1Pos = transform.InverseTransformPoint(tug1.transform.position);
			if (tug1Pos.z > 60) {
				RuntimeServices.SetProperty(tug1Sc, "showRope", true);
			}
			UnityEngine.Vector3 tug2Pos;
			tug2Pos = transform.InverseTransformPoint(tug2.transform.position);
			float pilotAngle;
			pilotAngle = (float)(UnityEngine.Vector3.Angle(transform.forward, (tug2Sc as TugboatBehavior).transform.forward));
			if (pilotAngle < 0.2 && tug2Pos.z > 60) {
				RuntimeServices.SetProperty(tug2Sc, "showRope", true);
			}
			// Waits until both tugs report Idle, then holds both fixed relative to the ship and
			// moves on.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug1Sc, "Idle")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug2Sc, "Idle"))) {
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
				RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.StayFixedRel);
				state = ShipDriveState.PulledStraight2;
				// Aim point 350 units ahead and 22 units to the left in the ship's local frame,
				// taken from this frame's pose and then kept fixed.
				RotationPoint = transform.TransformPoint(new UnityEngine.Vector3((float)-22, (float)0, (float)350));
				tVar = ("With both tugboats in place, the ship is slowly towed towards the berth.\n\n" + "Depending on the size of the ship and the layout of the port, the harbor pilot " + "may partially use the ship's engines to help the tugboats tow the ship.");
				Messanger(tVar, 18);
			}
		} else if (state == ShipDriveState.PulledStraight2) {
			TowToRotationPoint();
			// Within 20 units the ship coasts. Within 10 units it is stopped dead and the next
			// state starts.
			if ((RotationPoint - bwPos).magnitude < 20) {
				control.thrust = 0;
				control.steer = 0;
			}
			if ((RotationPoint - bwPos).magnitude < 10) {
				state = ShipDriveState.RotateToDock1;
				control.thrust = 0;
				control.steer = 0;
				// Zeroing the velocity removes leftover momentum before the tugs reposition for
				// the sideways push.
				rigidbody.velocity = new UnityEngine.Vector3((float)0, (float)0, (float)0);
			}
		} else if (state == ShipDriveState.RotateToDock1) {
			// Runs for one frame. It queues both tugs' repositioning paths around bwPos, resets
			// their nextPtIdx, raises drag and hides the ropes.
			RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.MoveTo);
			RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.MoveTo);
			nextPos = bwPos + 100 * transform.forward + 20 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos + 110 * transform.forward - 5 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos + 30 * transform.forward - 55 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 35 * transform.forward - 70 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 70 * transform.forward - 62 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 90 * transform.forward - 55 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 92 * transform.forward - 42 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			object tObj = UnityRuntimeServices.GetProperty(tug1Sc, "moveInfo");
			RuntimeServices.SetProperty(tObj, "nextPtIdx", 0);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug1Sc, "moveInfo", tObj)});
			nextPos = bwPos + 110 * transform.forward - 56 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos + 132 * transform.forward - 92 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos + 100 * transform.forward - 130 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos + 40 * transform.forward - 120 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 0 * transform.forward - 95 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 35 * transform.forward - 75 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 37 * transform.forward - 65 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			nextPos = bwPos - 41 * transform.forward - 42 * transform.right;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo"), "traj"), "Push", new object[] {nextPos}, typeof(UnityEngine.MonoBehaviour));
			object tObj2 = UnityRuntimeServices.GetProperty(tug2Sc, "moveInfo");
			RuntimeServices.SetProperty(tObj2, "nextPtIdx", 0);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(tug2Sc, "moveInfo", tObj2)});
			// Higher drag damps the hull's motion while the tugs reposition alongside.
			rigidbody.drag = 0.95f;
			state = ShipDriveState.RotateToDock2;
			tVar = ("Once the ship is near the berth, the tow cables are released and the tugboats will " + "now maneuver so they can push the boat sideways towards the berth.\n\n" + "Some ships have small engines that can produce sideways thrust; here the tugboats will carefully" + " push the ship on its side.");
			Messanger(tVar, 20);
			RuntimeServices.SetProperty(tug1Sc, "showRope", false);
			RuntimeServices.SetProperty(tug2Sc, "showRope", false);
		} else if (state == ShipDriveState.RotateToDock2) {
			// When tugboats are close, stop their movement when they are close enough
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug1Sc, "Idle")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(tug2Sc, "Idle"))) {
				RuntimeServices.SetProperty(tug1Sc, "cmdState", TugCommand.StayFixedRel);
				RuntimeServices.SetProperty(tug2Sc, "cmdState", TugCommand.StayFixedRel);
				// Starting gap to x = 71 and the current yaw. RotateToDock reads both as its
				// starting values.
				initxErr = 71 - (this.transform.position.x);
				initYaw = this.transform.eulerAngles.y;
				if (!ReplayMode) {
					// Makes the rigidbody non-kinematic outside replay.
					this.rigidbody.isKinematic = false;
				}
				state = ShipDriveState.RotateToDock3;
				tVar = ("All maneuvers involving multiple tugboats require careful coordination. " + "It is the responsibility of the harbor pilot to coordinate the movement of " + "the tugboats and ensure the ship is moved as necessary.\n\nIt takes years of " + "experience to master the process, but it is always a stressful job.");
				Messanger(tVar, 20);
			}
		} else if (state == ShipDriveState.RotateToDock3) {
			RotateToDock();
			// RotateToDock3 ends once less than 0.1 units remain to x = 71. The step never
			// overshoots by more than one frame's step.
			if ((71 - this.transform.position.x) < 0.1) {
				state = ShipDriveState.RotateToDock4;
			}
		} else if (state == ShipDriveState.RotateToDock4) {
			tVar = ("When the ship is near enough, ropes can be used to fine tune its placement" + " and secure it to eliminate any movement during loading and unloading.\n\n" + "The ship is now docked.  A port specialist will now board in order to " + "negotiate the logistics of the unloading and loading process.");
			Messanger(tVar, 15);
			state = ShipDriveState.RotateToDock5;
			tVar = "This demonstration is now completed!";
			// A 9999-second duration keeps this last caption at the head of the queue for the rest
			// of the run.
			Messanger(tVar, 9999);
		} else if (state == ShipDriveState.RotateToDock5) {
			// Setting timeScale to 0 every frame keeps the finished scene frozen.
			UnityEngine.Time.timeScale = (float)0;
		} else {
			// Reached by any state not handled above. The Gas axis from -1 to 1 maps inversely
			// onto thrust: -1 gives 1200, 0 gives 600 and 1 gives 0.
			control.thrust = 1200 * (1 - ((UnityEngine.Input.GetAxis("Gas") + 1) * 0.5f));
			control.steer = 4500 * UnityEngine.Input.GetAxis("Steer");
		}
		// Force along the ship's local z and torque about its local y, both taken from this
		// frame's control values.
		if (!ReplayMode) {
			ship.rigidbody.AddRelativeForce(0f, 0f, (float)control.thrust);
			ship.rigidbody.AddRelativeTorque(0f, (float)control.steer, 0f);
		}
	}
	/// <summary>
	/// Holds the hull at height 32 with four independent PID loops at the corners. Each loop
	/// applies an upward force there, so pitch and roll are corrected along with height.
	/// </summary>
	public virtual void FixedUpdate() {
		if (ReplayMode) return;
		// Writes the current state to the recorder every physics step so a replay can follow the
		// same sequence. RecordScript is only set if a "WriterGO" object exists; without one
		// nothing is recorded.
		if (RecordScript != null) {
			RuntimeServices.SetProperty(RecordScript, "State", state);
		}
		// Four lift points in the ship's local frame: front right, front left, rear right and rear
		// left, at x ±16 and z 50 or -40, converted to world positions each step.
		UnityScript.Lang.Array pontPos = new UnityScript.Lang.Array(new object[] {ship.transform.TransformPoint(new UnityEngine.Vector3((float)16, (float)0, (float)50)), ship.transform.TransformPoint(new UnityEngine.Vector3((float)-16, (float)0, (float)50)), ship.transform.TransformPoint(new UnityEngine.Vector3((float)16, (float)0, (float)-40)), ship.transform.TransformPoint(new UnityEngine.Vector3((float)-16, (float)0, (float)-40))});
		double err;
		err = 0;
		double derr;
		derr = 0;
		// Proportional gain of 1.5 times the ship's mass, so the response scales with the ship's
		// weight. The derivative gain kP is a fixed 12.
		float C = 6 * (0.25f * ship.rigidbody.mass);
		float kP = 12;
		double fx;
		fx = 0;
		int i;
		for (i = 0; i < 4; i++) {
			// Positive when a corner is below height 32, so the force pushes it up.
			err = System.Convert.ToDouble(RuntimeServices.InvokeBinaryOperator("op_Subtraction", 32, UnityRuntimeServices.GetProperty(pontPos[i], "y")));
			RuntimeServices.SetSlice(this, "integ", new object[] {i, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(this, "integ", new object[] {i}), err * UnityEngine.Time.fixedDeltaTime)});
			// prev_err starts at zero, so on the first step derr equals err divided by
			// fixedDeltaTime.
			derr = System.Convert.ToDouble(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Subtraction", err, RuntimeServices.GetSlice(this, "prev_err", new object[] {i})), UnityEngine.Time.fixedDeltaTime));
			RuntimeServices.SetSlice(this, "prev_err", new object[] {i, err});
			// Example with mass 1000 and a corner 0.5 below target on its first step: the P term
			// is 1500 × 0.5 = 750. The integral term is 25 × 0.5 × fixedDeltaTime at a front
			// corner. The derivative term is 12 × 0.5 / fixedDeltaTime.
			fx = System.Convert.ToDouble(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", C * err, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(this, "kI", new object[] {i}), RuntimeServices.GetSlice(this, "integ", new object[] {i}))), kP * derr));
			ship.rigidbody.AddForceAtPosition(new UnityEngine.Vector3((float)0, (float)fx, (float)0), (UnityEngine.Vector3)pontPos[i]);
		}
	}
	/// <summary>
	/// Draws the start panel while state is Prompt, two fixed button columns for the camera, and
	/// the caption at the head of messageQueue.
	/// </summary>
	public virtual void OnGUI() {
		// Starts from the default skin. theSkin is applied only around the start panel and the
		// caption, then cleared again.
		UnityEngine.GUI.skin = ((UnityEngine.GUISkin)null);
		int Title_W = 0;
		int Title_H = 0;
		int fac = 0;
		int divFac = 0;
		string infoText;
		infoText = string.Empty;
		if (state == ShipDriveState.Prompt) {
			infoText = ("This simulation sequence demonstrates the arrival and berthing of " + "a container ship at a port.  While the simulation is running use the " + "buttons on the upper left corner to control your viewpoint.\n\n" + "Once you select the 'Origin', hold down the Shift button while moving the mouse to change the viewport.");
			// A 500 by 300 group centered horizontally and placed 200 above the vertical middle of
			// the screen.
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 250), (float)(UnityEngine.Screen.height / 2 - 200), (float)500, (float)300));
			UnityEngine.GUI.skin = theSkin;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)5, (float)5, (float)440, (float)190), infoText);
			// This button is the only way out of Prompt: it sets the Start state and resumes time.
			if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)5, (float)200, (float)390, (float)100), "Start")) {
				state = ShipDriveState.Start;
				UnityEngine.Time.timeScale = (float)1;
			}
			UnityEngine.GUI.skin = ((UnityEngine.GUISkin)null);
			UnityEngine.GUI.EndGroup();
		}
		Title_W = 130;
		Title_H = 160;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)8, (float)5, (float)Title_W, (float)Title_H));
		UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)Title_W, (float)Title_H), "Camera Origin");
		divFac = 5;
		fac = 1;
		// Rows are spaced with integer division: fac × 160 / 6 gives y = 26, 53, 80, 106 and 133
		// for fac 1 to 5, and each row is 160 / 5 - 2 = 30 high.
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		// Origin buttons turn off the look-at script, turn on orbiting, and set the orbit target
		// and distance: 100 for the ship, 15 for the cranes and 30 for each tug.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Ship")) {
			RuntimeServices.SetProperty(camScLook, "enabled", false);
			RuntimeServices.SetProperty(camScOrbit, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "target", transform);
			RuntimeServices.SetProperty(camScOrbit, "distance", (float)100);
		}
		UnityEngine.GUI.EndGroup();
		fac = 2;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Cranes")) {
			RuntimeServices.SetProperty(camScLook, "enabled", false);
			RuntimeServices.SetProperty(camScOrbit, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "target", theCraneLoc.transform);
			RuntimeServices.SetProperty(camScOrbit, "distance", (float)15);
		}
		UnityEngine.GUI.EndGroup();
		fac = 3;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Tugboat 1")) {
			RuntimeServices.SetProperty(camScLook, "enabled", false);
			RuntimeServices.SetProperty(camScOrbit, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "target", tug1.transform);
			RuntimeServices.SetProperty(camScOrbit, "distance", (float)30);
		}
		UnityEngine.GUI.EndGroup();
		fac = 4;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Tugboat 2")) {
			RuntimeServices.SetProperty(camScLook, "enabled", false);
			RuntimeServices.SetProperty(camScOrbit, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "target", tug2.transform);
			RuntimeServices.SetProperty(camScOrbit, "distance", (float)30);
		}
		UnityEngine.GUI.EndGroup();
		fac = 5;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "TopView")) {
			RuntimeServices.SetProperty(camScLook, "enabled", false);
			RuntimeServices.SetProperty(camScOrbit, "enabled", false);
			// Turns off both camera scripts and puts the camera at a fixed point, pitched 90
			// degrees so it looks straight down.
			theCam.transform.position = new UnityEngine.Vector3((float)5, (float)200, (float)530);
			theCam.transform.eulerAngles = new UnityEngine.Vector3((float)90, (float)0, (float)0);
		}
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(10 + Title_W), (float)5, (float)Title_W, (float)Title_H));
		UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)Title_W, (float)Title_H), "Camera Direction");
		divFac = 5;
		fac = 1;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		// Direction buttons do the opposite: look-at on, orbit off, so the camera stays where it
		// is and only turns to follow the target.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Ship")) {
			RuntimeServices.SetProperty(camScLook, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "enabled", false);
			RuntimeServices.SetProperty(camScLook, "target", transform);
		}
		UnityEngine.GUI.EndGroup();
		fac = 2;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Tugboat 1")) {
			RuntimeServices.SetProperty(camScLook, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "enabled", false);
			RuntimeServices.SetProperty(camScLook, "target", tug1.transform);
		}
		UnityEngine.GUI.EndGroup();
		fac = 3;
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)5, (float)(fac * Title_H / (divFac + 1)), (float)(Title_W - 5), (float)((float)Title_H / divFac - 2)));
		if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)5, (float)(Title_W - 15), (float)20), "Tugboat 2")) {
			RuntimeServices.SetProperty(camScLook, "enabled", true);
			RuntimeServices.SetProperty(camScOrbit, "enabled", false);
			RuntimeServices.SetProperty(camScLook, "target", tug2.transform);
		}
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.EndGroup();
		// Captions queued before Start stay waiting here and begin playing only once the sequence
		// runs.
		if (state == ShipDriveState.Prompt) {
			return;
		}
		// Message display --------
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(messageQueue, "length"), 0))) {
			// Only the head entry is drawn. The entries behind it wait their turn.
			object tMessage = RuntimeServices.GetSlice(this, "messageQueue", new object[] {0});
			// OnGUI can run several times per frame, so startTime is set only the first time the
			// entry is seen.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(tMessage, "active"), false)) {
				RuntimeServices.SetProperty(tMessage, "active", true);
				RuntimeServices.SetProperty(tMessage, "startTime", UnityEngine.Time.realtimeSinceStartup);
			}
			// realtimeSinceStartup ignores timeScale, so captions still expire while time is
			// frozen at the end.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityEngine.Time.realtimeSinceStartup, UnityRuntimeServices.GetProperty(tMessage, "startTime")), UnityRuntimeServices.GetProperty(tMessage, "duration")))) {
				UnityEngine.GUI.skin = theSkin;
				UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] {new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 175), (float)15, (float)350, (float)200), UnityRuntimeServices.GetProperty(tMessage, "text")}, typeof(UnityEngine.MonoBehaviour));
				UnityEngine.GUI.skin = ((UnityEngine.GUISkin)null);
			} else {
				// Removes the expired head entry. The next caption starts its own timer on a later
				// OnGUI call.
				UnityRuntimeServices.Invoke(messageQueue, "Shift", new object[] {}, typeof(UnityEngine.MonoBehaviour));
			}
		}
	}
}
