/*
 * Serializable enum of three sub-pages, numbered 0 to 2 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum ISubPage
{
    Instructions,
    Keyboard,
    Joystick,
}
