/*
 * A tappable button. A touch that begins on it takes input focus and shows sprites[1]; sliding off
 * drops focus and shows sprites[0]. Only a touch that ends while the button still holds focus
 * raises Pressed, and handlers run after the button is already back up.
 */
using UnityEngine;

public class ButtonController : InputBase
{
    public Sprite[] sprites;
    public event Callback Pressed;

    public void Init()
    {
        collider2D.enabled = true;
        ButtonUp();
    }

    public void ButtonUp()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[0];
    }

    public void OnButtonPress()
    {
        if (Pressed != null)
        {
            Pressed();
        }
    }

    public override bool OnTouchDown(Vector2 point)
    {
        focus = true;
        InputManager.Instance.SetFocus(this);
        GetComponent<SpriteRenderer>().sprite = sprites[1];
        return true;
    }

    public override bool OnTouchUp(Vector2 point)
    {
        if (focus)
        {
            OnTouchExit(point);
            OnButtonPress();
        }
        return true;
    }

    public override bool OnTouchExit(Vector2 point)
    {
        focus = false;
        InputManager.Instance.RemoveFocus(this);
        ButtonUp();
        return true;
    }
}
