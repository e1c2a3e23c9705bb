/*
 * Serializable enum of screen pages, with None as the default value 0.
 */
using UnityEngine;

[System.Serializable]
public enum Page
{
    None,
    Main,
    Options,
    Instructions,
    GameOver,
}
