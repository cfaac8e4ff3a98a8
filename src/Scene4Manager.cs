/*
 * Runs a boat level: triggers along the course switch the scene between day and night, turn wave
 * generation on the water plane on and off, and launch big waves, and the end trigger starts a
 * rescue sequence. In that sequence the camera pulls back, the player taps an object named "Boss"
 * to throw the ring, then turns the wheel until wheelNumber passes 8.5 to haul the creature
 * aboard. Tap and drag handlers are subscribed and unsubscribed as the steps advance, so only the
 * current step listens. The second save ends the scene through ShowEndMovie. LateUpdate redraws
 * the rope with the LineRenderer every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;

public class Scene4Manager : BaseSceneManager
{
    public Transform rope;
    public Transform ropeStartPos;
    public Transform ropeEndPos;
    public SpriteRenderer BG1;
    public SpriteRenderer BG2;
    public SpriteRenderer waterSR;
    public MeshRenderer waterMR1;
    public MeshRenderer waterMR2;
    public TriggerController[] nightTri;
    public TriggerController[] waveTri;
    public TriggerController _waveTri;
    public TriggerController _waveTri2;
    public WaterTester waterPlane;
    [Tooltip("End触发")]
    public TriggerController endTri;
    public TriggerController yulongTri;
    public YulongAnimation yulong;
    public Transform jiushengquan;
    [Tooltip("齿轮")]
    public WheelController wheel;
    [HideInInspector]
    public float wheelNumber;
    public GameObject fingerGuideRotate, fingerGuideClick;
    public Transform waveMaker;
    public XunmenglongStatus m_xunmenglong;
    public XunmenglongStatus m_xunmenglong2Th;

    /// <summary>
    /// Number of creatures hauled aboard; DetectWheelNumber raises it after each save, and reaching
    /// 2 ends the scene instead of re-arming the tap handler.
    /// </summary>
    int saveDinoNumber;
    Transform jiushengquanTarget;
    Transform bossTransform;
    bool isMakingWave;
    Scene4Boat player;
    LineRenderer _lineRenderer;
    Material waterBG1;
    Material waterBG2;
    bool isNight;
    bool isCreateWave;
    bool saveSuccess;
    private static Action sceneCallback;

    /// <summary>
    /// Day and night tints for the two water materials, as 0–255 RGB scaled to 0–1;
    /// ChangeWaterToNight blends between each pair.
    /// </summary>
    private Vector3 water1Normal = new Vector3(113, 133, 239) / 255;
    private Vector3 water1Night = new Vector3(41, 121, 167) / 255;
    private Vector3 water2Normal = new Vector3(122, 141, 242) / 255;
    private Vector3 water2Night = new Vector3(43, 128, 175) / 255;

    private void Awake()
    {
        // 初始化组件
        userInput = GetComponent<UserInput>();
        player = playerTransform.GetComponent<Scene4Boat>();
        _lineRenderer = GetComponent<LineRenderer>();
        _lineRenderer.sortingOrder = 90;
        // One point per rope child plus one for ropeEndPos, matching what DrawLine fills.
        _lineRenderer.positionCount = rope.childCount + 1;
        // Renderer.material gives each renderer its own material instance, so the tint changes
        // below affect only these two meshes.
        waterBG1 = waterMR1.material;
        waterBG2 = waterMR2.material;
        // 进入龙船指引
        yulongTri.onTriggerEnter += (() =>
        {
            yulong.StartMove();
        });
        // 夜晚转换器
        nightTri[0].onTriggerEnter += (() =>
        {
            // The isNight guard makes crossing a trigger again harmless: the fade runs only when
            // the mode actually changes.
            if (isNight) {
                TurnToNight(false);
                isNight = false;
            }
        });
        // 进入夜晚
        nightTri[1].onTriggerEnter += (() =>
        {
            // 如果船未进入夜晚模式，让船进入夜晚
            if (!isNight) {
                TurnToNight(true);
                isNight = true;
            }
        });
        // 波浪转换器
        waveTri[0].onTriggerEnter += (() =>
        {
            // Every wave trigger checks isCreateWave first, so repeated entries do not restart the
            // same change; the boat's particle rate is 100 while waves are on and 40 while they
            // are off.
            if (isCreateWave) {
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                isCreateWave = false;
                player.particleEmissionAmount = 40;
            }
        });
        waveTri[1].onTriggerEnter += (() =>
        {
            if (!isCreateWave) {
                waterPlane.needDetectWave = true;
                waterPlane.createWater = true;
                isCreateWave = true;
                player.particleEmissionAmount = 100;
            }
        });
        // Both big-wave triggers start from the same point; MakeWave ignores a call while a wave
        // is still in progress.
        _waveTri.onTriggerEnter += (() =>
        {
            StartCoroutine(MakeWave(new Vector3(257.5f, -1.2f, 0)));
        });
        _waveTri2.onTriggerEnter += (() =>
        {
            StartCoroutine(MakeWave(new Vector3(257.5f, -1.2f, 0)));
        });
        waveTri[2].onTriggerEnter += (() =>
        {
            if (!isCreateWave) {
                waterPlane.needDetectWave = true;
                waterPlane.createWater = true;
                isCreateWave = true;
                player.particleEmissionAmount = 100;
            }
        });
        waveTri[3].onTriggerEnter += (() =>
        {
            if (isCreateWave) {
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                isCreateWave = false;
                player.particleEmissionAmount = 40;
            }
        });
        waveTri[4].onTriggerEnter += (() =>
        {
            if (isCreateWave) {
                StopCoroutine("CreateWaves");
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                isCreateWave = false;
                player.particleEmissionAmount = 40;
            }
        });
        // 触发终点
        endTri.onTriggerEnter += (() =>
        {
            // The end trigger starts the creatures' call animation, moves the camera into the
            // rescue view, and stops horizontal steering.
            XunmenglongActive();
            EnterBossMode();
            userInput.getHorizontalInput = false;
        });
    }

    /// <summary>
    /// Reacts only to a tap on an object named "Boss". The object's child 0 supplies the creature
    /// that is rescued, and child 1 is where the ring lands. Disabling the collider keeps the same
    /// boss from being tapped twice.
    /// </summary>
    void TapRecognizer_Jiushengquan(TapGesture gesture)
    {
        if (gesture.Selection != null && gesture.Selection.name == "Boss") {
            App.MgrAudio.Play("press_sth");
            bossTransform = gesture.Selection.transform;
            jiushengquanTarget = bossTransform.GetChild(1);
            m_xunmenglong = bossTransform.GetChild(0).GetComponent<XunmenglongStatus>();
            gesture.Selection.GetComponent<BoxCollider>().enabled = false;
            jiushengquan.GetComponent<SpriteRenderer>().enabled = false;
            jiushengquan.GetChild(0).gameObject.SetActive(true);
            jiushengquan.GetComponent<Floating>().enabled = false;
            // Parenting the ring to the target lets ShootJiushengquan tween its local position
            // toward zero, which lands it on the target.
            jiushengquan.SetParent(jiushengquanTarget);
            CreateTouchedFX(Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10)));
            StartCoroutine(ShootJiushengquan(1));
            // The handler removes itself, so taps are ignored until DetectWheelNumber re-adds it
            // after the first save.
            userInput.tapRecognizer.OnGesture -= TapRecognizer_Jiushengquan;
            canShowGuideFlag = false;
            // After 2 s the drag handler goes on for the wheel step; the rotate guide is shown
            // only before the first save.
            App.MgrTool.YieldMethod(2.0f, () =>
            {
                if (saveDinoNumber < 1) {
                    StartCoroutine(ContinueDetectTouch(fingerGuideRotate, 3));
                }
                userInput.dragRecognizer.OnGesture += DragRecognizer_FingerGuide;
            });
        }
    }

    /// <summary>
    /// Any drag during the wheel step clears canShowGuide and zeroes time.
    /// </summary>
    void DragRecognizer_FingerGuide(DragGesture gesture)
    {
        canShowGuide = false;
        time = 0;
    }

    /// <summary>
    /// Raises the wave maker for 2 s while it drifts 50 units left over 5.5 s, lowers it at 4.5 s,
    /// and ends the water-plane wave flags at 5.5 s. isMakingWave stays set for another 6 s, so new
    /// waves are blocked for 11.5 s in all.
    /// </summary>
    IEnumerator MakeWave(Vector3 startPos)
    {
        if (!isMakingWave) {
			App.MgrAudio.Play("big_wave");
            waterPlane.canMakeBigWave = true;
            isMakingWave = true;
            waterPlane.isMakingWave = true;
            waveMaker.position = startPos;
            waveMaker.DOLocalMoveY(5.5f, 2f).SetEase(Ease.Linear);
            waveMaker.DOLocalMoveX(-50, 5.5f).SetRelative();
            yield return new WaitForSeconds(4.5f);
            waveMaker.DOLocalMoveY(-0.5f, 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1);
            waterPlane.isMakingWave = false;
            waterPlane.canMakeBigWave = false;
            yield return new WaitForSeconds(6);
            isMakingWave = false;
        }
    }

    /// <summary>
    /// Throws the ring in an arc over the target. With collectTime 1, it rises to local Y 6 in 0.5
    /// s, then falls to 0 in 0.667 s (1/3*2), while X reaches 0 in 1 s.
    /// </summary>
    IEnumerator ShootJiushengquan(float collectTime)
    {
        App.MgrAudio.Play("tip_out_hook_3");
		jiushengquan.DOLocalRotate(Vector3.zero, collectTime);
		jiushengquan.DOLocalMoveY(6, collectTime / 2).SetEase(Ease.OutQuad);
        jiushengquan.DOLocalMoveX(0, collectTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(collectTime / 2);
        // The wheel step starts only after the ring lands.
        jiushengquan.DOLocalMoveY(0, collectTime / 3 * 2).SetEase(Ease.InQuad).OnComplete(() =>
        {
            wheel.EnableFinger();
            StartCoroutine(DetectWheelNumber());
            m_xunmenglong.PlayKaixinAnimator();
            PlayerStatus._instance.PlayKaixinAnimator();
        });
    }

    /// <summary>
    /// Each frame sets the boss's x to its starting x minus wheelNumber, so turning the wheel pulls
    /// the boss left. For example, a start of 330 with wheelNumber 4 gives 326.
    /// </summary>
    IEnumerator DetectWheelNumber()
    {
        float x = bossTransform.position.x;
        while (!saveSuccess) {
            // Past 8.5 the save counts. The position update still runs once that frame, and then
            // the loop ends.
            if (wheelNumber > 8.5f) {
                saveSuccess = true;
                wheel.DisableFinger();
                m_xunmenglong.radius /= 2;
                StartCoroutine(StartXunmenglongAnimation(1.4f));
            }
            bossTransform.transform.position = new Vector3(x - wheelNumber, bossTransform.position.y, bossTransform.position.z);
            yield return null;
        }
        // The count rises only after StartXunmenglongAnimation has already read it.
        saveDinoNumber++;
        if (saveDinoNumber >= 2)
        {
            App.MgrAudio.DestroyAudio("haul_back", 0f);
            yield return new WaitForSeconds(1.5f);
            canShowGuideFlag = false;
            userInput.dragRecognizer.OnGesture -= DragRecognizer_FingerGuide;
            App.MgrTool.YieldMethod(1f, () => { ShowEndMovie(); });
            PlayerStatus._instance.detectTouch = false;
        }
        else
        {
            App.MgrAudio.DestroyAudio("haul_back", 0f);
            canShowGuideFlag = false;
            // For the second boss, the flags and wheel value are reset and taps are accepted
            // again.
            saveSuccess = false;
            wheelNumber = 0;
            userInput.dragRecognizer.OnGesture -= DragRecognizer_FingerGuide;
            userInput.tapRecognizer.OnGesture += TapRecognizer_Jiushengquan;
        }
    }

    private void LateUpdate()
    {
        DrawLine();
    }

    void CreateWave()
    {
        waterPlane.ObjectEnteredWater(playerTransform.position + Vector3.right * 14, 3, 10);
    }

    /// <summary>
    /// Runs in LateUpdate, so the points match the rope children's positions for the current frame.
    /// The fixed 24-entry array holds at most 23 children plus the end point.
    /// </summary>
    public void DrawLine()
    {
        Vector3[] vertexes = new Vector3[24];
        for (int i = 0; i < rope.childCount; i++) {
            vertexes[i] = rope.GetChild(i).position;
        }
        vertexes[rope.childCount] = ropeEndPos.position;
        _lineRenderer.SetPositions(vertexes);
    }

    void InitalColor()
    {
        waterBG1.SetColor("_Color", new Color(water1Normal.x, water1Normal.y, water1Normal.z, 0.5f));
        waterBG2.SetColor("_Color", new Color(water2Normal.x, water2Normal.y, water2Normal.z, 0.5f));
    }

    /// <summary>
    /// Cross-fades the two backgrounds by alpha and tints the water sprite over 1 s. The water
    /// materials change in step through ChangeWaterToNight.
    /// </summary>
    public void TurnToNight(bool isNight)
    {
        if (isNight) {
            BG1.DOColor(new Color(1, 1, 1, 0), 1);
            BG2.DOColor(new Color(1, 1, 1, 1), 1);
            StartCoroutine(ChangeWaterToNight(true));
            waterSR.DOColor(new Color(46 / 255f, 136 / 255f, 183 / 255f, 1), 1);
        }
        else {
            BG1.DOColor(new Color(1, 1, 1, 1), 1);
            BG2.DOColor(new Color(1, 1, 1, 0), 1);
            StartCoroutine(ChangeWaterToNight(false));
            waterSR.DOColor(new Color(130 / 255f, 149 / 255f, 245 / 255f, 1), 1);
        }
    }

    /// <summary>
    /// Moves each tint 10% of the way toward its target with Slerp, 20 times at 0.05 s intervals,
    /// which takes about 1 s. Since 0.9^20 is about 0.12, roughly 12% of the difference remains at
    /// the end. Each run starts from the stored colour, not the current one.
    /// </summary>
    IEnumerator ChangeWaterToNight(bool isNight2)
    {
        Vector3 tempWater1;
        Vector3 tempWater2;
        if (isNight2) {
            tempWater1 = water1Normal;
            tempWater2 = water2Normal;
            for (int i = 0; i < 20; i++) {
                tempWater1 = Vector3.Slerp(tempWater1, water1Night, 0.1f);
                tempWater2 = Vector3.Slerp(tempWater2, water2Night, 0.1f);
                waterBG1.SetColor("_Color", new Color(tempWater1.x, tempWater1.y, tempWater1.z, 0.5f));
                waterBG2.SetColor("_Color", new Color(tempWater2.x, tempWater2.y, tempWater2.z, 0.5f));
                yield return new WaitForSeconds(0.05f);
            }
        }
        else {
            tempWater1 = water1Night;
            tempWater2 = water2Night;
            for (int i = 0; i < 20; i++) {
                tempWater1 = Vector3.Slerp(tempWater1, water1Normal, 0.1f);
                tempWater2 = Vector3.Slerp(tempWater2, water2Normal, 0.1f);
                waterBG1.SetColor("_Color", new Color(tempWater1.x, tempWater1.y, tempWater1.z, 0.5f));
                waterBG2.SetColor("_Color", new Color(tempWater2.x, tempWater2.y, tempWater2.z, 0.5f));
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    void EnterBossMode()
    {
        StartCoroutine(ZoomCameraFieldOfView(40));
		App.MgrAudio.Play("eddy_come_near");
		App.MgrTool.YieldMethod(2.429f, () =>
		{
			App.MgrAudio.Play("eddy", true);
		});
        playerTransform.DOMove(new Vector3(310.4f, -1.6f, 0), 0.5f);
        // Freezing X keeps the boat in place at the eddy during the rescue.
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.exploreForce = 1;
        // The ring floats again only after it reaches its spot beside the boat.
        jiushengquan.DOLocalMove(new Vector3(3.48f, -0.9f, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            jiushengquan.GetComponent<Floating>().enabled = true;
        });
    }

    /// <summary>
    /// Starts the second creature 0.7 s after the first.
    /// </summary>
    void XunmenglongActive()
    {
        m_xunmenglong.StartAction();
        m_xunmenglong.PlayHujiuAnimator();
        App.MgrTool.YieldMethod(0.7f, () => {
            m_xunmenglong2Th.StartAction();
            m_xunmenglong2Th.PlayHujiuAnimator();
        });
    }

    /// <summary>
    /// Reparents the creature to the player and arcs it to local Y 2.15 in collectTime. The first
    /// save lands at x -0.39 and the second at 0.86, because saveDinoNumber is still 0 or 1 when
    /// this call runs.
    /// </summary>
    IEnumerator StartXunmenglongAnimation(float collectTime)
    {
        m_xunmenglong.PlayTiaoAnimator();
        Transform jiushengquanTarget = m_xunmenglong.transform;
        jiushengquanTarget.SetParent(playerTransform);
        jiushengquanTarget.DOLocalMoveY(6, collectTime / 2).SetEase(Ease.OutQuad);
        jiushengquanTarget.DOLocalMoveX(saveDinoNumber != 0 ? 0.86f : -0.39f, collectTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(collectTime / 2);
        jiushengquanTarget.DOLocalMoveY(2.15f, collectTime / 2).SetEase(Ease.InQuad);
        yield return new WaitForSeconds(collectTime / 2);
        // A small downward force on arrival makes the boat dip as the creature lands.
        player.GetComponent<Rigidbody>().AddForce(Vector3.down * 5);
		App.MgrAudio.Play("into_boat");
    }

    IEnumerator CreateWaves()
    {
        while (true) {
            waterPlane.ObjectEnteredWater(playerTransform.position + Vector3.right * (UnityEngine.Random.value > 0.5f ? 1 : -1) * 30, 4, 70);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.6f, 2.5f));
        }
    }
    /// <summary>
    /// Turns off CameraController so the tweens here control the camera. After LookAtEnd and a 4 s
    /// wait, the field of view widens to 75 (wide screen) or 90 in rate fixed-update steps. From 50
    /// with rate 40, wide screen adds 0.625 per step.
    /// </summary>
    IEnumerator ZoomCameraFieldOfView(float rate)
    {
        Camera mainCamera = Camera.main;
        mainCamera.GetComponent<CameraController>().enabled = false;
        StartCoroutine(LookAtEnd(40));
        yield return new WaitForSeconds(4);
        player.canMove = false;
        mainCamera.transform.DOMove(new Vector3(320.2f, 1, -10), 1.0f);
        if (isWideScreen) {
            float addFov = (75 - mainCamera.fieldOfView) / rate;
            for (int i = 0; i < rate; i++) {
                mainCamera.fieldOfView += addFov;
                yield return new WaitForFixedUpdate();
            }
        }
        else {
            float addFov = (90 - mainCamera.fieldOfView) / rate;
            for (int i = 0; i < rate; i++) {
                mainCamera.fieldOfView += addFov;
                yield return new WaitForFixedUpdate();
            }
        }
        yield return new WaitForSeconds(2);
        // Tapping turns on only 2 s after the zoom ends, together with the click guide.
        userInput.tapRecognizer.OnGesture += TapRecognizer_Jiushengquan;
        StartCoroutine(ContinueDetectTouch(fingerGuideClick, 5));
    }
    /// <summary>
    /// Pans over 2 s and moves the field of view to 50 in rate equal per-frame steps.
    /// </summary>
    IEnumerator LookAtEnd(float rate)
    {
        Camera mainCamera = Camera.main;
        mainCamera.transform.DOMove(new Vector3(325, -2.59f, -10), 2);
        float fov = (50 - mainCamera.fieldOfView) / rate;
        for (int i = 0; i < rate; i++) {
            mainCamera.fieldOfView += fov;
            yield return null;
        }
    }
}
