using UnityEngine;

/// <summary>
/// A tugboat under the ship scripts' commands: MoveTo sails it through the waypoints pushed onto
/// moveInfo.traj, StayFixedRel holds it in place relative to the ship.
/// </summary>
[System.Serializable]
public class TugboatBehavior : MonoBehaviour
{
    /// <summary>
    /// The waypoint path and the index of the next point to reach.
    /// </summary>
    [System.Serializable]
    public struct MoveInfo
    {
        public UnityScript.Lang.Array traj;
        public int nextPtIdx;
    }

    public MoveInfo moveInfo;
    public Transform ship;
    public float speed = 10;
    public bool showRope;
    private TugCommand command;

    public TugboatBehavior()
    {
        moveInfo.traj = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// StayFixedRel makes the tug a child of the ship, so it moves with it and its localPosition is
    /// in the ship's frame; any other command lets it go.
    /// </summary>
    public TugCommand cmdState
    {
        get { return command; }
        set
        {
            command = value;
            Transform holder = value == TugCommand.StayFixedRel ? ship : null;
            if (transform.parent != holder)
                transform.parent = holder;
        }
    }

    /// <summary>
    /// True unless the tug is sailing a MoveTo path.
    /// </summary>
    public bool Idle
    {
        get { return command != TugCommand.MoveTo || moveInfo.traj.length < 1; }
    }

    public void FixedUpdate()
    {
        float step = speed * Time.deltaTime;
        while (!Idle)
        {
            if (moveInfo.nextPtIdx >= moveInfo.traj.length)
            {
                // Past the last point: the path is used up.
                moveInfo.traj = new UnityScript.Lang.Array();
                moveInfo.nextPtIdx = 0;
                return;
            }
            Vector3 toPoint = (Vector3)moveInfo.traj[moveInfo.nextPtIdx] - transform.position;
            float dist = toPoint.magnitude;
            if (dist > 0)
                transform.rotation = Quaternion.LookRotation(toPoint);
            if (dist > step)
            {
                transform.position += toPoint * (step / dist);
                return;
            }
            transform.position += toPoint;
            step -= dist;
            moveInfo.nextPtIdx++;
        }
    }
}
