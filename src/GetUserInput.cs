/*
 * Acts each frame on the shared static touchType mode. In MainGame, holding the mouse pushes
 * horizontalFactor toward -1 or +1 by screen half; other modes decay or zero it. ZhangyuBattle
 * subscribes the tap handler once, and GameOver unsubscribes it and disables this component.
 */
using System;
using UnityEngine;

public class GetUserInput : MonoBehaviour
{
    [Tooltip("水平方向移动系数  最左为-1，最右为1")]public static float horizontalFactor;
    [Tooltip("加速度增量")]public float accelerationInterval = 0.1f;
    [Tooltip("衰退率")]public float recessionRate = 0.1f;
    [Tooltip("检测间隔")]public float touchInterval = 0.3f;
    private float touchTime;
    public static ScreenTouchType touchType;
    public static Action InteractiveTouch;
    public static Action<bool> OnTouchDown;
    private bool isBattleMode;
    private bool isGameOver;
    private TapRecognizer tapRecognizer;
    private DragRecognizer dragRecognizer;
    public FingerDownDetector fingerDown;

    private void Awake()
    {
        tapRecognizer = GetComponent<TapRecognizer>();
        dragRecognizer = GetComponent<DragRecognizer>();
        fingerDown = GetComponent<FingerDownDetector>();
    }

    private void Update()
    {
        touchTime += Time.deltaTime;
        if (Input.GetMouseButton(0) && touchType == ScreenTouchType.MainGame)
        {
            Vector3 inputPos = Input.mousePosition;
            if (inputPos.x > Screen.width / 2f)
            {
                horizontalFactor += accelerationInterval;
            }
            else if (Input.mousePosition.x < Screen.width / 2f)
            {
                horizontalFactor -= accelerationInterval;
            }
            // With an increment of 0.1, holding on the right from 0 reaches the +1 limit after ten
            // frames.
            horizontalFactor = Mathf.Clamp(horizontalFactor, -1, 1);
        }
        else if (touchType == ScreenTouchType.ZhangyuBattle && !isBattleMode)
        {
            tapRecognizer.OnGesture += OnHandTap;
            isBattleMode = true;
        }
        else if (touchType == ScreenTouchType.Interactive)
        {
            // InteractiveTouch must have a handler assigned before this mode is set.
            InteractiveTouch();
            // At a rate of 0.1, each frame removes a tenth of what remains, so 1 becomes 0.9, then
            // 0.81.
            horizontalFactor = Mathf.Lerp(horizontalFactor,0,recessionRate);
        }
        else if (touchType == ScreenTouchType.GameOver && !isGameOver)
        {
            tapRecognizer.OnGesture -= OnHandTap;
            this.enabled = false;
            isGameOver = true;
        }
        else if (touchType == ScreenTouchType.NoTouch || isBattleMode)
        {
            horizontalFactor = 0f;
        }
        else
        {
            horizontalFactor = Mathf.Lerp(horizontalFactor, 0, recessionRate);
        }
    }

    private void OnHandTap(TapGesture e)
    {
        // touchTime resets only after an accepted tap, so taps closer together than touchInterval
        // are ignored.
        if (touchTime > touchInterval)
        {
            GameObject select = e.Selection;
            if (null != select && e.Selection.name == "BossZhangyu")
            {
                OnTouchDown(true);
            }
            else
            {
                OnTouchDown(false);
            }
            touchTime = 0f;
        }
    }

    private void OnDestroy()
    {
        tapRecognizer.OnGesture -= OnHandTap;
    }
}
