/*
 * Serializable enum of crane steps: three unprefixed members, then eight Load_ and nine Unload_
 * members, numbered 0 to 19 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum CraneOpStates
{
    Start,
    Shift,
    WaitForNoVehicles,
    Load_FindCont,
    Load_PickCont,
    Load_RaiseAfterPickup,
    Load_MoveOntoShip,
    Load_MoveOntopOfTarget,
    Load_LowerOntoShip,
    Load_RaiseAfterDropping,
    Load_MoveBackToLand,
    Unload_HomePos,
    Unload_MoveOntoShip,
    Unload_MoveOntopOfTarget,
    Unload_LowerOntoShip,
    Unload_RaiseAfterPickup,
    Unload_MoveBackToLand,
    Unload_MoveOverEmptyRow,
    Unload_LowerToGround,
    Unload_RaiseAfterDropof,
}
