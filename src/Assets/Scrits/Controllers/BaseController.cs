/*
 * GameManager drives these layouts: Init on show, Process each frame, Release on hide.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Release()
    {
    }

    public virtual void Process()
    {
    }
}
