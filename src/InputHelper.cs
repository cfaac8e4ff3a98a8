/*
 * In Start, logging handlers are hooked to the tap and drag recognizers on this object. Each
 * handler logs the selected object's name and the point where the gesture's 3D raycast hit.
 * Gestures with no selection are ignored.
 */
using UnityEngine;

[RequireComponent (typeof (TapRecognizer))]
public class InputHelper : MonoBehaviour {
    void Start () {
        var tap = GetComponent<TapRecognizer>();
        tap.OnGesture += Tap_Gesture;

        // Only TapRecognizer is added by RequireComponent, so a DragRecognizer must also be on
        // this object before Start runs.
        var drag = GetComponent<DragRecognizer>();
        drag.OnGesture += Drag_Gesture;
    }

    void Tap_Gesture(TapGesture e) {
        var target = e.Selection;
        if (null != target) {
            Vector3 worldPos;

            var btnRay = e.Raycast;
            worldPos = btnRay.Hit3D.point;
            
            Debug.Log (target.name + " pos:" + worldPos);
        }
    }

    void Drag_Gesture(DragGesture e) {
        var target = e.Selection;
        if (null != target) {
            Vector3 worldPos;

            var btnRay = e.Raycast;
            worldPos = btnRay.Hit3D.point;
            
            Debug.Log ("drag:" + target.name + " pos:" + worldPos);
        }
    }
}
