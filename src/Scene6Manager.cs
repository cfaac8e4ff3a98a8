/*
 * Runs a level's scripted events. Trigger volumes wired up in Awake stop the boat for a tap-driven
 * octopus encounter, fade the background gradient between a day and a night colour pair, burst
 * snow particles, and at the end start the boss sequence. The boss sequence is a chain of timed
 * steps: camera pans and field-of-view zooms, then tap handlers for hooking. A successful hook
 * swaps these for drag handlers that pull kaochachuan left until it passes a local x threshold,
 * and then the end movie plays. Handlers are added when a phase starts and removed when it ends,
 * so each gesture only reaches the current phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Scene6Manager : BaseSceneManager
{
    public Material bgMaterial;
    public Transform kaochachuan;
    public Transform rope;
    public Transform ropeStartPos;
    public Transform ropeEndPos;
    [Tooltip("负责背景切换的4个位置")]
    public TriggerController[] NightTri;
    public TriggerController zhangyuTri;
    public TriggerController snowTri;
    public TriggerController endTri;
    public GameObject snow;
    public ZhongtoulongStatus zhongtoulong;
    public GameObject fingerGuideSlide;
    public GameObject fingerGuideClick;
    public GameObject fingerGuideClick_Zhangyu;
    public Animator zhangyu;
    public ParticleSystem iceParticle1;
    public ParticleSystem iceParticle2;
    public ParticleSystem iceParticle3;
    public ParticleSystem iceParticle;
    /// <summary>
    /// Background gradient colours are stored as RGB in Vector3 form so ChangeBackgroundToNight can
    /// slerp between the day pair and the night pair.
    /// </summary>
    Vector3 normal1 = new Vector3(0.6313726f, 0.8980392f, 0.99607843f);  //明亮蓝
    Vector3 normal2 = new Vector3(0.7882353f, 0.93333334f, 0.99607843f);
    Vector3 night1 = new Vector3(0.49803922f, 0.72156864f, 0.8666667f);  //昏暗蓝
    Vector3 night2 = new Vector3(0.5921569f, 0.74509805f, 0.8745098f);
    Tweener t;
    Tweener h;
    /// <summary>
    /// Taps left before the octopus leaves; TapRecognizer_Zhangyu counts it down through 2, 1 and
    /// 0.
    /// </summary>
    int ZhangyuHitNum = 3;
    /// <summary>
    /// Counted hook taps so far; TapRecognizer_Hook uses it to choose between fail and success.
    /// </summary>
    int hookTimes;
    bool hookSuccessed;
    bool isHooking;
    Scene6Boat player;
    LineRenderer _lineRenderer;
    /// <summary>
    /// Records which palette is shown or fading in, so entering a trigger again does not restart
    /// the same fade.
    /// </summary>
    bool isNightWeather;
    Vector3 moveInterval;
    bool gameoverFlag;
    /// <summary>
    /// Finger x from the previous drag event, so each drag step moves the boat only by the pixels
    /// added since then.
    /// </summary>
    float tmpX;

    /// <summary>
    /// Tilt counter, clamped to 0 to 4 and added to kaochachuan's -8 degree base tilt.
    /// </summary>
    float rightOffset;
    void Awake()
    {
        // Dividing by Screen.width keeps the pull independent of resolution: a full-width drag
        // moves the boat by (-5.72, 0.8, 0), and on a 1920-pixel screen a 96-pixel drag moves it
        // by (-0.286, 0.04, 0).
        moveInterval = new Vector3(-5.72f, 0.8000001f, 0) / Screen.width;
        player = playerTransform.GetComponent<Scene6Boat>();
        userInput = GetComponent<UserInput>();

        //背景色
        bgMaterial.SetColor("_Color1", new Color(normal1.x, normal1.y, normal1.z));
        // Starts on the day palette, which matches isNightWeather starting false.
        bgMaterial.SetColor("_Color2", new Color(normal2.x, normal2.y, normal2.z));

        _lineRenderer = GetComponent<LineRenderer>();
        _lineRenderer.sortingOrder = 79;

        // One point for ropeStartPos, one for each rope child and one for ropeEndPos, in the same
        // order DrawLine fills them.
        _lineRenderer.positionCount = rope.childCount + 2;

        // The boat stops, and taps and finger down/up go to the Zhangyu handlers. The octopus
        // rises over 2 s and moves ahead of the boat by 2.5 plus its speed. Its collider turns on
        // only at 2.5 s, so taps made during the rise select nothing.
        zhangyuTri.onTriggerEnter += () =>
        {
            PlayerStatus._instance.PlayShengqiAnimator();
            player.canMove = false;
            player.enterWater = true;
            player.transform.DOLocalRotate(Vector3.zero, 1);
            userInput.tapRecognizer.OnGesture += TapRecognizer_Zhangyu;
            userInput.fingerDown.OnFingerDown += OnFingerDown_Zhangyu;
            userInput.fingerUp.OnFingerUp += OnFingerUp_Zhangyu;

            App.MgrAudio.Play("octopus_appear");

            zhangyu.SetTrigger("Shangfu");

            App.MgrTool.YieldMethod(1.5f, () =>
            {
                zhangyu.transform.GetChild(1).gameObject.SetActive(true);
            });
            App.MgrTool.YieldMethod(2.5f, () =>
            {
                zhangyu.GetComponent<BoxCollider>().enabled = true;
                StartCoroutine(ContinueDetectTouch(fingerGuideClick_Zhangyu, 5));
            });
            zhangyu.transform.DOLocalMoveY(0, 2).SetEase(Ease.OutQuad);
            zhangyu.transform.DOMoveX(player.transform.position.x + 2.5f + player.Speed, 2);
            Camera.main.GetComponent<CameraController>().HorizontalOffsetRate = 60;
        };

        // The activeInHierarchy check ignores re-entry for the 3 s the snow is shown; the particle
        // burst in IceActionStart lasts about 1 s.
        snowTri.onTriggerEnter += () =>
        {
            if (!snow.activeInHierarchy)
            {
                App.MgrAudio.Play("snow drop");
                snow.gameObject.SetActive(true);
                StartCoroutine(IceActionStart());

                App.MgrTool.YieldMethod(3,()=> 
                {
                    snow.SetActive(false);
                });
            }
        };

        // Triggers 0 and 3 fade back to day, and triggers 1 and 2 fade to night. Each acts only
        // when the palette differs, and the flag flips at once, so entering again during a fade
        // does nothing.
        NightTri[0].onTriggerEnter += () =>
        {
            if (isNightWeather)
            {
                StartCoroutine(ChangeBackgroundToNight(false));
                isNightWeather = false;
            }
        };
        NightTri[1].onTriggerEnter += () =>
        {
            if (!isNightWeather)
            {
                StartCoroutine(ChangeBackgroundToNight(true));
                isNightWeather = true;
            }
        };
        NightTri[2].onTriggerEnter += () =>
        {
            if (!isNightWeather)
            {
                StartCoroutine(ChangeBackgroundToNight(true));
                isNightWeather = true;
            }
        };
        NightTri[3].onTriggerEnter += () =>
        {
            if (isNightWeather)
            {
                StartCoroutine(ChangeBackgroundToNight(false));
                isNightWeather = false;
            }
        };

        // Horizontal input is switched off because the boss sequence moves the boat itself.
        endTri.onTriggerEnter += () =>
        {
            EnterBossMode();
            userInput.getHorizontalInput = false;
        };
    }


    /// <summary>
    /// While the octopus is present, player.enterWater is true as long as a finger is held down.
    /// </summary>
    void OnFingerUp_Zhangyu(FingerUpEvent eventData)
    {
        player.enterWater = false;
    }

    void OnFingerDown_Zhangyu(FingerDownEvent eventData)
    {
        player.enterWater = true;
    }

    void LateUpdate()
    {
        DrawLine();
    }
    /// <summary>
    /// Rope children are read in sibling order between the two end anchors. Running from LateUpdate
    /// picks up their positions after this frame's movement.
    /// </summary>
    public void DrawLine()
    {
        Vector3[] pos = new Vector3[24];

        pos[0] = ropeStartPos.position;
        for (int i = 0; i < rope.childCount; i++)
        {
            pos[i + 1] = rope.GetChild(i).position;
        }
        pos[rope.childCount + 1] = ropeEndPos.position;
        _lineRenderer.SetPositions(pos);
    }



    void TapRecognizer_Zhangyu(TapGesture gesture)
    {
        // Only taps that select an object named Zhangyu count as hits.
        if (gesture.Selection != null && gesture.Selection.name == "Zhangyu")
        {
            PlayerStatus._instance.PlayKaixin2Animator();
            App.MgrAudio.MultPlay("hit_octopus_" + Random.Range(1, 4));

            CreateTouchedFX(Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10)));
            ZhangyuHitNum--;

            // Each hit clears canShowGuide and resets time, as every counted gesture in this class
            // does.
            canShowGuide = false;
            time = 0;
            // After the first and second hits the collider is off for 0.5 s, so taps during the
            // hit animation are not counted.
            if (ZhangyuHitNum == 2)
            {
                zhangyu.SetTrigger("Hit1");
                zhangyu.GetComponent<BoxCollider>().enabled = false;
               
                App.MgrTool.YieldMethod(0.5f, () =>
                {
                    zhangyu.GetComponent<BoxCollider>().enabled = true;
                });
            }
            else if (ZhangyuHitNum == 1)
            {
                zhangyu.SetTrigger("Hit2");
                zhangyu.GetComponent<BoxCollider>().enabled = false;
                App.MgrTool.YieldMethod(0.5f, () =>
                {
                    zhangyu.GetComponent<BoxCollider>().enabled = true;
                });
            }
            else if (ZhangyuHitNum == 0)
            {
                // The third hit ends the encounter. It leaves the boat's X/Y position and Z
                // rotation free, removes the three handlers added on trigger entry, destroys the
                // octopus after 4 s and lets the boat move again.
                PlayerStatus._instance.PlayKaixin2Animator();
                canShowGuideFlag = false;
                player.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.FreezePositionZ |
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY;

                gesture.Selection.gameObject.GetComponent<Animator>().SetTrigger("Hit3");
                PlayerStatus._instance.PlayKaixin2Animator();
                App.MgrAudio.Play("escape");
                zhangyu.transform.GetChild(1).gameObject.SetActive(false);

                Destroy(zhangyu.gameObject, 4);
                Camera.main.GetComponent<CameraController>().HorizontalOffsetRate = 20;

                userInput.tapRecognizer.OnGesture -= TapRecognizer_Zhangyu;
                userInput.fingerDown.OnFingerDown -= OnFingerDown_Zhangyu;
                userInput.fingerUp.OnFingerUp -= OnFingerUp_Zhangyu;
                player.canMove = true;
            }
        }
    }

   
    /// <summary>
    /// Emission ramps up over ten 0.05 s steps, to 90 for iceParticle and iceParticle1 and 4.5 for
    /// the other two. It then ramps down over eleven steps from 100 to 0, so the burst lasts about
    /// 1 s.
    /// </summary>
    IEnumerator IceActionStart()
    {
        for (int i = 0; i < 10; i++)
        {
            iceParticle.emissionRate = 10 * i;
            iceParticle1.emissionRate = 10 * i;
            iceParticle2.emissionRate = 0.5f * i;
            iceParticle3.emissionRate = 0.5f * i;
            yield return new WaitForSeconds(0.05f);
        }
        for (int i = 10; i >= 0; i--)
        {
            iceParticle.emissionRate = 10 * i <= 2 ? 0 : 10 * i;
            iceParticle1.emissionRate = 10 * i <= 2 ? 0 : 10 * i;
            iceParticle2.emissionRate = 0.5f * i;
            iceParticle3.emissionRate = 0.5f * i;
            yield return new WaitForSeconds(0.05f);
        }
    }
    /// <summary>
    /// Each of 25 steps, 0.05 s apart, slerps 15% of the remaining way toward the target pair.
    /// After 1.25 s about 0.85^25 ≈ 1.7% of the gap is left. The fade always starts from the full
    /// opposite palette, not from the colour currently shown.
    /// </summary>
    IEnumerator ChangeBackgroundToNight(bool isNight)
    {
        Vector3 color1, color2;
        if (isNight)
        {
            color1 = normal1;
            color2 = normal2;
            for (int i = 0; i < 25; i++)
            {
                color1 = Vector3.Slerp(color1, night1, 0.15f);
                color2 = Vector3.Slerp(color2, night2, 0.15f);
                bgMaterial.SetColor("_Color1", new Color(color1.x, color1.y, color1.z));
                bgMaterial.SetColor("_Color2", new Color(color2.x, color2.y, color2.z));

                yield return new WaitForSeconds(0.05f);
            }
        }
        else
        {
            color1 = night1;
            color2 = night2;
            for (int i = 0; i < 25; i++)
            {
                color1 = Vector3.Slerp(color1, normal1, 0.15f);
                color2 = Vector3.Slerp(color2, normal2, 0.15f);
                bgMaterial.SetColor("_Color1", new Color(color1.x, color1.y, color1.z));
                bgMaterial.SetColor("_Color2", new Color(color2.x, color2.y, color2.z));

                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    /// <summary>
    /// Constraints are replaced by FreezePositionX alone, which drops the freezes set when the
    /// octopus left.
    /// </summary>
    void EnterBossMode()
    {
        zhongtoulong.StartAction();  //鱼头
        zhongtoulong.PlayHujiuAnimator();  //鱼头

        StartCoroutine(ZoomCameraFieldOfView(40));
        playerTransform.DOMove(new Vector3(310.4f, -0.8f, 0), 0.5f);
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.exploreForce = 1;
    }

    /// <summary>
    /// CameraController is disabled so it does not override the scripted camera moves. LookAtEnd
    /// runs during the first 4 s; then the camera moves to x 320.2 and widens its field of view in
    /// rate fixed steps, to 75 on wide screens and to 90 otherwise. Going from 50 to 90 with rate
    /// 40 is 1 degree per step.
    /// </summary>
    IEnumerator ZoomCameraFieldOfView(float rate)
    {
        Camera cam = Camera.main;
        cam.GetComponent<CameraController>().enabled = false;
        StartCoroutine(LookAtEnd(40));
        yield return new WaitForSeconds(4);
        cam.transform.DOMove(new Vector3(320.2f, 0, -10),1);

        if (isWideScreen) 
        {
            float offSet = (75 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += offSet;
                yield return new WaitForFixedUpdate();
            }
        }
        else 
        {
            float offSet = (90 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += offSet;
                yield return new WaitForFixedUpdate();
            }
        }
        yield return new WaitForSeconds(1);
        // The hook tap handler is added only in OnComplete, so taps made before kaochachuan's
        // child finishes its 2 s rotation are not heard.
        kaochachuan.GetChild(0).DOLocalRotate(Vector3.zero, 2).OnComplete(() =>
        {
            App.MgrTool.YieldMethod(1,()=> 
            {
                StartCoroutine(ContinueDetectTouch(fingerGuideClick, 5));
            });
            userInput.tapRecognizer.OnGesture += TapRecognizer_Hook;
        });

        zhongtoulong.PlayHuxiAnimator();  //鱼头
    }

    /// <summary>
    /// Pans to x 325.9 over 2 s, then moves the field of view to 50 over rate frames.
    /// </summary>
    IEnumerator LookAtEnd(float rate)
    {
        Camera cam = Camera.main;
        cam.transform.DOMove(new Vector3(325.9f, 0, -10), 2);
        yield return new WaitForSeconds(2);
        float offSet = (50 - cam.fieldOfView) / rate;
        for (int i = 0; i < rate; i++)
        {
            cam.fieldOfView += offSet;
            yield return null;
        }
    }
    /// <summary>
    /// gameoverFlag makes the body run once, however often this is started. It waits 2 s, then pans
    /// to x 322.25 and zooms to 50.
    /// </summary>
    IEnumerator LookAtGameover(float rate)
    {
        if (!gameoverFlag)
        {
            gameoverFlag = true;
            yield return new WaitForSeconds(2);
            Camera cam = Camera.main;
            cam.transform.DOMove(new Vector3(322.25f, 0, -10), 2);
            float offSet = (50 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += offSet;
                yield return null;
            }
        }
    }

    /// <summary>
    /// On hookTimes 0 the hook always fails, on 1 it succeeds half the time, and from 2 on it
    /// always succeeds, so it lands by the third counted tap. Taps while player.isHooking are
    /// ignored.
    /// </summary>
    void TapRecognizer_Hook(TapGesture gesture)
    {
        if (gesture.Selection != null && gesture.Selection.name == "考察船3" && !player.isHooking)
        {
            CreateTouchedFX(Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10)));
            if (hookTimes == 0)
            {
                canShowGuide = false;
                time = 0;
                player.HookTheBoatFail(2);
                App.MgrAudio.Play("tip_out_hook_1");

            }
            else if (hookTimes == 1)
            {
                if (Random.value > 0.5f)
                {
                    player.HookTheBoatFail(2);
                    canShowGuide = false;
                    time = 0;
                    App.MgrAudio.Play("tip_out_hook_2");

                }
                else
                {
                    // Invoke finds AddTouchAction by its name string, so renaming that method
                    // needs this string changed too.
                    Invoke("AddTouchAction", 2);
                    player.HookTheBoatSuccess();
                    canShowGuideFlag = false;
                    App.MgrAudio.Play("tip_out_hook_3");

                }
            }
            else
            {
                player.HookTheBoatSuccess();
                Invoke("AddTouchAction", 2);
                canShowGuideFlag = false;
                App.MgrAudio.Play("tip_out_hook_3");

            }
            hookTimes++;
        }
    }

    /// <summary>
    /// Switches from tapping to dragging. It removes the tap handler, starts the slide guide, and
    /// adds the four handlers that DragRecognizer_Hook removes when the pull ends.
    /// </summary>
    void AddTouchAction()
    {
        userInput.tapRecognizer.OnGesture -= TapRecognizer_Hook;
        StartCoroutine(ContinueDetectTouch(fingerGuideSlide, 5));

        //手势追加
        userInput.dragRecognizer.OnGesture += DragRecognizer_Hook;
        userInput.fingerDown.OnFingerDown += OnFingerDown_Hook;
        userInput.fingerUp.OnFingerUp += OnFingerUp_Hook;
        userInput.dragRecognizer.OnGesture += DragRecognizer_FingerGuide;
    }


  

    /// <summary>
    /// Lifting the finger resets the tilt to -8 degrees, recentres the camera and stops the haul
    /// sound.
    /// </summary>
    void OnFingerUp_Hook(FingerUpEvent eventData)
    {
        rightOffset = 0;
        kaochachuan.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0, 0, -8)), 0.5f);
        Camera.main.transform.DOLocalMoveX(320.2f, 1);
        App.MgrAudio.DestroyAudio("haul_back");
    }
    void OnFingerDown_Hook(FingerDownEvent eventData)
    {
        // Sets the baseline so the first drag event is measured from where the finger landed.
        tmpX = eventData.Position.x;
    }
    void DragRecognizer_FingerGuide(DragGesture gesture)
    {
        canShowGuide = false;
        time = 0;
    }
    /// <summary>
    /// Once kaochachuan passes local x -4.08 the pull ends: all four drag-phase handlers are
    /// removed, its collider and physics turn on, and the end movie shows 2 s later.
    /// </summary>
    void DragRecognizer_Hook(DragGesture gesture)
    {
        if (kaochachuan.localPosition.x < -4.08f)
        {
            userInput.dragRecognizer.OnGesture -= DragRecognizer_Hook;
            userInput.fingerDown.OnFingerDown -= OnFingerDown_Hook;
            userInput.fingerUp.OnFingerUp -= OnFingerUp_Hook;
            userInput.dragRecognizer.OnGesture -= DragRecognizer_FingerGuide;
            kaochachuan.GetComponent<CapsuleCollider>().enabled = true;
            kaochachuan.GetComponent<Rigidbody>().isKinematic = false;
            kaochachuan.DOLocalRotate(Vector3.zero, 0.5f);

            zhongtoulong.PlayGanxieAnimator();
            PlayerStatus._instance.PlayKaixinAnimator();
            player.TurnHookBack();   //收钩

            App.MgrAudio.DestroyAudio("haul_back", 0.0f);

            App.MgrTool.YieldMethod(2, () =>
            {
                canShowGuideFlag = false;
                ShowEndMovie();  //显示结束动画
            });
        }
        else
        {
            // Only leftward drags move the boat; rightward drags only add tilt and recentre the
            // camera.
            if (gesture.Position.x < tmpX)
            {
                rightOffset--;
                kaochachuan.transform.localPosition += moveInterval * (tmpX - gesture.Position.x);
                UserInput.horizontalFactor = -1;
                Camera.main.transform.DOLocalMoveX(318.2f, 1);
                App.MgrAudio.Play("haul_back", true);

            }
            else if (gesture.Position.x > tmpX)
            {
                rightOffset++;
                Camera.main.transform.DOLocalMoveX(320.2f, 1);
                App.MgrAudio.DestroyAudio("haul_back", 0.0f);
            }
            // Left drags decrement the counter and the clamp holds it at 0. The tilt therefore
            // runs from -8 degrees at rest to -12 degrees after four rightward events.
            rightOffset = Mathf.Clamp(rightOffset, 0, 4);
            kaochachuan.localRotation = Quaternion.Euler(new Vector3(0, 0, -8 - rightOffset));
            tmpX = gesture.Position.x;
        }

    }

}
