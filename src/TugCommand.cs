/*
 * Serializable enum of seven tug commands, with Idle first as the default 0.
 */
using UnityEngine;

[System.Serializable]
public enum TugCommand { 
    Idle, 
    DriveOnRightSide, 
    DriveOnLeftSide, 
    MoveTo, 
    StayFixedRel, 
    Kinematic, 
    Nothing,
}
