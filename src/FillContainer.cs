using UnityEngine;

/// <summary>
/// Loads the ship's deck with containers: blank placeholder objects, children of the ship, in rows
/// within the hull.
/// </summary>
[System.Serializable]
public class FillContainer : MonoBehaviour
{
    public void Fill()
    {
        // The hull reaches 16 either side and from 40 aft to 50 forward (ShipAutoDrive's buoyancy
        // corners); a container takes 2.5 across and 6.1 along.
        for (int row = 0; row < 12; row++)
        {
            for (int bay = 0; bay < 14; bay++)
            {
                GameObject box = new GameObject("Container");
                box.transform.position = transform.TransformPoint(new Vector3(-13.75f + 2.5f * row, 2, -36.5f + 6.1f * bay));
                box.transform.rotation = transform.rotation;
                box.transform.parent = transform;
            }
        }
    }
}
