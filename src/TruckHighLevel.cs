/*
 * Serializable enum of five truck goals, numbered 0 to 4; MoveToLoad is the default.
 */
using UnityEngine;

[System.Serializable]
public enum TruckHighLevel
{
    MoveToLoad,
    WaitForContainer,
    MoveToExit,
    MoveToCrane,
    Idle,
}
