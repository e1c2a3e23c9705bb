/*
 * Serializable enum of thirteen straddle operation steps, numbered 0 to 12 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum StraddleOpStates
{
    Load_FindCont,	
	MoveToPoint,
	PickUpContainer,
	Drop_On_Truck,
	Load_MoveToDest,
	Load_DropContainer,
	AlignAtPoint,
	MoveToExit,
	NetworkMove,
	MoveToCrane,
	Transition,
	Idle, 	
	AlignAtTruck,
}
