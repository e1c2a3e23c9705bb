/*
 * Three-value task status; NoTask is 0, the default for unset fields.
 */
using UnityEngine;

[System.Serializable]
public enum TaskStatus
{
    NoTask,
    InProgress,
    Done,
}
