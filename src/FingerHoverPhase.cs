/*
 * Hover phases for a finger: none, entering or leaving a target.
 */
using UnityEngine;

public enum FingerHoverPhase
{
    None,
    Enter,
    Exit
}
