/*
 * Runs a boat level where trigger callbacks registered in Awake switch the weather, arm a rail
 * section and start a boss phase. Update watches the boat's x position between two rail markers
 * and swaps the boat's physics, camera and sounds whenever it crosses in or out. The boss phase
 * pans and widens the camera, then subscribes finger handlers that run the Chuifengji, aim it and
 * raycast at fog children under bossFog. DetectFogNumber polls that fog count, and once it is low
 * enough it unsubscribes the handlers, clears the remaining fog and shows the end movie. Shared
 * flags such as isStormWeather, canOnTheRailway, onRailway and flagTime carry state between these
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//船航行层

public class Scene5Manager : BaseSceneManager
{
    /// <summary>
    /// ChangeBackground cross-fades BG1 to BG3 by tweening their alpha, so which one shows depends
    /// only on the last tween applied.
    /// </summary>
    public SpriteRenderer BG1;
    public SpriteRenderer BG2;
    public SpriteRenderer BG3;
    public Transform clouds_changeable;
    public Transform fog_changeable;
    public SpriteRenderer rock;
    [Tooltip("负责背景切换的4个位置")]
    public TriggerController[] stormTri;
    [Tooltip("铁轨开始和结束为止")]
    public Transform[] RailwayPos;
    public MeshRenderer waterMR1;
    public MeshRenderer waterMR2;
    public SpriteRenderer waterSR;
    public TriggerController xipanyuTri;
    public XipanyuAnimation[] xipanyu;
    public TriggerController endTri;
    public Transform Chuifengji;
    [Tooltip("吹风机吹散雾的间隔")]
    public float chuifengjiInterval = 1f;
    /// <summary>
    /// Its child count is the remaining fog count polled by DetectFogNumber, and each child needs a
    /// Scene5Fog component.
    /// </summary>
    public Transform bossFog;
    public JialongAnimation jialong;
    public Transform yezishu;
    public Transform flower;
    public GameObject fingerGuideClick;
    public MeshRenderer liquidWater;

    public TriggerController m_railwayStart;
    public TriggerController m_railwayEnd;
    public TriggerController m_fogTrigger;
    public TriggerController m_fogTrigger2;
    /// <summary>
    /// Each entry needs a MeshCollider and a MeshRenderer, which SetTheRailwayCollider toggles
    /// together.
    /// </summary>
    public Ferr2DT_PathTerrain[] m_railwayFerr;

    private Scene5Boat player;
    /// <summary>
    /// Edge flag that makes Update apply the rail or water settings once per crossing rather than
    /// on every frame.
    /// </summary>
    private bool onRailway;
    /// <summary>
    /// Channels are written as 0–255 and divided down, e.g. 154/255 ≈ 0.604; these pairs are the
    /// endpoints ChangeWaterToNight interpolates between.
    /// </summary>
    private Vector3 water1Normal = new Vector3(041, 154, 172) / 255f;//041 154 172
    private Vector3 water1Storm = new Vector3(062, 137, 159) / 255f;//062 137 159
    private Vector3 water2Normal = new Vector3(054, 172, 187) / 255f;//054 172 187
    private Vector3 water2Storm = new Vector3(080, 145, 167) / 255f;//080 145 167
    /// <summary>
    /// Filled from Renderer.material in Awake, which gives each renderer its own material instance,
    /// so SetColor does not change the shared asset.
    /// </summary>
    private Material waterBG1;
    private Material waterBG2;
    private bool chuifengjiFlag;
    /// <summary>
    /// ChuifengInterval adds frame time to this continually, and DetectChuisanFog resets it to 0
    /// after each hit.
    /// </summary>
    private float flagTime;
    /// <summary>
    /// Set by the rail start trigger and cleared by the end trigger; Update does nothing while it
    /// is false.
    /// </summary>
    private bool canOnTheRailway;
    /// <summary>
    /// Shared by both fog triggers, so entering the second within 2 s of the first does not replay
    /// the animation.
    /// </summary>
    private float fogTime;

    void Awake()
    {
        if(liquidWater)
            liquidWater.sortingOrder = 81;

        // 0.25 is the idle speed that the fan handlers restore after raising it to 1.
        yezishu.GetComponent<Animator>().speed = 0.25f;
        waterBG1 = waterMR1.material;
        waterBG2 = waterMR2.material;
        // Same color that TurnToStorm(false) tweens back to, so the calm state matches from the
        // start.
        waterSR.color = new Color(67 / 255f, 190 / 255f, 202 / 255f, 1);
        // The player object must carry a Scene5Boat; userInput is cached for the later gesture
        // subscriptions and the input flag.
        player = playerTransform.GetComponent<Scene5Boat>();
        userInput = GetComponent<UserInput>();

        // Activates the parent of the first xipanyu entry and then starts every entry, so the
        // array must not be empty.
        xipanyuTri.onTriggerEnter += () =>
        {
            xipanyu[0].transform.parent.gameObject.SetActive(true);
            foreach (var item in xipanyu)
            {
                item.StartMove();
            }
        };
        //********************触发器触发********************
        stormTri[0].onTriggerEnter += () =>
          {
              // The state check makes repeat entries do nothing, so tweens and rain audio only
              // restart on a real change of weather.
              if (isStormWeather)
              {
                  TurnToStorm(false);
                  isStormWeather = false;
              }
          };
        stormTri[1].onTriggerEnter += () =>
          {
              if (!isStormWeather)
              {
                  TurnToStorm(true);
                  isStormWeather = true;
              }
          };
        stormTri[2].onTriggerEnter += () =>
          {
              if (!isStormWeather)
              {
                  TurnToStorm(true);
                  isStormWeather = true;
              }
          };
        stormTri[3].onTriggerEnter += () =>
          {
              if (isStormWeather)
              {
                  TurnToStorm(false);
                  isStormWeather = false;
              }
          };

        //铁路设置
        m_railwayStart.onTriggerEnter += () =>
        {
            // The guard applies the collider, renderer order and water sorting once; the end
            // trigger reverses them, using 60 instead of 81.
            if(!canOnTheRailway)
            {
                canOnTheRailway = true;
                SetTheRailwayCollider(true);
                liquidWater.sortingOrder = 81;
            }
        };
        m_railwayEnd.onTriggerEnter += () =>
        {
            if(canOnTheRailway)
            {
                canOnTheRailway = false;
                SetTheRailwayCollider(false);
                liquidWater.sortingOrder = 60;
            }
        };

        // Horizontal input stays off from here on, because nothing in this class turns it back on.
        endTri.onTriggerEnter += () =>
        {
            EnterBossMode();
            userInput.getHorizontalInput = false;

        };

        m_fogTrigger.onTriggerEnter += () =>
        {
            // fogTime starts at 0, so an entry at Time.time 1.5 gives 1.5, which is not > 2, and
            // no animation plays in the first 2 s.
            if (Time.time - fogTime > 2f)
            {
                fogTime = Time.time;
                PlayerStatus._instance.PlayShengqiAnimator();
            }
        };
        m_fogTrigger2.onTriggerEnter += () =>
        {
            if (Time.time - fogTime > 2f)
            {
                fogTime = Time.time;
                PlayerStatus._instance.PlayShengqiAnimator();
            }
        };
    }

    void Update()
    {
        if (!canOnTheRailway)
            return;
        // The comparisons are strict, so a position exactly on a marker's x matches neither branch
        // and the current state holds.
        if (playerTransform.position.x > RailwayPos[0].position.x && playerTransform.position.x < RailwayPos[1].position.x)
        {
            if (!onRailway)
            {
                // Entering the rail: the boat gets new motion values, keeps its own rotation and
                // loses its wave effect.
                player.acceleration = 1.5f;
                player.moveSpeed = 7.8f;
                player.autoFixBoatRotate = false;
                player.exploreForce = 0;
                player.SetWaveFX(false);
                onRailway = true;
                // absoluteY is set before the camera tweens to y 1.4 over 1.5 s.
                Camera.main.GetComponent<CameraController>().absoluteY = true;
                Camera.main.transform.DOMoveY(1.4f, 1.5f);

                // The one-shot entry sound plays first, and the looping waterfall sound starts
                // 0.967 s later.
                App.MgrAudio.Play("waterfall_in", false);
                App.MgrTool.YieldMethod(0.967f, () =>
                {
                    App.MgrAudio.Play("waterfall", true);
                });
            }
        }
        else if (playerTransform.position.x < RailwayPos[0].position.x || playerTransform.position.x > RailwayPos[1].position.x)
        {
            if (onRailway)
            {
                // Invoke calls by name, so the string must match SetBoatOnWater; onSky is cleared
                // 0.5 s after leaving the rail.
                Invoke("SetBoatOnWater", 0.5f);
                player.acceleration = 0.6f;
                player.moveSpeed = 8f;
                player.MakeBoatHorizontal();
                player.exploreForce = 3;
                // horizontalFactor is static on UserInput, so this reset applies through the class
                // rather than the cached instance.
                UserInput.horizontalFactor = 0;
                player.SetWaveFX(true);
                onRailway = false;
                // absoluteY is cleared only when the 0.5 s tween completes, so the controller does
                // not take over mid-move.
                Camera.main.transform.DOMoveY(-0.2f, 0.5f).OnComplete(() =>
                {
                    Camera.main.GetComponent<CameraController>().absoluteY = false;
                });

                // After the same 0.967 s delay, the waterfall loop is destroyed and the exit sound
                // plays.
                App.MgrTool.YieldMethod(0.967f, () =>
                {
                    App.MgrAudio.DestroyAudio("waterfall");
                    App.MgrAudio.Play("waterfall_out", false);
                });
            }
        }
    }

    void SetBoatOnWater()
    {
        player.onSky = false;
    }
    //开启或者关闭铁轨碰撞
    void SetTheRailwayCollider(bool isCollider)
    {
        // true enables the colliders and uses sorting order 90; false disables them and uses 61.
        if (isCollider)
        {
            foreach (var ferr in m_railwayFerr)
            {
                ferr.GetComponent<MeshCollider>().enabled = true;
                ferr.GetComponent<MeshRenderer>().sortingOrder = 90;
            }
        }
        else
        {
            foreach (var ferr in m_railwayFerr)
            {
                ferr.GetComponent<MeshCollider>().enabled = false;
                ferr.GetComponent<MeshRenderer>().sortingOrder = 61;
            }
        }
    }

    //天气变化
    bool isStormWeather;

    /// <summary>
    /// Fades clouds, rocks and fog, then picks the audio, background, water shader colors and water
    /// sprite color for the new weather; callers update isStormWeather themselves.
    /// </summary>
    public void TurnToStorm(bool isStorm)
    {
        ChangeCloudsColor(isStorm);
        ChangeRocksColor(isStorm);
        ChangeFogDispear(isStorm);

        if (isStorm)
        {
            App.MgrAudio.Play("rain_start", false);
            // The loop starts 0.847 s after the one-shot start sound.
            App.MgrTool.YieldMethod(0.847f, () =>
            {
                App.MgrAudio.Play("rain", true);
            });
            ChangeBackground(0);

            StartCoroutine(ChangeWaterToNight(true));
            waterSR.DOColor(new Color(100 / 255f, 150 / 255f, 172 / 255f, 1), 1);
        }
        else
        {
            App.MgrAudio.DestroyAudio("rain");
            App.MgrAudio.Play("rain_stop", false);
            ChangeBackground(1);
            StartCoroutine(ChangeWaterToNight(false));
            waterSR.DOColor(new Color(67 / 255f, 190 / 255f, 202 / 255f, 1), 1);
        }
    }

    //******************大脚龙区域******************************************
    void EnterBossMode()
    {
        // Boss setup: moves the boat to a fixed point over 0.5 s, freezes its X, starts every fog
        // child, and launches the camera, timer and fog-count coroutines.
        jialong.StartAction();
        jialong.PlayHujiuAnimator();

        StartCoroutine(ZoomCameraFieldOfView(40));
        ChangeBackground(2);
        playerTransform.DOMove(new Vector3(310.4f, -1.8f, 0), 0.5f);
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.exploreForce = 1;
        for (int i = 0; i < bossFog.childCount; i++)
        {
            bossFog.GetChild(i).GetComponent<Scene5Fog>().StartMove();
        }
        // DetectFogNumber(11) finishes the phase once bossFog has 11 or fewer children.
        StartCoroutine(ChuifengInterval());
        StartCoroutine(DetectFogNumber(11));
    }

    IEnumerator ZoomCameraFieldOfView(float rate)
    {
        Debug.Log("ZoomCameraFieldOfView");
        Camera cam = Camera.main;
        // The CameraController is disabled so it does not fight the tweens below, and it is not
        // re-enabled here.
        cam.GetComponent<CameraController>().enabled = false;
        
        // LookAtEnd runs alongside this: it pans to x 325.9 over 2 s and then moves the field of
        // view to 50 in 40 frames, before the 4 s wait ends.
        StartCoroutine(LookAtEnd(40));
        yield return new WaitForSeconds(4);
        cam.transform.DOMove(new Vector3(320.2f, 0, -10), 1);
        if (isWideScreen)
        {
            // With the field of view at 50 and rate 40, each step is (75-50)/40 = 0.625, applied
            // once per physics step so it lands on 75.
            float stepFactor = (75 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += stepFactor;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            //16：9设备面积扩大
            float stepFactor = (90 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += stepFactor;
                yield return new WaitForFixedUpdate();
            }
        }

        // The fan and guide handlers are only subscribed after the zoom, and DetectFogNumber
        // removes these same five subscriptions.
        userInput.dragRecognizer.OnGesture += DragRecognizer_Chuifengji;
        userInput.fingerDown.OnFingerDown += FingerDown_Chuifengji;
        userInput.fingerUp.OnFingerUp += FingerUp_Chuifengji;
        userInput.fingerDown.OnFingerDown += FingerDown_Guide;
        userInput.dragRecognizer.OnGesture += DragRecognizer_Guide;

        player.DetectChuifengji();

        yield return new WaitForSeconds(2);
        // Two seconds after input opens, ContinueDetectTouch starts with the guide object and 5.
        StartCoroutine(ContinueDetectTouch(fingerGuideClick, 5));
        jialong.PlayHuxiAnimation();
    }

    //引导停止显示
    void DragRecognizer_Guide(DragGesture gesture)
    {
        // Any drag or finger-down clears canShowGuide and resets time.
        canShowGuide = false;
        time = 0;
    }
    void FingerDown_Guide(FingerDownEvent eventData)
    {
        canShowGuide = false;
        time = 0;
    }

    void FingerUp_Chuifengji(FingerUpEvent eventData)
    {
        // Reverses FingerDown_Chuifengji: stops the fan sound and boat fan, and stops the
        // detection coroutine, which works by name because it was started by name.
        App.MgrAudio.DestroyAudio("fan");
        App.MgrAudio.Play("fan_stop", false);

        player.StopChuifengji();
        StopCoroutine("IEDetectChuisanFog");

        yezishu.GetComponent<Animator>().speed = 0.25f;
        var floatFlower = flower.GetComponentsInChildren<Floating>();
        foreach (var item in floatFlower)
        {
            item.enabled = false;
        }
    }

    IEnumerator LookAtEnd(float rate)
    {
        var cam = Camera.main;
        cam.transform.DOMove(new Vector3(325.9f, 0, -10), 2).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);
        // This loop steps once per frame, whereas ZoomCameraFieldOfView steps once per physics
        // step.
        float stepFactor = (50 - cam.fieldOfView) / rate;
        for (int i = 0; i < rate; i++)
        {
            cam.fieldOfView += stepFactor;
            yield return null;
        }
    }

    void FingerDown_Chuifengji(FingerDownEvent eventData)
    {
        // Presses made while two or more touches are down are ignored entirely.
        if(FingerGestures.Touches.Count<2)
        {
            player.ActiveChuifengji();
            App.MgrAudio.DestroyAudio("fan_stop");
            App.MgrAudio.Play("fan",true);

            StartCoroutine("IEDetectChuisanFog");
            // The fan and fog detection run for any single press, but aiming and the leaf and
            // flower motion only happen when the press is right of the screen point 3 units ahead
            // of the boat.
            if (eventData.Position.x > Camera.main.WorldToScreenPoint(playerTransform.position + Vector3.right * 3).x)
            {
                StartCoroutine(ChuifengjiAim(eventData));
                yezishu.GetComponent<Animator>().speed = 1;
                var floatFlower = flower.GetComponentsInChildren<Floating>();
                foreach (var item in floatFlower)
                {
                    item.enabled = true;
                }
            }
        }
    }
    //吹风机对准吹散气雾
    IEnumerator ChuifengjiAim(FingerDownEvent eventData)
    {
        // Re-aims at the original press position for 30 frames, because eventData is captured at
        // press time.
        for (int i = 0; i < 30; i++)
        {
            player.ChuifengjiAimTo(eventData.Position);
            yield return null;
        }
    }

    //检测吹风机吹到的气雾
    IEnumerator IEDetectChuisanFog()
    {
        // Samples finger 0 every 0.1 s until FingerUp_Chuifengji stops it by name.
        while (true)
        {
            DetectChuisanFog(FingerGestures.GetFinger(0).Position);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void DragRecognizer_Chuifengji(DragGesture gesture)
    {
        // Uses the same right-of-boat threshold as a press, so drags left of it leave the aim
        // unchanged.
        if (gesture.Position.x > Camera.main.WorldToScreenPoint(playerTransform.position + Vector3.right * 3).x)
        {
            player.ChuifengjiAimTo(gesture.Position);
        }
    }

    void SetYezishuAndFlowerStatus()
    {
        yezishu.GetComponent<Animator>().speed = 0.25f;
        var floatFlower = flower.GetComponentsInChildren<Floating>();
        foreach (var item in floatFlower)
        {
            item.enabled = false;
        }
    }

    IEnumerator DetectFogNumber(int leftFogNum)
    {
        while (true)
        {
            // The count is checked every 0.5 s.
            if (bossFog.childCount <= leftFogNum)
            {

                App.MgrAudio.DestroyAudio("fan");
                App.MgrAudio.Play("fan_stop", false);

                player.StopChuifengji();

                canShowGuideFlag = false;
                userInput.dragRecognizer.OnGesture -= DragRecognizer_Chuifengji;
                userInput.fingerDown.OnFingerDown -= FingerDown_Chuifengji;
                userInput.fingerUp.OnFingerUp -= FingerUp_Chuifengji;
                userInput.fingerDown.OnFingerDown -= FingerDown_Guide;
                userInput.dragRecognizer.OnGesture -= DragRecognizer_Guide;
                player.touchFactor = 0;
                player.StopDetectChuifengji();
                ChangeBackground(3);
                jialong.PlayGanxieAnimator();
                yezishu.GetComponent<Animator>().speed = 0.25f;

                Floating[] floatFlower = flower.GetComponentsInChildren<Floating>();

                foreach (Floating item in floatFlower)
                {
                    item.enabled = false;
                }

                // The loop count is fixed here, and each pass addresses the first child; an
                // exception in a pass is logged and the loop moves on, with 0.35 s between passes.
                int childCount = bossFog.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    try
                    {
                        bossFog.GetChild(0).GetComponent<Scene5Fog>().MakeDispear();
                    }
                    catch (Exception)
                    {
                        Debug.Log("error");
                    }
                    yield return new WaitForSeconds(0.35f);
                }
                // ShowEndMovie runs once after the loop, and yield break ends the polling.
                ShowEndMovie();
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator ChuifengInterval()
    {
        while (true)
        {
            // Runs for the rest of the object's life, since nothing stops this coroutine.
            flagTime += Time.deltaTime;
            yield return null;
        }
    }

    void DetectChuisanFog(Vector2 touchPos)
    {
        // With an interval of 1, at most one fog piece is cleared per second, however fast
        // detection polls.
        if (flagTime < chuifengjiInterval)
            return;

        // A depth of 10 places the touch point 10 units in front of the camera.
        Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 10));
        // The ray starts 0.8 up from the Chuifengji and aims at the touch point offset 1.5 down,
        // on the Default layer only; any object it hits must carry Scene5Fog.
        RaycastHit2D hit = Physics2D.Raycast(Chuifengji.position + Vector3.up * 0.8f, touchWorldPos - Chuifengji.position - Vector3.up * 1.5f, 1000, LayerMask.GetMask("Default"));
        if (hit.collider)
        {
            hit.transform.GetComponent<Scene5Fog>().MakeDispear();
            flagTime = 0;
            jialong.PlayKaixinAnimator();
        }
    }

    IEnumerator BoatMoveToSecondRailway()
    {
        for (int i = 0; i < 30; i++)
        {
            // Pushes the boat along its own right direction with default force mode for 30
            // consecutive frames.
            playerTransform.GetComponent<Rigidbody>().AddForce(playerTransform.right);
            yield return null;
        }
    }

    void ChangeBackground(int n)
    {
        // 0 fades BG1 out and BG2 in, 1 reverses that, 2 fades BG1 out and BG3 in, 3 reverses
        // that; any other n does nothing.
        if (n == 0)
        {
            BG1.DOColor(new Color(1, 1, 1, 0), 1);
            BG2.DOColor(new Color(1, 1, 1, 1), 1);
        }
        else if (n == 1)
        {
            BG2.DOColor(new Color(1, 1, 1, 0), 1);
            BG1.DOColor(new Color(1, 1, 1, 1), 1);
        }
        else if (n == 2)
        {
            BG1.DOColor(new Color(1, 1, 1, 0), 1);
            BG3.DOColor(new Color(1, 1, 1, 1), 1);
        }
        else if (n == 3)
        {
            BG3.DOColor(new Color(1, 1, 1, 0), 1);
            BG1.DOColor(new Color(1, 1, 1, 1), 1);
        }
    }

    void ChangeCloudsColor(bool isStorm)
    {
        // GetComponentsInChildren also returns a SpriteRenderer on clouds_changeable itself.
        SpriteRenderer[] cloudsSR = clouds_changeable.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in cloudsSR)
        {
            if (isStorm)
            {
                item.DOColor(new Color(103 / 255f, 122 / 255f, 143 / 255f, 100 / 255f), 1);
            }
            else
            {
                item.DOColor(new Color(236 / 255f, 254 / 255f, 240 / 255f, 1), 1);
            }
        }
    }
    void ChangeRocksColor(bool isStorm)
    {
        if (isStorm)
        {
            rock.DOColor(new Color(141 / 255f, 124 / 255f, 153 / 255f, 100 / 255f), 1);

            // Child 0 of rock must be a SpriteRenderer and child 1 a ParticleSystem.
            rock.transform.GetChild(0).GetComponent<SpriteRenderer>().DOColor(new Color(180 / 255f, 164 / 255f, 182 / 255f, 100 / 255f), 1);

            // The particle start color changes instantly, while the sprites fade over 1 s.
            rock.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(117 / 255f, 115 / 255f, 137 / 255f, 1);
        }
        else
        {
            rock.DOColor(new Color(223 / 255f, 200 / 255f, 192 / 255f, 1f), 1);
            rock.transform.GetChild(0).GetComponent<SpriteRenderer>().DOColor(Color.white, 1);

            rock.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = new Color(172 / 255f, 189 / 255f, 192 / 255f, 1);
        }
    }
    void ChangeFogDispear(bool dispear)
    {
        // A true argument fades every fog sprite to transparent over 1.5 s, and false brings them
        // back.
        SpriteRenderer[] cloudsSR = fog_changeable.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in cloudsSR)
        {
            if (dispear)
            {
                item.DOColor(new Color(1, 1, 1, 0), 1.5f);
            }
            else
            {
                item.DOColor(new Color(1, 1, 1, 1), 1.5f);
            }
        }
    }

    IEnumerator ChangeWaterToNight(bool isStorm)
    {
        // Starts from the fixed endpoint rather than the current color, then takes 20 Slerp steps
        // of 0.15 at 0.05 s apart, about 1 s in total; 0.85^20 ≈ 0.039 of the gap remains at the
        // end.
        Vector3 save1;
        Vector3 save2;
        if (isStorm)
        {
            save1 = water1Normal;
            save2 = water2Normal;
            for (int i = 0; i < 20; i++)
            {
                save1 = Vector3.Slerp(save1, water1Storm, 0.15f);
                save2 = Vector3.Slerp(save2, water2Storm, 0.15f);
                // Alpha is fixed at 0.5, and the material's shader must expose "_Color".
                waterBG1.SetColor("_Color", new Color(save1.x, save1.y, save1.z, 0.5f));
                waterBG2.SetColor("_Color", new Color(save2.x, save2.y, save2.z, 0.5f));
                yield return new WaitForSeconds(0.05f);
            }
        }
        else
        {
            save1 = water1Storm;
            save2 = water2Storm;
            for (int i = 0; i < 20; i++)
            {
                save1 = Vector3.Slerp(save1, water1Normal, 0.15f);
                save2 = Vector3.Slerp(save2, water2Normal, 0.15f);
                waterBG1.SetColor("_Color", new Color(save1.x, save1.y, save1.z, 0.5f));
                waterBG2.SetColor("_Color", new Color(save2.x, save2.y, save2.z, 0.5f));
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
