/*
 * Touch targets for InputManager; focus marks the one holding the touch.
 */
using UnityEngine;

public abstract class InputBase : MonoBehaviour
{
    protected bool focus;

    public abstract bool OnTouchDown(Vector2 point);

    public abstract bool OnTouchUp(Vector2 point);

    public abstract bool OnTouchExit(Vector2 point);
}
