/*
 * Pins the object to a main-camera viewport point, e.g. (1, 1) for the top right, keeping its z.
 */
using UnityEngine;

public class Alignment : MonoBehaviour
{
    public Vector2 viewportPoint;

    public void SetAlignment()
    {
        var point = Camera.main.ViewportToWorldPoint(viewportPoint);
        transform.position = new Vector3(point.x, point.y, transform.position.z);
    }
}
