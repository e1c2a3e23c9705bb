using UnityEngine;

[System.Serializable]
public class returntomenu : MonoBehaviour {

	// Update is called once per frame
	public void Update()
    {
        // Escape goes to scene index 1 in the build settings.
        if (Input.GetKeyUp("escape"))
            Application.LoadLevel(1);
	}
}
