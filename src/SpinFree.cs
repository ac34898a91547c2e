/*
 * Rotates this object, or its parent, about the vertical axis at speed degrees per second, scaled
 * by a direction factor. Whenever that factor is below 1, it climbs back toward 1, so a lowered or
 * reversed spin eases back to full speed.
 */
using UnityEngine;

public class SpinFree : MonoBehaviour
{
    public float speed = 10;

    [Tooltip("Spin: Yes or No")]
    public bool spin;
    [Tooltip("Spin the parent object instead of the object this script is attached to")]
    public bool spinParent;
    [HideInInspector]
    public bool clockwise = true;

    [HideInInspector]
    public float direction = 1f;
    [HideInInspector]
    public float directionChangeSpeed = 2f;

    /// <summary>
    /// With directionChangeSpeed at 2, direction rises one unit per second, so -1 reaches 1 in two
    /// seconds. The last step can land slightly above 1.
    /// </summary>
    void Update()
    {
        //Time between direction changes
        if (direction < 1) direction = direction + Time.deltaTime / (directionChangeSpeed / 2);

        //Spin everything
        if (spin)
        {
            // clockwise only picks the sign of the axis. A negative direction also reverses the
            // spin.
            if (clockwise)
            {
                // Spinning the parent requires this object to have one.
                if (spinParent)
                {
                    transform.parent.Rotate(Vector3.up, speed * direction * Time.deltaTime); //Spin the parent
                }
                else
                {
                    transform.Rotate(Vector3.up, speed * direction * Time.deltaTime);
                }
            }
            else //Counter-Clockwise
            {
                if (spinParent)
                {
                    transform.parent.Rotate(-Vector3.up, speed * direction * Time.deltaTime); //Spin the parent
                }
                else
                {
                    transform.Rotate(-Vector3.up, speed * direction * Time.deltaTime);
                }
            }
        }
    }
}
