/*
 * Reads only the first touch each frame. Began goes to the InputBase under the point, which may
 * take focus; Moved off the focused collider sends OnTouchExit; Ended goes to the focused object.
 * One object holds focus at a time, and RemoveFocus clears it only for its holder.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
    private InputBase focused;

    private void Awake()
    {
        Instance = this;
    }

    public Vector2 GetTouchPosition()
    {
        // Only valid while a touch exists.
        return Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
    }

    public void SetFocus(InputBase input)
    {
        focused = input;
    }

    public void RemoveFocus(InputBase input)
    {
        if (focused == input)
        {
            focused = null;
        }
    }

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        var phase = Input.GetTouch(0).phase;
        var point = GetTouchPosition();
        var hit = Physics2D.OverlapPoint(point);
        if (phase == TouchPhase.Began && hit?.GetComponent<InputBase>() != null)
        {
            hit.GetComponent<InputBase>().OnTouchDown(point);
        }
        else if (phase == TouchPhase.Moved && focused != null && hit != focused.collider2D)
        {
            focused.OnTouchExit(point);
        }
        else if (phase == TouchPhase.Ended && focused != null)
        {
            focused.OnTouchUp(point);
        }
    }
}
