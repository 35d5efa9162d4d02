/*
 * Makes a puzzle piece draggable. Touch down captures it and disables the other pieces. While
 * captured, process moves it under the touch each frame and snaps it in once it comes within
 * minDeviation of its parent placeholder's origin. Touch up releases it, clamps its height and
 * pushes it away from the pause button. Its sorting order is 6 while dragged, 2 after a drop and 0
 * once placed.
 */
using UnityEngine;

public class PuzzleItemController : InputBase
{
    public Transform placeholder;
    public SpriteRenderer spriteRenderer { get; private set; }
    public bool isCaptured { get; set; }
    public bool isPlaced { get; private set; }
    /// <summary>
    /// Compared with |x| + |y| of the local position. A local offset of (0.3, 0.3) sums to 0.6 and
    /// snaps in; (0.5, 0.3) sums to 0.8 and does not.
    /// </summary>
    private float minDeviation = 0.7f;
    /// <summary>
    /// Shared by all pieces. Each drop lowers it by 0.001, so the latest dropped piece gets a
    /// smaller z than every earlier drop.
    /// </summary>
    public static float lastZ = 0;

    public void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    

    private void chekForPlaced()
    {
        if (Mathf.Abs(transform.localPosition.x) + Mathf.Abs(transform.localPosition.y) < minDeviation)
        {
            transform.localPosition = new Vector3(0, 0, 0);
            isPlaced = true;
            AudioController.PlayStream(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.Environment), PlaygroundController.Instance.constructionSounds[Random.Range(0, PlaygroundController.Instance.constructionSounds.Count)], false);
            // The count rises before checkForWin, so the last placement triggers the win.
            PlaygroundController.Instance.puzzle.completedPieces++;
            // Once placed, the collider is turned off and the capture cleared, so the piece cannot
            // be dragged or counted again.
            collider2D.enabled = false;
            isCaptured = false;
            PlaygroundController.Instance.puzzle.enableAllColliders();
            spriteRenderer.sortingOrder = 0;
            PlaygroundController.Instance.puzzle.checkForWin();
            // A hidden piece, if any remain, takes the freed shown placeholder.
            if (PlaygroundController.Instance.puzzle.hiddenPieces.Count != 0)
            {
                PlaygroundController.Instance.puzzle.showNextItem(this);
            }
        }
    }

    public override bool OnTouchDown(Vector2 point)
    {
        focus = true;
        InputManager.Instance.SetFocus(GetComponent<InputBase>());
        PlaygroundController.Instance.puzzle.disableAllCollidersExept(this);
        isCaptured = true;
        spriteRenderer.sortingOrder = 6;
        return true;
    }

    public override bool OnTouchUp(Vector2 point)
    {
        if (focus)
        {
            focus = false;
            InputManager.Instance.RemoveFocus(GetComponent<InputBase>());
            PlaygroundController.Instance.puzzle.enableAllColliders();
            isCaptured = false;
            lastZ -= 0.001f;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, lastZ);
            // Vertical clamp on drop: y at or above 3.8 becomes 3.5, and y at or below -4.5
            // becomes -4.
            if (transform.position.y >= 3.8f)
            {
                transform.position = new Vector3(transform.position.x, 3.5f, transform.position.z);
            }
            else if (transform.position.y <= -4.5f)
            {
                transform.position = new Vector3(transform.position.x,-4f, transform.position.z);
               
            }
            // A piece dropped within 1.5 units of the pause button goes back to the pieces group
            // position, keeping its z.
            if (Vector3.Distance(transform.position, PlaygroundController.Instance.pauseButton.transform.position) < 1.5f)
            {
                transform.position = new Vector3(PlaygroundController.Instance.puzzle.piecesGroup.transform.position.x, PlaygroundController.Instance.puzzle.piecesGroup.transform.position.y, transform.position.z);
            }
            spriteRenderer.sortingOrder = 2;
        }
        return true;
    }

    public override bool OnTouchExit(Vector2 point)
    {
        isCaptured = false;
        return true;
    }

    public void process()
    {

        if (isCaptured)
        {
            // Only x and y follow the touch; z keeps the depth assigned on the last drop.
            transform.position = new Vector3(InputManager.Instance.GetTouchPosition().x, InputManager.Instance.GetTouchPosition().y, transform.position.z);
            chekForPlaced();
        }
    }


}
