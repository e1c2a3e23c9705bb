/*
 * Serializable enum of seven high-level steps, numbered 0 to 6 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum HighLevelStates
{
    YardPickup,
    CraneDrop,
    MoveToTruck,
    CrankPickup,
    YardDrop,
    PickUpFromTruck,
    Park,
}
