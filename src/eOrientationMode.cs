/*
 * Two orientation modes, with NODE as 0 and TANGENT as 1.
 */
using UnityEngine;

[System.Serializable]
public enum eOrientationMode
{
    NODE,
    TANGENT,
}
