/*
 * A component that only holds a public Animator reference.
 */
using UnityEngine;

public class CharacterAnimatorController : MonoBehaviour
{
    public Animator animator;
}
