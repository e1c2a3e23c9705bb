/*
 * Tug states with DriveOnSide fixed at 0, so DriveOnSide1 is 1 and DriveOnSide2 is 2.
 */
using UnityEngine;

[System.Serializable]
public enum TugState
{
    DriveOnSide = 0, 
    DriveOnSide1, 
    DriveOnSide2, 
}
