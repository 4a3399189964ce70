using UnityEngine;

/// <summary>
/// The weapon's aim line: while lr is on, it runs from the weapon along its aim for length units.
/// </summary>
public class Laser : MonoBehaviour {
    /// <summary>
    /// The weapon's own LineRenderer.
    /// </summary>
    public LineRenderer lr;
    public float length;

    void Update () {
        if (lr.enabled)
        {
            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, transform.position + transform.up * length);
        }
    }
}
