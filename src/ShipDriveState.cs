/*
 * Ship drive stages; aaJS_Reader casts recorded integers to this type, so declaration order fixes
 * each number and Prompt is 0.
 */
using UnityEngine;

[System.Serializable]
public enum ShipDriveState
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
