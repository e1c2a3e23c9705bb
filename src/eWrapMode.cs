/*
 * Two wrap modes, with ONCE as 0 and LOOP as 1.
 */
using UnityEngine;

[System.Serializable]
public enum eWrapMode
{
    ONCE,
    LOOP,
}
