using UnityEngine;

/// <summary>
/// The ship's engine and rudder settings: forward thrust and turning torque, set by ShipAutoDrive
/// each frame.
/// </summary>
[System.Serializable]
public class ShipControls : MonoBehaviour
{
    public float thrust;
    public float steer;
}
