using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera, whose parent is the camera rig in which the headset moves it.
/// </summary>
public class ResetView : MonoBehaviour
{
    void Start()
    {
        Recenter();
    }

    /// <summary>
    /// Waits one frame, as the headset's pose is not known on the first one.
    /// </summary>
    public IEnumerator CallRecenter()
    {
        yield return null;
        Recenter();
    }

    /// <summary>
    /// Turns and moves the rig so that the camera stands above the world origin, at its height,
    /// looking along +z.
    /// </summary>
    void Recenter()
    {
        Transform rig = transform.parent;
        rig.RotateAround(transform.position, Vector3.up, -transform.eulerAngles.y);
        rig.position = rig.position - new Vector3(transform.position.x, 0, transform.position.z);
    }
}
