/*
 * Serializable enum of three end-point modes; AUTO is 0, the default.
 */
using UnityEngine;

[System.Serializable]
public enum eEndPointsMode
{
    AUTO,
    AUTOCLOSED,
    EXPLICIT,
}
