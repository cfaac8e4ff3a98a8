/*
 * Serializable group of a hand's objects and its depth tween for the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class MyFinger
{
    public GameObject hand;
    public GameObject finger;
    public GameObject fingerPoint;
    public TweenPosition depthTween;
}
