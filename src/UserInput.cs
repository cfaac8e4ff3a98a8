/*
 * Turns touches into the static horizontalFactor and clampFactor. While finger 0 is down, each
 * frame pushes both factors toward the side of a reference screen x, clamped to [-1, 1] and [-4,
 * 4]. Without touches both ease back toward zero. The reference is the screen centre, a boat
 * screen x frozen at finger-down, or the live boat screen x, depending on
 * CameraController.clampPosX and the finger state. The finger-up handler decides whether the
 * finger-down handler is subscribed.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(ScreenRaycaster))]
[RequireComponent(typeof(TapRecognizer))]
[RequireComponent(typeof(ScreenRaycaster))]
[RequireComponent(typeof(DragRecognizer))]
[RequireComponent(typeof(FingerDownDetector))]
[RequireComponent(typeof(FingerUpDetector))]

public class UserInput : MonoBehaviour
{
    public Transform boat;

    /// <summary>
    /// Both factors are static, so every UserInput instance shares them.
    /// </summary>
    [Tooltip("水平方向移动系数  最左为-1，最右为1")]
    public static float horizontalFactor;

    [Tooltip("加速度增量")]
    public float accelerationInterval = 0.1f;

    [Tooltip("衰退率")]
    public float recessionRate = 0.1f;

    [Tooltip("clampFactor衰退率")]
    public float clampRecessionRate = 0.025f;

    [Tooltip("是否检测屏幕左右的点击")]
    public bool getHorizontalInput = true;

    public static float clampFactor;

    [HideInInspector]
    public TapRecognizer tapRecognizer;

    [HideInInspector]
    public DragRecognizer dragRecognizer;

    [HideInInspector]
    public FingerDownDetector fingerDown;

    [HideInInspector]
    public FingerUpDetector fingerUp;

    bool atStartZone = false;
    bool isFingerDown;

    float lastPosX;

    void Awake()
    {
        if (!boat)
        {
            // Without an assigned boat, a scene object named "Boat" must exist.
            boat = GameObject.Find("Boat").transform;
        }
        tapRecognizer = GetComponent<TapRecognizer>();
        dragRecognizer = GetComponent<DragRecognizer>();
        fingerDown = GetComponent<FingerDownDetector>();
        fingerUp = GetComponent<FingerUpDetector>();
        // Only finger-up is subscribed here; finger-down is attached later, by
        // FingerUp_OnFingerUp, and only left of clampPosX.
        fingerUp.OnFingerUp += FingerUp_OnFingerUp;
    }

    void FingerUp_OnFingerUp(FingerUpEvent eventData)
    {
        if (boat.position.x > Camera.main.GetComponent<CameraController>().clampPosX)
        {
            atStartZone = false;
            fingerDown.OnFingerDown -= FingerDown_OnFingerDown;
        }
        else
        {
            atStartZone= true;
            // Removing before adding keeps a single subscription across repeated finger-ups.
            fingerDown.OnFingerDown -= FingerDown_OnFingerDown;
            fingerDown.OnFingerDown += FingerDown_OnFingerDown;
        }
        isFingerDown = false;
    }



    void FingerDown_OnFingerDown(FingerDownEvent eventData)
    {
        // Freezing the boat's screen x here keeps the reference still while the finger is held.
        lastPosX = Camera.main.WorldToScreenPoint(boat.position).x;
        isFingerDown = true;
    }

    // Update is called once per frame
    void Update()
    {
        float mOffsetX = 0; 
        // Before the first finger-up left of clampPosX the centre is used; afterwards, left of
        // clampPosX or while held, lastPosX is used; otherwise the live boat x is used.
        if (boat.position.x < Camera.main.GetComponent<CameraController>().clampPosX && !atStartZone)
        {
            mOffsetX = Screen.width / 2f;
        }
        else
        if (boat.position.x < Camera.main.GetComponent<CameraController>().clampPosX || isFingerDown)
        {
            mOffsetX = lastPosX;
        }
        else
        {
            mOffsetX = Camera.main.WorldToScreenPoint(boat.position).x;
        }

        if (getHorizontalInput&&FingerGestures.Touches.Count > 0)
        {
            if (FingerGestures.GetFinger(0).Position.x > mOffsetX)
            {
                // Steps are per frame, so at 0.1 a factor goes from 0 to 1 in ten frames.
                horizontalFactor += accelerationInterval;
                clampFactor += accelerationInterval;
            }
            else if (FingerGestures.GetFinger(0).Position.x < mOffsetX)
            {
                horizontalFactor -= accelerationInterval;
                clampFactor -= accelerationInterval;
            }

            horizontalFactor = Mathf.Clamp(horizontalFactor, -1, 1);
            clampFactor = Mathf.Clamp(clampFactor, -4, 4);
        }
        else
        {
            // With a rate of 0.1, each frame keeps 90%, so 1 decays to 0.9, then 0.81.
            horizontalFactor = Mathf.Lerp(horizontalFactor, 0, recessionRate);
            clampFactor = Mathf.Lerp(clampFactor, 0, clampRecessionRate);
        }
    }
}
