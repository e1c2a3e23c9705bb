/*
 * Records the poses of Ship, Tug1 and Tug2 every physics step to sequence.txt, one line per step
 * in the 23-field layout aaJS_Reader parses. Start opens the file, FixedUpdate appends a line, and
 * OnDestroy closes it, so lines still in the buffer reach the file when the object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class aaJS_Writer : MonoBehaviour
{
    public Transform Ship;
    public Transform Tug1;
    public Transform Tug2;
    private System.IO.StreamWriter theFile;
    /// <summary>
    /// Written as the second field of each line; Start sets it to -1.
    /// </summary>
    public int State;
    public void Start()
    {
        State = -1;
        // Relative path, so the file lands in the current working directory and an existing one is
        // overwritten.
        theFile = new System.IO.StreamWriter("sequence.txt");
    }
    public void Update()
    {
    }
    public void FixedUpdate()
    {
        // The space inside each format string is literal, so every number is followed by a space,
        // the last included; time keeps two decimals, positions three and rotations six, so a time
        // of 1.5 becomes "1.5 ".
        var line = Time.time.ToString("0.## ") + State + " ";
        line += Ship.position.x.ToString("0.### ") + Ship.position.y.ToString("0.### ") + Ship.position.z.ToString("0.### ");
        line += Ship.rotation.x.ToString("0.###### ") + Ship.rotation.y.ToString("0.###### ") + Ship.rotation.z.ToString("0.###### ") + Ship.rotation.w.ToString("0.###### ");

        line += Tug1.position.x.ToString("0.### ") + Tug1.position.y.ToString("0.### ") + Tug1.position.z.ToString("0.### ");
        line += Tug1.rotation.x.ToString("0.###### ") + Tug1.rotation.y.ToString("0.###### ") + Tug1.rotation.z.ToString("0.###### ") + Tug1.rotation.w.ToString("0.###### ");

        line += Tug2.position.x.ToString("0.### ") + Tug2.position.y.ToString("0.### ") + Tug2.position.z.ToString("0.### ");
        line += Tug2.rotation.x.ToString("0.###### ") + Tug2.rotation.y.ToString("0.###### ") + Tug2.rotation.z.ToString("0.###### ") + Tug2.rotation.w.ToString("0.###### ");
        theFile.WriteLine(line);
    }
    public void OnDestroy()
    {
        print("Closing file");
        theFile.Close();
    }
}
