/*
 * Three truck operation states; NetworkMove is 0 and so the default value.
 */
using UnityEngine;

[System.Serializable]
public enum TruckOpStates
{
    NetworkMove,
	Transition,
	Idle,
}
