/*
 * Drives an animated title screen. It cycles through four scenes, each with its own background,
 * water tint, weather, props and particle effects, and waits for a tap to load the next level.
 * Awake picks a random starting scene and shifts the two scrolling strips part1 and part2 so that
 * scene's props are in view. Update keeps both strips sliding left. Trigger callbacks on the
 * strips' children call ChangeSceneTo as each group of props arrives. ChangeSceneTo fans out to
 * the colour, weather and fade helpers and starts the per-scene bird or meteor sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TitleUIManager : MonoBehaviour
{
    public SpriteRenderer[] sceneBGs;
    public Transform[] moveableObject;
    public SpriteRenderer water;
    public SpriteRenderer waterFront;

    public Transform part1;
    public Transform part2;
    public Transform boat;
    public Transform hainiao;
    public Transform[] hainiaos;
    public Transform[] paths;

    public ParticleSystem rain;
    public ParticleSystem star;
    public ParticleSystem snow;

    public Transform button;
    public Transform title;

    public Transform fogs;
    public Transform fogs2;

    public Transform[] liuxings;

    /// <summary>
    /// Cycled by ChangeToNextScene through 0..3 and passed on as a scene number 1..4.
    /// </summary>
    private int num = 0;
    private Tweener t;
    private TapRecognizer tapRecognizer;

    /// <summary>
    /// Duration in seconds of every colour fade; the backgrounds, water, weather-linked props and
    /// strip sprites all share it.
    /// </summary>
    private float fadeInterval = 0.5f;
    /// <summary>
    /// RGBA tints for the water, indexed by scene 1..4; ChangeWaterColor passes them to DOColor
    /// through the implicit Vector4-to-Color conversion.
    /// </summary>
    private Vector4 waterColor1 = new Vector4(0.29803923f, 0.85882354f, 0.8509804f, 1f);
    private Vector4 waterColor2 = new Vector4(0.34509805f, 0.57254905f, 0.6862745f, 1f);
    private Vector4 waterColor3 = new Vector4(0.50980395f, 0.58431375f, 0.9607843f, 1f);
    private Vector4 waterColor4 = new Vector4(0.36862746f, 0.6392157f, 0.92156863f, 1f);


    private void Awake()
    {
        // The integer overload of Random.Range excludes its upper bound, so the starting scene is
        // 1, 2, 3 or 4.
        RandomScene(UnityEngine.Random.Range(1, 5));

        App.MgrAudio.Play("bgm", true);
    }

    private void Start()
    {
        // A relative, infinitely yoyoing tween makes the boat bob 0.1 units down and back up, one
        // second each way.
        boat.DOLocalMoveY(-0.1f, 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // The repeat interval is drawn once here, so every later bird flight reuses that same
        // 15–20 second gap.
        InvokeRepeating("HainiaoMove", 2f, UnityEngine.Random.Range(15f, 20f));

        // part1's child 0 is scene 1's prop group. Its trigger fires as the strip carries it in,
        // switches the scene, and sends moveableObject 0 and, 5 seconds later, moveableObject 4
        // across from x 21 to local x -21 over 14 seconds.
        part1.GetChild(0).GetComponentInChildren<TriggerController>().onTriggerEnter += () =>
        {
            ChangeSceneTo(1);
            moveableObject[0].position = new Vector3(21f, -5, 0);
            moveableObject[0].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            App.MgrTool.YieldMethod(5f, () =>
            {
                moveableObject[4].position = new Vector3(21f, -5, 0);
                moveableObject[4].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            });
        };
        // Scene 2 also sweeps the first fog bank through, starting 2 seconds after the switch.
        part1.GetChild(1).GetComponentInChildren<TriggerController>().onTriggerEnter += () =>
        {
            ChangeSceneTo(2);
            moveableObject[1].position = new Vector3(21f, -5, 0);
            moveableObject[1].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            App.MgrTool.YieldMethod(2f, () => {
                MoveTheFogs(1);
            });
            App.MgrTool.YieldMethod(5f, () =>
            {
                moveableObject[5].position = new Vector3(21f, -5, 0);
                moveableObject[5].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            });


        };
        // Scene 3 uses slightly different heights, -5.47 and -4.84, for its two props.
        part2.GetChild(0).GetComponentInChildren<TriggerController>().onTriggerEnter += () =>
        {
            ChangeSceneTo(3);
            moveableObject[2].position = new Vector3(21f, -5.47f, 0);
            moveableObject[2].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            App.MgrTool.YieldMethod(5f,() =>
            {
                moveableObject[6].position = new Vector3(21f, -4.84f, 0);
                moveableObject[6].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            });



        };
        // Scene 4 sweeps the second fog bank, fogs2, instead of the first.
        part2.GetChild(1).GetComponentInChildren<TriggerController>().onTriggerEnter += () =>
        {
            ChangeSceneTo(4);
            moveableObject[3].position = new Vector3(21f, -5, 0);
            moveableObject[3].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            App.MgrTool.YieldMethod(2f, () => {
                MoveTheFogs(2);
            });
            App.MgrTool.YieldMethod(5f, () =>
            {
                moveableObject[7].position = new Vector3(21f, -5, 0);
                moveableObject[7].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            });
            
            
        };

        tapRecognizer = GetComponent<TapRecognizer>();
        // Taps are only subscribed once the button's 2-second slide finishes, so input is ignored
        // during the intro.
        button.DOLocalMoveY(0, 2).OnComplete(() =>
        {
            tapRecognizer.OnGesture += OnTapRecognizerTouch;
        });

        // Child 0 of title is kept for Chinese system languages; any other language hides it and
        // shows child 1.
        if((Application.systemLanguage != SystemLanguage.Chinese) && (Application.systemLanguage != SystemLanguage.ChineseSimplified))
        {
            title.GetChild(0).gameObject.SetActive(false);
            title.GetChild(1).gameObject.SetActive(true);
        }
        
        title.DOLocalMoveY(4, 1f);

    }

    void HainiaoMove()
    {
        // Each flight restarts from this fixed world position. The children's world positions are
        // read only after the move, so the path is taken relative to the reset spot.
        hainiao.position = new Vector3(-21.83f, 8.59f, 0);
        Vector3[] path = new Vector3[hainiao.childCount];

        for (int i = 0; i < hainiao.childCount; i++)
        {
            path[i] = hainiao.GetChild(i).position;
        }

        // The path is a snapshot array, so the tween follows fixed points even though the children
        // move along with their parent.
        hainiao.DOPath(path, UnityEngine.Random.Range(10f, 15f), PathType.Linear, PathMode.Full3D, resolution: 10);
    }



    /// <summary>
    /// Sets up the chosen starting scene. number is expected to be 1..4, because it is used as an
    /// array index after subtracting one.
    /// </summary>
    private void RandomScene(int number)
    {
        // The starting scene's first prop begins further right and travels faster than the
        // trigger-spawned ones: from 27 to -20 in 12 seconds.
        moveableObject[number - 1].position = new Vector3(27, -5, 0);
        moveableObject[number - 1].DOLocalMoveX(-20, 12).SetEase(Ease.Linear);

        if (number == 1)
        {
            ChangeSceneTo(1);

        }
        else if (number == 2)
        {
            // These offsets, roughly 33.5 units per scene, advance both strips as if they had
            // already scrolled past the earlier scenes. For example, number 4 shifts them by
            // -100.5.
            part1.position += new Vector3(-33.4f, 0, 0);
            part2.position += new Vector3(-33.4f, 0, 0);

            ChangeSceneTo(2);
            MoveTheFogs(1);
        }
        else if (number == 3)
        {
            part1.position += new Vector3(-67.1f, 0, 0);
            part2.position += new Vector3(-67.1f, 0, 0);

            ChangeSceneTo(3);
        }
        else if (number == 4)
        {
            part1.position += new Vector3(-100.5f, 0, 0);
            part2.position += new Vector3(-100.5f, 0, 0);

            ChangeSceneTo(4);
            MoveTheFogs(2);

        }

        // Scene 1's props sit on part1's child 0 and start visible. Any other start must fade them
        // out, because MakeObjectsFadeIn only fades out the previous scene's group.
        if(number != 1)
        {
            SpriteRenderer[] temp = part1.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1,1,1,0), fadeInterval);
            }

        }


    }

    /// <summary>
    /// number 1 drives fogs and number 2 drives fogs2. Each bank's four children are reset to fixed
    /// local positions and then slide 70 units left. Child 0 drifts over 13 seconds; the others
    /// take a random 8–9 seconds.
    /// </summary>
    private void MoveTheFogs(int number)
    {
        if(number == 1)
        {
            fogs.GetChild(0).localPosition = new Vector3(41f, 8, 0);
            fogs.GetChild(1).localPosition = new Vector3(38f, -1.5f, 0);
            fogs.GetChild(2).localPosition = new Vector3(28.5f, -3.3f, 0);
            fogs.GetChild(3).localPosition = new Vector3(49.3f, -3.3f, 0);

            fogs.GetChild(0).DOLocalMoveX(-70, 13).SetRelative();


            for (int i = 1; i < fogs.childCount; i++)
            {
                fogs.GetChild(i).DOLocalMoveX(-70, UnityEngine.Random.Range(8f, 9f)).SetRelative();
            }
        }
        else if(number == 2)
        {
            fogs2.GetChild(0).localPosition = new Vector3(41f, 8, 0);
            fogs2.GetChild(1).localPosition = new Vector3(38f, -1.5f, 0);
            fogs2.GetChild(2).localPosition = new Vector3(28.5f, -3.3f, 0);
            fogs2.GetChild(3).localPosition = new Vector3(49.3f, -3.3f, 0);

            fogs2.GetChild(0).DOLocalMoveX(-70, 13).SetRelative();


            for (int i = 1; i < fogs2.childCount; i++)
            {

                // Only the second bank's trailing fogs use linear easing; the first bank keeps
                // DOTween's default ease.
                fogs2.GetChild(i).DOLocalMoveX(-70, UnityEngine.Random.Range(8f, 9f)).SetRelative().SetEase(Ease.Linear);
            }



        }







    }

    void Update()
    {
        // Both strips scroll left at 2 units per second, frame-rate independent.
        part1.Translate(Vector3.left * Time.deltaTime * 2);
        part2.Translate(Vector3.left * Time.deltaTime * 2);

        // A strip that has scrolled past x -100 jumps back to x 35. Its next scene's props then
        // come in from the right, keeping the loop endless.
        if (part1.position.x < -100)
        {
            part1.position = new Vector3(35, 0, 0);
        }

        if (part2.position.x < -100)
        {
            part2.position = new Vector3(35, 0, 0);
        }
    }

    /// <summary>
    /// The order matters only for readability; each helper starts independent tweens. Scene 1 also
    /// releases the gull flock, and scene 3 starts the meteors.
    /// </summary>
    void ChangeSceneTo(int number)
    {
        ChangeBackgroundColor(number);
        ChangeWaterColor(number);
        ChangeWeather(number);
        MakeObjectsFadeIn(number);


        if (number == 1)
        {
            // Started by name, which the string overload of StartCoroutine requires to match the
            // method exactly.
            StartCoroutine("E_HainiaoMove");
            App.MgrTool.YieldMethod(5f, () =>
            {
                moveableObject[4].position = new Vector3(21f, -5, 0);
                moveableObject[4].DOLocalMoveX(-21, 14).SetEase(Ease.Linear);
            });
        }
        else if(number == 3)
        {
            StartCoroutine(E_LiuxingMove());
        }




    }

    /// <summary>
    /// Resets every liuxings entry to one launch point, then fires them in bursts: one first, then
    /// three, then two, then two. Each one triggers its "Start" animation and moves by a random
    /// left-down offset in 1.1–1.4 seconds. The array needs at least eight entries.
    /// </summary>
    IEnumerator E_LiuxingMove()
    {
        yield return new WaitForSeconds(2f);

        Transform[] temp = liuxings;
        foreach (Transform t in temp)
        {
            t.position = new Vector3(8.96f, 8.06f, 0);
        }
        liuxings[0].GetComponent<Animator>().SetTrigger("Start");
        liuxings[0].DOMove(new Vector3(UnityEngine.Random.Range(-5f,-10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();

        yield return new WaitForSeconds(2f);

        // Indices 1, 2 and 3, each staggered by a random 0.25–0.75 seconds.
        for(int i=1;i< 4;i++)
        {
            liuxings[i].GetComponent<Animator>().SetTrigger("Start");
            liuxings[i].DOMove(new Vector3(UnityEngine.Random.Range(-7.5f, -10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.75f));
        }


        yield return new WaitForSeconds(2f);

        liuxings[4].GetComponent<Animator>().SetTrigger("Start");
        liuxings[4].DOMove(new Vector3(UnityEngine.Random.Range(-7.5f, -10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.75f));

        liuxings[5].GetComponent<Animator>().SetTrigger("Start");
        liuxings[5].DOMove(new Vector3(UnityEngine.Random.Range(-7.5f, -10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();

        yield return new WaitForSeconds(2f);

        liuxings[6].GetComponent<Animator>().SetTrigger("Start");
        liuxings[6].DOMove(new Vector3(UnityEngine.Random.Range(-7.5f, -10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.75f));

        liuxings[7].GetComponent<Animator>().SetTrigger("Start");
        liuxings[7].DOMove(new Vector3(UnityEngine.Random.Range(-7.5f, -10f), UnityEngine.Random.Range(-4f, -5f), 0), UnityEngine.Random.Range(1.1f, 1.4f)).SetRelative();


    }

    /// <summary>
    /// After 5 seconds, launches each gull in hainiaos 0.5 seconds apart along the matching paths
    /// entry. paths therefore needs at least as many entries as hainiaos.
    /// </summary>
    IEnumerator E_HainiaoMove()
    {
        yield return new WaitForSeconds(5f);

        for (int i = 0; i < hainiaos.Length; i++)
        {
            Transform tmp_hainiao = hainiaos[i];
            tmp_hainiao.GetComponent<Animator>().SetTrigger("Fly");
            tmp_hainiao.localPosition = new Vector3(47.4f, 19.5f, 0);

            Vector3[] path = new Vector3[paths[i].childCount];
            for (int j = 0; j < paths[i].childCount; j++)
            {
                path[j] = paths[i].GetChild(j).localPosition;
            }

            // Each gull plays a fixed sequence after landing: Land, then Cry 2.5 seconds later,
            // then Fly at 4.5 seconds. It then moves up-left by (-30, 10) over 5 seconds, lands,
            // and snaps back to the launch spot for the next scene-1 cycle.
            tmp_hainiao.DOLocalPath(path, UnityEngine.Random.Range(3f, 6f), PathType.Linear, PathMode.Full3D, resolution: 10).OnComplete(() =>
            {
                tmp_hainiao.GetComponent<Animator>().SetTrigger("Land");
                App.MgrTool.YieldMethod(2.5f, () =>
                {
                    tmp_hainiao.GetComponent<Animator>().SetTrigger("Cry");
                });

                App.MgrTool.YieldMethod(4.5f, () =>
                {
                    tmp_hainiao.GetComponent<Animator>().SetTrigger("Fly");
                    tmp_hainiao.DOMove(new Vector3(-30, 10, 0), 5).SetRelative().OnComplete(() =>
                    {
                        tmp_hainiao.GetComponent<Animator>().SetTrigger("Land");
                        tmp_hainiao.localPosition = new Vector3(47.4f, 19.5f, 0);

                    });

                });

            });

            yield return new WaitForSeconds(0.5f);
        }
    }


    /// <summary>
    /// Responds only to taps that hit a selectable object and are not over the UI. It unsubscribes
    /// first so a second tap cannot start another load, then shakes the tapped object, loads
    /// "choose", plays the press sound and fades out the music and rain.
    /// </summary>
    public void OnTapRecognizerTouch(TapGesture gesture)
    {
        if (gesture.Selection != null)
        {
            if (!UICamera.isOverUI)
            {
                tapRecognizer.OnGesture -= OnTapRecognizerTouch;
                t.Kill();
                
                App.MgrTool.TweenShake(gesture.Selection.gameObject);
                App.MgrLevel.Load("choose", 0.3f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("press");
                App.MgrAudio.DestroyAudio("bgm", 0.5f);
                App.MgrAudio.DestroyAudio("rain");
            }
        }
    }

    /// <summary>
    /// Steps through scenes with wraparound. For example, num 3 becomes 4, and 4 % 4 = 0, so scene
    /// 1 is shown. Only the background and water change here.
    /// </summary>
    void ChangeToNextScene()
    {
        num++;
        num %= 4;
        ChangeBackgroundColor(num + 1);
        ChangeWaterColor(num + 1);
    }

    /// <summary>
    /// sceneBGs[i] belongs to scene i + 1. The matching background fades in and every other one
    /// fades out, so a number outside 1..sceneBGs.Length fades them all out.
    /// </summary>
    void ChangeBackgroundColor(int number)
    {
        for (int i = 0; i < sceneBGs.Length; i++)
        {
            if (number != i + 1)
            {
                sceneBGs[i].DOColor(new Color(1f, 1f, 1f, 0f), fadeInterval);
            }
            else if (number == i + 1)
            {
                sceneBGs[i].DOColor(new Color(1f, 1f, 1f, 1f), fadeInterval);
            }
        }
    }

    /// <summary>
    /// Scene groups are laid out across the strips: 1 is part1 child 0, 2 is part1 child 1, 3 is
    /// part2 child 0, and 4 is part2 child 1. Each case fades in its own group and fades out the
    /// previous scene's group.
    /// </summary>
    void MakeObjectsFadeIn(int number)
    {
        if (number == 1)
        {
            SpriteRenderer[] temp = part2.GetChild(1).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 0), fadeInterval);
            }

            temp = part1.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 1), fadeInterval);
            }
        }
        else if (number == 2)
        {
            SpriteRenderer[] temp = part1.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 0), fadeInterval);
            }

            temp = part1.GetChild(1).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 1), fadeInterval);
            }
        }
        else if (number == 3)
        {
            SpriteRenderer[] temp = part1.GetChild(1).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 0), fadeInterval);
            }

            temp = part2.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 1), fadeInterval);
            }
        }
        else if (number == 4)
        {
            SpriteRenderer[] temp = part2.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 0), fadeInterval);
            }

            temp = part2.GetChild(1).GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in temp)
            {
                sr.DOColor(new Color(1, 1, 1, 1), fadeInterval);
            }
        }




    }

    /// <summary>
    /// The front water layer takes the same RGB as the main water at a fixed 0.5 alpha, so the back
    /// layer shows through.
    /// </summary>
    void ChangeWaterColor(int number)
    {
        if (number == 1)
        {
            water.DOColor(waterColor1, fadeInterval);
            waterFront.DOColor(new Color(waterColor1.x, waterColor1.y, waterColor1.z, 0.5f), fadeInterval);
        }
        else if (number == 2)
        {
            water.DOColor(waterColor2, fadeInterval);
            waterFront.DOColor(new Color(waterColor2.x, waterColor2.y, waterColor2.z, 0.5f), fadeInterval);
        }
        else if (number == 3)
        {
            water.DOColor(waterColor3, fadeInterval);
            waterFront.DOColor(new Color(waterColor3.x, waterColor3.y, waterColor3.z, 0.5f), fadeInterval);
        }
        else if (number == 4)
        {
            water.DOColor(waterColor4, fadeInterval);
            waterFront.DOColor(new Color(waterColor4.x, waterColor4.y, waterColor4.z, 0.5f), fadeInterval);
        }
    }

    /// <summary>
    /// The particle systems keep running. Weather is shown or hidden by setting startColor alpha,
    /// which affects only newly emitted particles, so existing ones finish naturally.
    /// </summary>
    void ChangeWeather(int number)
    {
        if (number == 1)
        {
            snow.startColor = new Color(1, 1, 1, 0);
        }
        else if (number == 2)
        {
            rain.startColor = new Color(1, 1, 1, 1);

            App.MgrAudio.Play("rain_start");
            // The looping rain sound starts 0.847 seconds after the one-shot rain_start sound.
            App.MgrTool.YieldMethod(0.847f, ()=>
            {
                App.MgrAudio.Play("rain", true);
            });
            
        }
        else if (number == 3)
        {
            rain.startColor = new Color(1, 1, 1, 0);
            star.gameObject.SetActive(true);

            // The rain loop is stopped only if it is playing, so the rain_stop sound does not play
            // when the start scene was 3 and no rain ever began.
            if(App.MgrAudio.IsPlaying("rain"))
            {
                App.MgrAudio.DestroyAudio("rain");
                App.MgrAudio.Play("rain_stop");

            }
        }
        else if (number == 4)
        {
            snow.startColor = new Color(1, 1, 1, 1);
            star.gameObject.SetActive(false);
        }
    }







}
