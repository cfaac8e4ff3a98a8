/*
 * Runs one level as a chain of phases, each started when the boat enters a trigger volume: a
 * seabird fly-off, a slowed stretch where the player swipes to cut a set number of objects, and a
 * boss fight where taps fire shots. Awake wires every trigger callback. The swipe phase subscribes
 * finger handlers and waits in a coroutine until maweizaoNumber reaches zero, then unsubscribes
 * them and gives horizontal input back. The boss phase hands the camera to coroutines, subscribes
 * the tap handler after a 4 second Invoke, and polls the boss hit count. That poll also advances
 * touchTime, which rate-limits taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Scene1Manager : BaseSceneManager
{
    /// <summary>
    /// Decremented once for each raycast hit that has an Animator above it; the swipe phase ends
    /// when this is no longer positive.
    /// </summary>
    [Tooltip("需要切断的马尾藻的数量")]
    public int maweizaoNumber = 10;
    public Transform bossTransform;
    [Tooltip("海鸟")] public BaseAnimalAnimation[] hainiao;
    [Tooltip("到达该位置，海鸟起飞")]
    public TriggerController hainiaoTri;
    [Tooltip("到达该位置，海鸟起飞")]
    public TriggerController hainiaoResetTri;
    [Tooltip("到达该位置，船减速")]
    public TriggerController maweizaoTri;
    [Tooltip("到达该位置，船没有速度")]
    public TriggerController maweizao2Tri;
    [Tooltip("到达该位置，进入Boss战")]
    public TriggerController bossTri;
    [Tooltip("炮弹检测间隔")]
    public float touchInterval = 0.3f;
    /// <summary>
    /// Only advanced inside DetectZhangyuHP, so it grows only while the boss fight is running.
    /// </summary>
    private float touchTime = 0f;
    public GameObject fingerGuideSlide;
    public GameObject fingerGuideClick;
    /// <summary>
    /// Lets a single DrawLine animation run at a time; a second call that starts while this is true
    /// exits at once.
    /// </summary>
    private bool isDrawLine = false;
    /// <summary>
    /// Captured in Awake before any trigger changes moveSpeed, and written back when the boat
    /// leaves the slowed stretch.
    /// </summary>
    private float originSpeed;
    private bool enterMaweizao = false;
    private bool leaveMaweizao = false;
    /// <summary>
    /// Vector3.zero means no press has been recorded yet, so swipe handling is skipped until the
    /// first finger-down.
    /// </summary>
    private Vector3 oldPos;
    private Scene1Boat player;
    private float hainiaoTime = 0f;
    /// <summary>
    /// Starts false, so the birds cannot fly until the reset trigger has been entered once.
    /// </summary>
    private bool hainiaoCanAct;

    private void Awake()
    {
        // Requires playerTransform to carry a Scene1Boat component.
        player = playerTransform.GetComponent<Scene1Boat>();
        originSpeed = player.moveSpeed;

        if (userInput == null)
        {
            userInput = GetComponent<UserInput>();
        }

        hainiaoTri.onTriggerEnter += () =>
        {
            // Needs both a re-arm by the reset trigger and more than 7 seconds since the last
            // flight; a flight at t=10 blocks another until after t=17.
            if (hainiaoCanAct && Time.time - hainiaoTime > 7f)
            {
                foreach (BaseAnimalAnimation item in hainiao)
                {
                    item.StartAnimation();
                }
                player.SetHainiaoStatus(0);
                hainiaoCanAct = false;
                hainiaoTime = Time.time;
            }
        };
        hainiaoResetTri.onTriggerEnter += () =>
        {
            foreach (var item in hainiao)
            {
                item.gameObject.SetActive(true);
                item.GetComponent<HainiaoAnimation>().ResetHainiaoPos();
                item.GetComponent<HainiaoAnimation>().StartCry();
            }
            hainiaoCanAct = true;
        };
        bossTri.onTriggerEnter += () =>
        {
            EnterBossMode();
            StartCoroutine(DetectZhangyuHP());
        };
        maweizaoTri.onTriggerEnter += () =>
        {
            StartCoroutine(DetectEnterMaweizao());
        };
        maweizao2Tri.onTriggerEnter += () =>
        {
            StartCoroutine(DetectLeaveMaweizao());
        };
    }

    /// <summary>
    /// Each frame, speed is forced to 1 between the x positions of the two triggers and restored
    /// when the boat falls back behind the first. Past the second trigger it is left alone. The
    /// loop ends once DetectLeaveMaweizao sets enterMaweizao.
    /// </summary>
    private IEnumerator DetectEnterMaweizao()
    {
        while (!enterMaweizao)
        {
            if (playerTransform.position.x > maweizaoTri.transform.position.x
                && playerTransform.position.x < maweizao2Tri.transform.position.x)
            {
                player.moveSpeed = 1f;
            }
            else if (playerTransform.position.x <= maweizaoTri.transform.position.x)
            {
                player.moveSpeed = originSpeed;
            }
            yield return null;
        };
    }

    private void OnFingerUp_Maweizao(FingerUpEvent eventData)
    {
        if (oldPos != Vector3.zero)
        {
            // Both swipe ends are projected 10 units in front of the camera, and the ray runs
            // exactly the swipe length, so only Interactive colliders crossed by the segment
            // count.
            Vector3 dir = Camera.main.ScreenToWorldPoint(new Vector3(eventData.Position.x, eventData.Position.y, 10f)) - oldPos;
            float dis = Vector3.Distance(oldPos, Camera.main.ScreenToWorldPoint(new Vector3(eventData.Position.x, eventData.Position.y, 10f)));
            RaycastHit[] hits = Physics.RaycastAll(oldPos, dir, dis, LayerMask.GetMask("Interactive"));

            StopCoroutine("DrawLine");
            StartCoroutine(DrawLine(oldPos, Camera.main.ScreenToWorldPoint(new Vector3(eventData.Position.x, eventData.Position.y, 10f)), 15));
            App.MgrAudio.Play("cut_leaves_" + Random.Range(1, 4), false, 1f, 1f);

            foreach (var hit in hits)
            {
                // Each qualifying hit fires an Animator trigger named after the hit object. It
                // then destroys every child of the hit's parent, including the hit object itself.
                if (hit.transform.GetComponentInParent<Animator>())
                {
                    maweizaoNumber--;
                    hit.transform.GetComponentInParent<Animator>().SetTrigger(hit.transform.gameObject.name);
                    var tmp = hit.transform.parent;
                    for (int i = 0; i < tmp.childCount; i++)
                    {
                        Destroy(tmp.GetChild(i).gameObject);
                    }
                }
            }
        }
    }

    private void OnFingerDown_Maweizao(FingerDownEvent eventData)
    {
        oldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.Position.x, eventData.Position.y, 10f));
    }

    private void MaweizaoInteractive()
    {
        if (Input.GetMouseButtonDown(0))
        {
            oldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10f));
        }
        // Same swipe logic as OnFingerUp_Maweizao, but read from the mouse. It clears isDrawLine
        // first, so the new line is drawn even if one is still showing.
        if (Input.GetMouseButtonUp(0) && oldPos != Vector3.zero)
        {
            Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10f)) - oldPos;
            float dis = Vector3.Distance(oldPos, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10f)));
            RaycastHit[] hits = Physics.RaycastAll(oldPos, dir, dis, LayerMask.GetMask("Interactive"));

            StopCoroutine("DrawLine");
            isDrawLine = false;
            StartCoroutine(DrawLine(oldPos, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10f)), 15));
            foreach (var hit in hits)
            {
                if (hit.transform.GetComponentInParent<Animator>())
                {
                    maweizaoNumber--;
                    hit.transform.GetComponentInParent<Animator>().SetTrigger(hit.transform.gameObject.name);
                    var tmp = hit.transform.parent;
                    for (int i = 0; i < tmp.childCount; i++)
                    {
                        Destroy(tmp.GetChild(i).gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Extends the line by one point per frame in equal x/y steps, keeping the z of pos1. With
    /// times=15 it takes 14 steps of 1/14 of the span each. It holds for 0.2 seconds, then
    /// collapses to two points at the origin.
    /// </summary>
    private IEnumerator DrawLine(Vector3 pos1, Vector3 pos2, int times)
    {
        if (!isDrawLine)
        {
            isDrawLine = true;
        }
        else
        {
            yield break;
        }
        var lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 125;

        var tmp = pos1;
        // The steps divide by times - 1.
        var vx = (pos2.x - pos1.x) / (times - 1);
        var vy = (pos2.y - pos1.y) / (times - 1);
        lineRenderer.SetPosition(0, pos1);
        for (int i = 1; i < times; i++)
        {
            lineRenderer.positionCount = i + 1;
            tmp = new Vector3(tmp.x + vx, tmp.y + vy, tmp.z);
            lineRenderer.SetPosition(i, tmp);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);
        isDrawLine = false;
        lineRenderer.positionCount = 2;
        lineRenderer.SetPositions(new Vector3[2]);
    }

    /// <summary>
    /// Subscribed only during the swipe phase, so any drag there clears the guide flag and its
    /// timer.
    /// </summary>
    private void DragRecognizer_FingerGuide(DragGesture gesture)
    {
        canShowGuide = false;
        time = 0f;
    }

    /// <summary>
    /// Entered at the second trigger. It stops the boat, locks horizontal input, schedules the
    /// slide guide after 1 second and subscribes the swipe handlers. It then waits until the count
    /// is used up before removing the handlers and restoring input. Setting enterMaweizao also ends
    /// DetectEnterMaweizao.
    /// </summary>
    private IEnumerator DetectLeaveMaweizao()
    {
        player.moveSpeed = originSpeed;
        enterMaweizao = true;
        player.SetHainiaoStatus(1);
        userInput.getHorizontalInput = false;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        App.MgrTool.YieldMethod(1f, () => { StartCoroutine(ContinueDetectTouch(fingerGuideSlide, 5f)); });
        userInput.fingerDown.OnFingerDown += OnFingerDown_Maweizao;
        userInput.fingerUp.OnFingerUp += OnFingerUp_Maweizao;
        userInput.dragRecognizer.OnGesture += DragRecognizer_FingerGuide;
        while (maweizaoNumber > 0)
        {
            yield return null;
        }
        canShowGuideFlag = false;
        userInput.dragRecognizer.OnGesture -= DragRecognizer_FingerGuide;
        userInput.fingerDown.OnFingerDown -= OnFingerDown_Maweizao;
        userInput.fingerUp.OnFingerUp -= OnFingerUp_Maweizao;
        userInput.getHorizontalInput = true;
        PlayerStatus._instance.PlayKaixin2Animator();
    }

    /// <summary>
    /// Each frame until the boss hit count reaches zero, this adds the frame time to touchTime.
    /// Afterwards it removes the tap and guide handlers, then waits 2 seconds before ShowEndMovie.
    /// </summary>
    private IEnumerator DetectZhangyuHP()
    {
        while (ZhangyuInstance._instance.maxHitNum > 0)
        {
            touchTime += Time.deltaTime;
            yield return null;
        }
        JianlongStatus._instance.PlayGanxieAnimator();
        PlayerStatus._instance.PlayKaixin2Animator();
        userInput.tapRecognizer.OnGesture -= OnTapGesture_Zhangyu;
        userInput.fingerDown.OnFingerDown -= OnFingerDown_FingerGuideClick;
        canShowGuideFlag = false;
        yield return new WaitForSeconds(2f);
        ShowEndMovie();
    }

    /// <summary>
    /// The camera controller is disabled so that ZoomCameraFieldOfView and LookAtEnd can move the
    /// camera without interference. StartBossMission runs 4 seconds later through Invoke by name.
    /// </summary>
    private void EnterBossMode()
    {
        userInput.getHorizontalInput = false;
        var mainCameraController = Camera.main.GetComponent<CameraController>();
        mainCameraController.enabled = false;
        StartCoroutine(ZoomCameraFieldOfView(40f));
        playerTransform.DOMove(new Vector3(302.6f, -1f, 0f), 0.5f);
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.exploreForce = 1f;
        JianlongStatus._instance.PlayHujiuAnimator();
        Invoke("StartBossMission", 4f);
    }

    private void OnTapGesture_Zhangyu(TapGesture gesture)
    {
        // A tap arriving sooner than touchInterval after the last accepted one is ignored, and
        // touchTime is not reset. Accepted taps right of the turret's screen x fire toward the
        // tap. Taps left of it still reset the timer without firing.
        if (touchTime > touchInterval)
        {
            var go = gesture.Selection;
            if (null != go && gesture.Selection.name == "BossZhangyu")
            {
                CreateTouchedFX(Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10f)));
                player.FireWithPaodan(true);
            }
            else if (gesture.Position.x > Camera.main.WorldToScreenPoint(player.paotai.position).x)
            {
                player.FireWithPaodan(gesture.Position);
            }
            touchTime = 0f;
        }
    }

    private void StartBossMission()
    {
        JianlongStatus._instance.PlayHuxiAnimator();
        userInput.tapRecognizer.OnGesture += OnTapGesture_Zhangyu;
    }

    /// <summary>
    /// LookAtEnd runs alongside this coroutine. After 4 seconds the camera is moved again and the
    /// field of view is stepped to 75 on wide screens or 90 otherwise, over rate fixed updates.
    /// From 50 with rate 40 on a wide screen, each step is (75-50)/40 = 0.625.
    /// </summary>
    private IEnumerator ZoomCameraFieldOfView(float rate)
    {
        StartCoroutine(LookAtEnd(40f));
        yield return new WaitForSeconds(4f);
        var mainCamera = Camera.main;
        mainCamera.transform.DOMove(new Vector3(313.42f, 1f, -10f), 1f);
        if (isWideScreen)
        {
            var tmp1 = (75f - mainCamera.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                mainCamera.fieldOfView += tmp1;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            var tmp2 = (90f - mainCamera.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                mainCamera.fieldOfView += tmp2;
                yield return new WaitForFixedUpdate();
            }
        }
        // Subscribed here and removed in DetectZhangyuHP once the boss is beaten.
        userInput.fingerDown.OnFingerDown += OnFingerDown_FingerGuideClick;
        yield return new WaitForSeconds(2f);
        StartCoroutine(ContinueDetectTouch(fingerGuideClick, 5f));
    }

    private void OnFingerDown_FingerGuideClick(FingerDownEvent eventData)
    {
        time = 0f;
        canShowGuide = false;
    }

    private IEnumerator LookAtEnd(float rate)
    {
        var mainCamera = Camera.main;
        mainCamera.transform.DOMove(new Vector3(321f, 1f, -10f), 2f);
        yield return new WaitForSeconds(2f);
        // Steps the field of view so it reaches 50 after rate frames; from 60 with rate 40, that
        // is -0.25 per frame.
        var tmp1 = (50f - mainCamera.fieldOfView) / rate;
        for (int i = 0; i < rate; i++)
        {
            mainCamera.fieldOfView += tmp1;
            yield return null;
        }
    }
}
