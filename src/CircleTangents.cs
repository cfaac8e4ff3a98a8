/*
 * An internal class with no members, so it holds no state or behavior.
 */
using UnityEngine;

internal class CircleTangents
{
}
