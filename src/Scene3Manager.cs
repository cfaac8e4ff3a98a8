/*
 * Runs the third scene of a boat ride. In Awake it attaches handlers to trigger volumes. These
 * switch the weather between calm and storm (background crossfade, cloud and rock tints, rain
 * audio, water flags, boat particle rate), launch waves and start the final boss sequence.
 * isStormWeather is shared by the weather triggers and MakeWave, and isMakingWave keeps waves from
 * overlapping. The end trigger leads to EnterBossMode, which starts the camera zoom. The zoom
 * subscribes the fish-shooting touch handler only once it has run, and GameEndAct unsubscribes it
 * again before showing the end movie.
 */
using System.Collections;
using UnityEngine;
using System;
using DG.Tweening;

public class Scene3Manager : BaseSceneManager
{
    public SpriteRenderer BG1;
    public SpriteRenderer BG2;
    public Transform clouds_changeable;
    public Transform rocks_changeable;
    [Tooltip("负责背景切换的4个位置")]
    public TriggerController[] stormTri;
    [Tooltip("水面")]
    public WaterTester waterPlane;
    [Tooltip("End触发")]
    public TriggerController endTri;
    public TriggerController treasureTri;
    public TriggerController waveTri;
    public TriggerController waveTri2;
    public TreasureboxCollection treasurebox;
    public SanjiaolongStatus sanjiaolong;
    public ShayuAnimation[] shayus;
    public Transform basket;
    public Transform fish;
    public GameObject fishPrefab;
    public Transform waveMaker;
    public GameObject fingerGuideClick;
    private bool fishCanShoot = true;
    private bool isMakingWave = false;
    private Transform selectedScene3Fish;
    /// <summary>
    /// Hides the base class's player member with the boat component that Awake fetches from
    /// playerTransform.
    /// </summary>
    private new Scene3Boat player;
    /// <summary>
    /// Read by the weather triggers and by MakeWave, so a repeated entry into a trigger of the same
    /// kind does nothing.
    /// </summary>
    private bool isStormWeather = false;
    private void Awake()
    {
        player = playerTransform.GetComponent<Scene3Boat>();
        userInput = GetComponent<UserInput>();

        //宝箱指示
        treasureTri.onTriggerEnter += () =>
        {
            // The finger guide on the treasure box appears half a second after the boat enters the
            // trigger.
            App.MgrTool.YieldMethod(0.5f, () =>
            {
                treasurebox.ShowFingerGuideClick();
            });
        };
        //背景颜色切换
        stormTri[0].onTriggerEnter += () =>
        {
            // Entries 0 and 3 switch back to calm weather, but only when a storm is active: they
            // fade BG1 in and BG2 out over one second and set the boat particle rate back to 40.
            if (isStormWeather)
            {
                App.MgrAudio.DestroyAudio("rain", 0f);
                App.MgrAudio.Play("rain_stop");
                ChangeCloudsColor(false);
                ChangeRocksColor(false);
                BG1.DOColor(new Color(1, 1, 1, 1), 1f);
                BG2.DOColor(new Color(1, 1, 1, 0), 1f);
                StopCoroutine("MakeWave");
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                isStormWeather = false;
                player.particleEmissionAmount = 40;
            }
        };
        stormTri[1].onTriggerEnter += () =>
        {
            // Entries 1 and 2 start the storm, but only from calm weather. They crossfade to BG2,
            // turn on wave detection and water creation, raise the particle rate to 100 and launch
            // a wave from x 251.4.
            if (!isStormWeather)
            {
                App.MgrAudio.Play("rain_start");
                // The looping rain sound starts 0.847 seconds after the one-shot rain_start sound.
                App.MgrTool.YieldMethod(0.847f, () =>
                {
                    App.MgrAudio.Play("rain", true);
                });
                ChangeCloudsColor(true);
                ChangeRocksColor(true);
                BG1.DOColor(new Color(1, 1, 1, 0), 1f);
                BG2.DOColor(new Color(1, 1, 1, 1), 1f);
                // isStormWeather only becomes true two lines below, but Unity runs a coroutine's
                // body up to its first yield when it starts, so MakeWave still sees calm weather
                // here.
                StartCoroutine(MakeWave(new Vector3(251.4f, -1.2f)));
                waterPlane.needDetectWave = true;
                waterPlane.createWater = true;
                isStormWeather = true;
                player.particleEmissionAmount = 100;
            }
        };
        stormTri[2].onTriggerEnter += () =>
        {
            if (!isStormWeather)
            {
                App.MgrAudio.Play("rain_start");
                App.MgrTool.YieldMethod(0.847f, () =>
                {
                    App.MgrAudio.Play("rain", true);
                });
                ChangeCloudsColor(true);
                ChangeRocksColor(true);
                BG1.DOColor(new Color(1, 1, 1, 0), 1f);
                BG2.DOColor(new Color(1, 1, 1, 1), 1f);
                StartCoroutine(MakeWave(new Vector3(251.4f, -1.2f)));
                waterPlane.needDetectWave = true;
                waterPlane.createWater = true;
                isStormWeather = true;
                player.particleEmissionAmount = 100;
            }
        };
        stormTri[3].onTriggerEnter += () =>
        {
            if (isStormWeather)
            {
                App.MgrAudio.DestroyAudio("rain", 0f);
                App.MgrAudio.Play("rain_stop");
                ChangeCloudsColor(false);
                ChangeRocksColor(false);
                BG1.DOColor(new Color(1, 1, 1, 1), 1f);
                BG2.DOColor(new Color(1, 1, 1, 0), 1f);
                StopCoroutine("MakeWave");
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                isStormWeather = false;
                player.particleEmissionAmount = 40;
            }
        };
        stormTri[4].onTriggerEnter += () =>
        {
            // Turns off the water flags and sets the particle rate back to 40, but leaves
            // isStormWeather set.
            if (isStormWeather)
            {
                StopCoroutine("CreateWaves");
                waterPlane.needDetectWave = false;
                waterPlane.createWater = false;
                player.particleEmissionAmount = 40;
            }
        };
        //造浪
        waveTri.onTriggerEnter += () =>
        {
            // MakeWave quits at once unless a storm is active and no wave is already running, so
            // these extra waves only happen during a storm.
            StartCoroutine(MakeWave(new Vector3(229.7f, -1.2f)));
        };
        waveTri2.onTriggerEnter += () =>
        {
            StartCoroutine(MakeWave(new Vector3(276.4f, -1.2f)));
        };
        //结局
        endTri.onTriggerEnter += () =>
        {
            sanjiaolong.StartAction();
            foreach (var item in shayus)
            {
                item.StartAction();
            }
            EnterBossMode();
            // Horizontal input stops here, so the boss sequence plays without the player steering.
            userInput.getHorizontalInput = false;
        };
    }

    //发射鱼，鱼砸大白
    private void OnFingerDown_ShootFish(FingerDownEvent eventData)
    {
        // Cooldown gate: it is set false below and only set true again when the fish in the basket
        // has risen back into place.
        if (!fishCanShoot)
        {
            return;
        }

        Vector2 screenCanvasPos = Camera.main.WorldToScreenPoint(basket.position);
        Vector2 force = eventData.Position - screenCanvasPos;
        // Clamping y to 200..2000 gives every throw an upward component. A tap below the basket
        // gives a negative y, which becomes 200.
        force = new Vector2(force.x, Mathf.Clamp(force.y, 200, 2000));

        GameObject newFish = Instantiate(fishPrefab);
        newFish.transform.position = fish.position;
        // Each thrown fish starts fading after 3 seconds, over 4 seconds with InQuint easing, and
        // is destroyed when the fade completes.
        App.MgrTool.YieldMethod(3, delegate ()
        {
            newFish.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 4f).SetEase(Ease.InQuint).OnComplete(() =>
              {
                  Destroy(newFish);
              });
        });

        float x = eventData.Position.x - screenCanvasPos.x;
        float rate = x / Screen.width;
        // The throw strength grows with the horizontal distance from the basket as a fraction of
        // screen width, times a random 40..70, capped at 25. Example: a tap 270 px right of the
        // basket on a 1080 px wide screen gives a rate of 0.25. With a roll of 60 that is a force
        // of 15 along the normalized (x, clamped y) direction.
        newFish.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(new Vector3(force.x, force.y)) * Mathf.Clamp(Mathf.Abs(rate) * UnityEngine.Random.Range(40f, 70f), 0f, 25f));
        App.MgrTool.YieldMethod(3, () =>
        {
            if (newFish.activeInHierarchy)
            {
                newFish.GetComponent<Scene3Fish>().MakeFloating();
            }
        });

        //进CD
        Vector3 localPos = fish.localPosition;
        fishCanShoot = false;
        // The basket fish drops 0.5 units and tweens back up over 1.5 seconds; shooting is allowed
        // again only when that tween completes.
        fish.localPosition = localPos + new Vector3(0, -0.5f);
        fish.DOLocalMoveY(0.5f, 1.5f).SetRelative().OnComplete(() =>
        {
            fishCanShoot = true;
        });
    }

    private IEnumerator MakeWave(Vector3 startPos)
    {
        // At most one wave runs at a time, and only during a storm.
        if (isMakingWave || !isStormWeather)
        {
            yield break;
        }

        App.MgrAudio.Play("big_wave");
        waterPlane.canMakeBigWave = true;
        isMakingWave = true;
        waterPlane.isMakingWave = true;
        //造浪上升下降
        waveMaker.position = startPos;
        // The wave maker rises to local y 6.5 over 2 seconds while drifting 50 units left over 4
        // seconds. After 3 seconds it sinks to -1.2 over 1 second, and then it snaps back to its
        // start.
        waveMaker.DOLocalMoveY(6.5f, 2f).SetEase(Ease.Linear);
        waveMaker.DOLocalMoveX(-50, 4f).SetRelative();
        yield return new WaitForSeconds(3f);

        waveMaker.DOLocalMoveY(-1.2f, 1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1f);

        waveMaker.position = startPos;

        waterPlane.isMakingWave = false;
        waterPlane.canMakeBigWave = false;
        // The 6-second wait keeps isMakingWave set, so a new wave can start at the earliest 10
        // seconds after this one began.
        yield return new WaitForSeconds(6f);
        isMakingWave = false;
    }

    private void OnFingerUp_Shayu(FingerUpEvent eventData)
    {
        if (null != selectedScene3Fish)
        {
            Sequence fly = DOTween.Sequence();
            // The released clone falls 10 units over 3 seconds. Meanwhile the sequence waits 1
            // second and then fades it out over 1 second.
            selectedScene3Fish.DOMoveY(-10, 3).SetRelative();
            fly.AppendInterval(1)
                .Append(selectedScene3Fish.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 1))
                .AppendCallback(() =>
                {
                });
            fly.Play();
            selectedScene3Fish = null;
        }
    }

    private void DragRecognizer_Shayu(DragGesture gesture)
    {
        if (null != selectedScene3Fish)
        {
            // z = 10 puts the dragged clone 10 units in front of the camera, the same depth used
            // when it was created.
            selectedScene3Fish.position = Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10));
        }
    }

    void Update()
    {
    }

    private void OnDisable()
    {
        // Removing a handler that was never added does nothing, so this is harmless if the boss
        // stage was never reached.
        userInput.fingerDown.OnFingerDown -= OnFingerDown_ShootFish;
    }

    //抓捕场景鱼
    private void OnFingerDown_Shayu(FingerDownEvent figerEvent)
    {
        Camera cam = Camera.main;
        Ray ray = cam.ScreenPointToRay(new Vector3(figerEvent.Position.x, figerEvent.Position.y, 10));
        RaycastHit raycastHit;

        if (Physics.Raycast(ray, out raycastHit))
        {
            // Only a hit on an object named exactly Scene3Fish is grabbed. The player drags a
            // copy, and the copy's sorting order of 121 sets its draw order.
            if ("Scene3Fish" == raycastHit.collider.transform.name)
            {
                selectedScene3Fish = Instantiate(raycastHit.collider.gameObject).transform;
                ((SpriteRenderer)selectedScene3Fish.GetComponent<SpriteRenderer>()).sortingOrder = 121;
                selectedScene3Fish.position = Camera.main.ScreenToWorldPoint(new Vector3(figerEvent.Position.x, figerEvent.Position.y, 10));

                Transform tmp = raycastHit.collider.transform;
                //进CD
                Vector3 localPos = tmp.localPosition;
                // The source fish loses its collider, drops 0.5 units and rises back over 2
                // seconds. Its collider comes back only then, so it can't be grabbed again during
                // that time.
                tmp.GetComponent<BoxCollider>().enabled = false;
                tmp.localPosition = localPos + new Vector3(0, -0.5f);
                tmp.DOLocalMoveY(0.5f, 2f).SetRelative().OnComplete(() =>
                {
                    tmp.GetComponent<BoxCollider>().enabled = true;
                });
            }
        }
    }

    private void ChangeCloudsColor(bool isStorm)
    {
        SpriteRenderer[] renderers = clouds_changeable.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in renderers)
        {
            if (isStorm)
            {
                // One cloud, matched by name, gets its own storm tint; every other child sprite
                // gets a second storm tint.
                if (item.name == "云5")
                {
                    item.DOColor(new Color(149f / 255, 126f / 255, 156f / 255), 1f);
                }
                else
                {
                    item.DOColor(new Color(164f / 255, 145f / 255, 172f / 255, 1f), 1f);
                }
            }
            else
            {
                // Every child sprite under the root tweens to the same calm tint over one second,
                // the same length as the background crossfade.
                item.DOColor(new Color(252f / 255, 249f / 255, 233f / 255, 1f), 1f);
            }
        }
    }
    private void ChangeRocksColor(bool isStorm)
    {
        SpriteRenderer[] renderers = rocks_changeable.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in renderers)
        {
            if (isStorm)
            {
                item.DOColor(new Color(131f / 255, 113f / 255, 141f / 255), 1f);
            }
            else
            {
                item.DOColor(new Color(213f / 255, 216f / 255, 239f / 255, 1f), 1f);
            }
        }
    }
    //空气墙随机溅花
    private IEnumerator CreateWaves()
    {
        while (true)
        {
            // Loops until stopped: every 1.2 to 2 seconds, a splash of strength 5 and size 60
            // appears 25 units left or right of the player at random.
            waterPlane.ObjectEnteredWater(playerTransform.position + Vector3.right * 25 * (UnityEngine.Random.value > 0.5f ? -1 : 1), 5f, 60f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.2f, 2f));
        }
    }
    //进入final boss
    private void EnterBossMode()
    {
        StartCoroutine(ZoomCameraFieldOfView(40));
        waterPlane.createWater = true;
        playerTransform.DOMove(new Vector3(310.4f, -2.6f), 0.5f);
        // Freezing X on the rigidbody, with exploreForce set to 1, holds the boat near the boss
        // position that the DOMove moves it to.
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.exploreForce = 1;
        //一系列触发动作
        StartCoroutine(SanjiaolongMovie());
    }

    private IEnumerator SanjiaolongMovie()
    {
        //三角龙发怒
        SanjiaolongStatus._instance.PlayHujiuAnimator();
        //三角龙发射水球
        yield return new WaitForSeconds(4);
        // Uses the static SanjiaolongStatus._instance, not the serialized sanjiaolong field, and
        // plays the second animation 4 seconds after the first.
        SanjiaolongStatus._instance.PlayHuxiAnimator();
    }

    private IEnumerator ZoomCameraFieldOfView(float rate)
    {
        Camera cam = Camera.main;
        // The camera controller is switched off here and nothing in this class switches it back
        // on. From here the camera moves only through these scripted tweens.
        cam.GetComponent<CameraController>().enabled = false;
        StartCoroutine(LookAtEnd(20));
        yield return new WaitForSeconds(4f);

        cam.transform.DOMove(new Vector3(320.2f, -1.5f, -10), 1f);
        if (isWideScreen)
        {
            // rate is the number of steps. Example: a field of view of 60 with rate 40 and the
            // wide-screen target of 75 gives 0.375 per fixed update over 40 steps. Non-wide
            // screens aim for 90 instead.
            float step = (75 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += step;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            float step = (90 - cam.fieldOfView) / rate;
            for (int i = 0; i < rate; i++)
            {
                cam.fieldOfView += step;
                yield return new WaitForFixedUpdate();
            }
        }
        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.Play("box_open");
        basket.DOLocalRotate(new Vector3(0, 0, 40), 1, RotateMode.Fast);
        Vector3 localPos = fish.localPosition;
        fish.localPosition = localPos + new Vector3(0, -0.5f);
        fish.gameObject.SetActive(true);
        fish.DOLocalMoveY(0.5f, 2f).SetRelative().OnComplete(() =>
        {
            // Shooting is enabled only once the fish has risen into the tilted basket, so a tap
            // during the reveal throws nothing.
            userInput.fingerDown.OnFingerDown += OnFingerDown_ShootFish;
        });
        yield return new WaitForSeconds(1f);
        userInput.fingerDown.OnFingerDown += OnFingerDown_Guide;
        StartCoroutine(ContinueDetectTouch(fingerGuideClick, 5f));
    }

    private void OnFingerDown_Guide(FingerDownEvent eventData)
    {
        // Any touch clears the base class's guide flag and timer, which ContinueDetectTouch,
        // started above, works with.
        canShowGuide = false;
        time = 0;
    }

    private IEnumerator LookAtEnd(float rate)
    {
        Camera cam = Camera.main;
        cam.transform.DOMove(new Vector3(327f, -3.3f, -10), 2f);
        yield return new WaitForSeconds(2f);

        // The step is computed after the 2-second move from the field of view at that moment, then
        // applied over rate frames. With rate 20 and a field of view of 45, each frame adds 1
        // toward 65.
        float step = (65 - cam.fieldOfView) / rate;
        for (int i = 0; i < rate; i++)
        {
            cam.fieldOfView += step;
            yield return null;
        }
    }

    public void GameEndAct()
    {
        // Both touch handlers are removed before the delayed end movie, so taps after the game
        // ends have no effect.
        userInput.fingerDown.OnFingerDown -= OnFingerDown_ShootFish;
        userInput.fingerDown.OnFingerDown -= OnFingerDown_Guide;
        App.MgrTool.YieldMethod(1f, () =>
        {
            ShowEndMovie();
            canShowGuideFlag = false;
        });
    }
}
