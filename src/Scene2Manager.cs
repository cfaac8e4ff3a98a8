/*
 * Runs a scripted boat level: Awake hooks trigger zones to events, Update switches the boat
 * between water and railway modes, and a boss sequence ends the scene. The feiyu triggers fire
 * only after their reset trigger re-arms them and more than 10 seconds have passed since their
 * last run. The railway start zone enables the railway colliders, and Update then changes boat
 * physics, camera and audio as the player crosses the RailwayPos x bounds; the end zone disables
 * them again. The boss trigger turns off horizontal input and enters boss mode, which zooms the
 * camera and, after a delay, subscribes the touch handlers. DetectFire polls the fires until none
 * remain, then unsubscribes those handlers and shows the end movie.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene2Manager : BaseSceneManager
{
    public Transform bossTransform;

    [Tooltip("到达该位置，飞鱼开始运动")]
    public TriggerController feiyuTri1;

    [Tooltip("到达该位置，飞鱼开始运动")]
    public TriggerController feiyuTri2;
    [Tooltip("到达该位置，飞鱼开始运动")]
    public TriggerController feiyuResetTri1;
    [Tooltip("到达该位置，飞鱼开始运动")]
    public TriggerController feiyuResetTri2;

    [Tooltip("海龟")]
    public BaseAnimalAnimation[] haigui;
    [Tooltip("到达该位置，海龟开始运动")]
    public TriggerController haiguiTri;

    [Tooltip("铁轨开始和结束为止")]
    public Transform[] RailwayPos;
    [Tooltip("到达此位置，将第一段导轨较少层级")]
    public TriggerController railwayTri;
    [Tooltip("第一段铁轨")]
    public MeshRenderer railwayMR;

    [Tooltip("到达该位置，第二条飞鱼飞上船")]
    public TriggerController feiyu2Tri;
    [Tooltip("到达该位置，开始Boss画面")]
    public TriggerController bossTri;

    public TriggerController m_railwayStart;
    public TriggerController m_railwayEnd;

    public Ferr2DT_PathTerrain[] m_railwayFerr;

    [Tooltip("火")]
    public GameObject fires;
    public GameObject fingerGuide;
    public MeshRenderer liquidWater;

    public LPParticleSpawner spawner3;

    /// <summary>
    /// True once Update has applied the railway settings, so each transition runs once per crossing
    /// instead of every frame.
    /// </summary>
    private bool onRailway = false;
    /// <summary>
    /// Guards the one-time part of EnterBossMode.
    /// </summary>
    private bool isBossActed = false;
    /// <summary>
    /// Set by the m_railwayStart zone and cleared by the m_railwayEnd zone; Update does nothing
    /// while it is false.
    /// </summary>
    private bool canOnTheRailway = false;

    public FeiyuAnimation[] ani_feiyu;
    public FeiyuAnimation[] ani_feiyu2;
    public FeiyuAnimation[] ani_feiyu3;

    /// <summary>
    /// Armed by the matching reset trigger and cleared on every entry to the feiyu trigger, whether
    /// or not the group ran.
    /// </summary>
    private bool feiyu1CanAct = false;
    private bool feiyu2CanAct = false;

    /// <summary>
    /// Starts at -10 so the first entry passes the time check, for example at Time.time 0.5: 0.5 -
    /// (-10) = 10.5 &gt; 10.
    /// </summary>
    private float feiyu1Time = -10f;
    private float feiyu2Time = -10f;

    private Scene2Boat player;

    private void Awake()
    {

        if(liquidWater) liquidWater.sortingOrder = 81;

        // spawner3 is stopped one second after Awake and restarted only by the boss trigger.
        App.MgrTool.YieldMethod(1f , () =>{
            spawner3.StopSpawning();
        });
        

        // playerTransform must carry a Scene2Boat; the trigger lambdas and Update all use this
        // reference.
        player = playerTransform.GetComponent<Scene2Boat>();

        userInput = GetComponent<UserInput>();

        feiyuTri1.onTriggerEnter += () =>
        {
            // Both conditions are needed: armed by feiyuResetTri1 and more than 10 seconds since
            // the last run.
            if (feiyu1CanAct && Time.time - feiyu1Time > 10)
            {
                App.MgrTool.YieldMethod(1.0f , () =>{
                    PlayerStatus._instance.PlayKaixinAnimator();
                });
                

                foreach(FeiyuAnimation ani in ani_feiyu)
                {
                    ani.gameObject.SetActive(true);
                    ani.StartAnimation();
                }
                player.SetFeiyuStatus(0);
                feiyu1Time = Time.time;
            }

            // Disarming on every entry means a second pass does nothing, even after 10 seconds,
            // until feiyuResetTri1 is hit again.
            feiyu1CanAct = false;

        };
        feiyuTri2.onTriggerEnter += () =>
        {
            if (feiyu2CanAct && Time.time - feiyu2Time > 10)
            {
                App.MgrTool.YieldMethod(1 , () =>{
                    PlayerStatus._instance.PlayKaixinAnimator();
                });
                
                foreach (FeiyuAnimation ani in ani_feiyu2)
                {
                    ani.gameObject.SetActive(true);
                    ani.StartAnimation();
                }
                // The ani_feiyu3 group starts 0.75 seconds after the ani_feiyu2 group.
                App.MgrTool.YieldMethod(0.75f , () =>{
                    foreach (FeiyuAnimation ani in ani_feiyu3)
                    {
                        ani.gameObject.SetActive(true);
                        ani.StartAnimation();
                    }
                });
               

                feiyu2Time = Time.time;
            }

            feiyu2CanAct = false;

        };
        feiyuResetTri1.onTriggerEnter += () =>
        {
            feiyu1CanAct = true;
        };
        feiyuResetTri2.onTriggerEnter += () =>
        {
            feiyu2CanAct = true;
        };
        // Unguarded, so SetFeiyuStatus(1) is called again on every entry.
        feiyu2Tri.onTriggerEnter += () =>
        {
            player.SetFeiyuStatus(1);
        };
        haiguiTri.onTriggerEnter += () =>
        {
            foreach(BaseAnimalAnimation hg in haigui)
            {
                hg.StartAnimation();
            }
        };
        railwayTri.onTriggerEnter += () =>
        {
            StartCoroutine(BoatMoveToSecondRailway());
        };
        bossTri.onTriggerEnter += () =>
        {
            userInput.getHorizontalInput = false;
            EnterBossMode();
            // DetectFire polls alongside the boss setup and ends the scene once the fires are
            // gone.
            StartCoroutine(DetectFire());
            spawner3.StartSpawning();
        };
        m_railwayStart.onTriggerEnter += () =>
        {
            // The guard keeps repeated entries from reapplying the railway setup until the end
            // zone resets the flag.
            if (!canOnTheRailway)
            {
                canOnTheRailway = true;
                SetTheRailwayCollider(true);
                liquidWater.sortingOrder = 81;
            }
        };
        m_railwayEnd.onTriggerEnter += () =>
        {
            if (canOnTheRailway)
            {
                canOnTheRailway = false;
                SetTheRailwayCollider(false);
                liquidWater.sortingOrder = 60;
            }
        };

    }

    /// <summary>
    /// A frame where x lies strictly between the two bounds enters railway mode, and one where x
    /// lies outside them leaves it. With bounds 10 and 50, x = 12 enters and x = 51 leaves. A frame
    /// exactly on a bound matches neither branch.
    /// </summary>
    void Update()
    {
        if (!canOnTheRailway)
            return;

        if (playerTransform.position.x > RailwayPos[0].position.x && playerTransform.position.x < RailwayPos[1].position.x && !onRailway)
        {
            player.acceleration = 1.5f;
            player.moveSpeed = 7.8f;
            player.autoFixBoatRotate = false;
            player.exploreForce = 0;
            player.SetWaveFX(false);
            onRailway = true;

            // absoluteY stays true until the return tween at the exit completes.
            Camera.main.GetComponent<CameraController>().absoluteY = true;
            Camera.main.transform.DOMoveY(1.4f, 1.5f);

            App.MgrAudio.Play("waterfall_in");
            // The looping clip starts 0.967 seconds after the intro clip.
            App.MgrTool.YieldMethod(0.967f, () =>
            {
                App.MgrAudio.Play("waterfall", true);

            });
        }
        else if ((playerTransform.position.x < RailwayPos[0].position.x || playerTransform.position.x > RailwayPos[1].position.x ) && onRailway)
        {
            // moveSpeed is restored at once, but acceleration only after one second.
            App.MgrTool.YieldMethod(1, () =>
            {
                player.acceleration = 0.6f;
            });
            player.moveSpeed = 8;
            // Invoke calls the method by its name, so renaming SetBoatOnWater would stop onSky
            // from being cleared.
            Invoke("SetBoatOnWater", 0.5f);
            player.MakeBoatHorizontal();
            player.exploreForce = 3;
            UserInput.horizontalFactor = 0;
            player.SetWaveFX(true);
            onRailway = false;

            Camera.main.transform.DOMoveY(-1f, 1.5f).OnComplete(() =>
            {
                Camera.main.GetComponent<CameraController>().absoluteY = false;
            });
            

            App.MgrTool.YieldMethod(0.967f, () =>
            {
                App.MgrAudio.DestroyAudio("waterfall");
                App.MgrAudio.Play("waterfall_out");
            });
        }
    }

    /// <summary>
    /// Every entry in m_railwayFerr needs both a MeshCollider and a MeshRenderer, or GetComponent
    /// returns null and the access throws.
    /// </summary>
    void SetTheRailwayCollider(bool isCollider)
    {
        if (isCollider)
        {
            foreach(Ferr2DT_PathTerrain fe in m_railwayFerr)
            {
                fe.GetComponent<MeshCollider>().enabled = true;
                fe.GetComponent<MeshRenderer>().sortingOrder = 90;
            }
        }
        else
        {
            foreach (Ferr2DT_PathTerrain fe in m_railwayFerr)
            {
                fe.GetComponent<MeshCollider>().enabled = false;
                fe.GetComponent<MeshRenderer>().sortingOrder = 61;
            }
        }
    }

    /// <summary>
    /// Logs the name of the 3D object hit by the drag raycast.
    /// </summary>
    private void OnTouchDrag(DragGesture e)
    {
        ScreenRaycastData raycast = e.Raycast;
        Debug.Log(raycast.Hit3D.transform.gameObject.name);
    }

    void SetBoatOnWater()
    {
        player.onSky = false;
    }

    /// <summary>
    /// The sorting order is set on every call; the code after the isBossActed check runs only once.
    /// </summary>
    void EnterBossMode()
    {
        if (liquidWater)
            liquidWater.sortingOrder = 95;

        if (isBossActed)
            return;

        isBossActed = true;

        
        App.MgrAudio.Play("fire_in");
        
        App.MgrTool.YieldMethod(0.787f, () =>
        {
            App.MgrAudio.Play("fire", true);
        });


        Camera mainCamera = Camera.main;
        mainCamera.GetComponent<CameraController>().enabled = false;
        StartCoroutine(ZoomCameraFieldOfView(40f));
        // Moves the boat to a fixed point in 0.5 seconds, then freezes its x position for the boss
        // fight.
        playerTransform.DOMove(new Vector3(124.35f, -3, 0), 0.5f);
        playerTransform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        player.SetWaveFX(false);
        player.exploreForce = 1;

        FujielongStatus._instance.PlayHujiuAnimator();

        liquidWater.material.SetFloat("_botmcut", 0.374f);

        // StartBossMission runs four seconds later; it is invoked by name.
        Invoke("StartBossMission", 4f);
    }

    void StartBossMission()
    {
        // DetectFire removes these same method groups, which is what lets the -= detach them.
        userInput.fingerDown.OnFingerDown += OnFingerDown_SpawnWater;
        userInput.dragRecognizer.OnGesture += OnGesture_SpawnWater;
        player.SetBoatCanSpawnWater(true);


        App.MgrTool.YieldMethod(1, () =>
        {
            StartCoroutine(ContinueDetectTouch(fingerGuide, 5f));
        });
        

        FujielongStatus._instance.PlayHuxiAnimator();
    }

    /// <summary>
    /// Any drag, like any finger-down, clears canShowGuide and resets time, both inherited from
    /// BaseSceneManager.
    /// </summary>
    void OnGesture_SpawnWater(DragGesture gesture)
    {
        canShowGuide = false;
        time = 0;
    }

    void OnFingerDown_SpawnWater(FingerDownEvent eventData)
    {
        canShowGuide = false;
        time = 0;
    }

    /// <summary>
    /// rate is the number of fixed-update steps. Each step adds (target - current) / rate, so the
    /// field of view ends at the target. For example, with a wide screen, a current value of 50 and
    /// rate 40, each step adds (75 - 50) / 40 = 0.625, and 40 steps reach 75. LookAtEnd runs in
    /// parallel during the four-second wait.
    /// </summary>
    IEnumerator ZoomCameraFieldOfView(float rate)
    {
        StartCoroutine(LookAtEnd(40f));
        yield return new WaitForSeconds(4f);
        Camera mainCamera = Camera.main;
        // Child 0 of the main camera must have a Camera; its field of view is kept equal to the
        // main camera's.
        Camera cameraChild = mainCamera.transform.GetChild(0).GetComponent<Camera>();

        mainCamera.transform.DOMove(new Vector3(130, 1, -10), 1f);
        cameraChild.transform.DOMove(new Vector3(130, 1, -10), 1f);

        float speed;

        // isWideScreen picks a target of 75 and a smaller water scale; otherwise the target is 90.
        if (isWideScreen)
        {
            liquidWater.transform.localScale = new Vector3(80f, 38f, 1f);
            speed = (75 - mainCamera.fieldOfView) / rate;
            for (var i = 0.0f; i < rate; i++)
            {
                mainCamera.fieldOfView += speed;
                cameraChild.fieldOfView = mainCamera.fieldOfView;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            liquidWater.transform.localScale = new Vector3(100f, 50f, 1f);
            speed = (90 - mainCamera.fieldOfView) / rate;
            for (var i = 0.0f; i < rate; i++)
            {
                mainCamera.fieldOfView += speed;
                cameraChild.fieldOfView = mainCamera.fieldOfView;
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Moves the camera over two seconds, then steps the field of view toward 50 over rate frames,
    /// using the same per-step formula as the zoom.
    /// </summary>
    IEnumerator LookAtEnd(float rate)
    {
        Camera mainCamera = Camera.main;
        mainCamera.transform.DOMove(new Vector3(135f, -1f, -10), 2f);

        yield return new WaitForSeconds(2f);

        float speed = (50 - mainCamera.fieldOfView) / rate;

        for (var i = 0.0f; i < rate; i++)
        {
            mainCamera.fieldOfView += speed;

            yield return null;
        }
    }


    /// <summary>
    /// Checks every 0.5 seconds and loops until fires has no children left. After cleanup it waits
    /// two seconds before ShowEndMovie.
    /// </summary>
    IEnumerator DetectFire()
    {
        while (true)
        {
            if (fires.transform.childCount <= 0)
            {
                App.MgrAudio.DestroyAudio("fire");
                App.MgrAudio.Play("fire_out");

                App.MgrAudio.DestroyAudio("spray_water_start");
                App.MgrAudio.DestroyAudio("spray_water");
                App.MgrAudio.Play("spray_water_stop");

                FujielongStatus._instance.PlayGanxieAnimator();
                canShowGuideFlag = false;
                userInput.fingerDown.OnFingerDown -= OnFingerDown_SpawnWater;
                userInput.dragRecognizer.OnGesture -= OnGesture_SpawnWater;
                player.SetBoatCanSpawnWater(false);
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(2f);

        ShowEndMovie();
    }

    IEnumerator BoatMoveToSecondRailway()
    {
        // Pushes along playerTransform.right for 30 frames and zeroes horizontalFactor each frame,
        // so player input cannot counter the push.
        for (var i = 0; i < 30; i++)
        {
            playerTransform.GetComponent<Rigidbody>().AddForce(playerTransform.right);
            UserInput.horizontalFactor = 0;
            yield return null;
        }
        yield return new WaitForSeconds(1);

        ChangeRailwaySortingOrder();
    }


    /// <summary>
    /// GetComponentsInChildren includes railwayMR's own transform, so the root object also moves to
    /// the Water layer.
    /// </summary>
    void ChangeRailwaySortingOrder()
    {
        railwayMR.sortingOrder = 79;
        foreach (Transform t in railwayMR.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = LayerMask.NameToLayer("Water");
        }
    }

}
