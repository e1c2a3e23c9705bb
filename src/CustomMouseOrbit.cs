using UnityEngine;

/// <summary>
/// Keeps the camera at distance from target at the orbit angles x (yaw) and y (pitch), looking at
/// it. Moving the mouse with shift held turns the orbit.
/// </summary>
[System.Serializable]
public class CustomMouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float x;
    public float y;

    public void LateUpdate()
    {
        if (!target)
            return;
        if (Input.GetKey("left shift") || Input.GetKey("right shift"))
        {
            x += Input.GetAxis("Mouse X");
            y -= Input.GetAxis("Mouse Y");
        }
        Quaternion orbit = Quaternion.Euler(y, x, 0);
        transform.rotation = orbit;
        transform.position = target.position - distance * (orbit * Vector3.forward);
    }
}
