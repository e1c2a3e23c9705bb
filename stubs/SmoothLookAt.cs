// Replacement for the stock SmoothLookAt camera script, which comes from outside the project: while
// enabled with a target, it turns the camera smoothly toward it.
using UnityEngine;

/// <summary>
/// Turns the camera toward target, a little each frame of scaled time.
/// </summary>
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6;

    public void LateUpdate()
    {
        if (target)
        {
            Quaternion toward = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, toward, Time.deltaTime * damping);
        }
    }
}
