/*
 * Moves its object forward along its local z axis at 2 units per second, scaled by frame time.
 */
using UnityEngine;

[System.Serializable]
public class automove : MonoBehaviour
{
    public void Update()
    {
        transform.Translate(0,0,2*Time.deltaTime);
    }
}
