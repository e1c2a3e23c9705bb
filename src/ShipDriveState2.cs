/*
 * Same members in the same order as ShipDriveState, so equal integers name equal stages in both.
 */
using UnityEngine;

[System.Serializable]
public enum ShipDriveState2
{
    Prompt,
    Start,
    DriveToOuterRing,
    WaitForHarborPilot,
    PulledStraightPre,
    WaitForTugToPull,
    PulledStraight1,
    PulledStraight2,
    RotateToDock1,
    RotateToDock2,
    RotateToDock3,
    RotateToDock4,
    RotateToDock5,
    Tugboat,
}
