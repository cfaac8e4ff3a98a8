/*
 * Runs the scene's opening sequence: a timed chain of audio cues, then gameplay, which starts
 * after 6.5 seconds or on the first finger press, whichever comes first. StartGame fades the
 * screen, hides the start object, moves the player 20 units left and forces rightward input for
 * 2.5 seconds before enabling the wall and handing horizontal input back. A right-button hint
 * fades in and then fades out once the player is far enough right. ShowEndMovie plays the ending
 * overlay and returns to the title scene, by tap or automatically, with endLoading making sure the
 * load happens once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//BaseSceneManager.cs
public class BaseSceneManager : MonoBehaviour
{
    public Transform playerTransform;
    public int sceneNumber;
    public int expSceneNumber;
    protected float time;
    public Sprite collectionFXSprite;
    protected bool canShowGuideFlag = true;
    protected bool canShowGuide = true;
    protected UserInput userInput;
    public Transform end;
    public Transform start;
    public Transform cubeWall;
    protected bool isWideScreen;
    public SpriteRenderer rightBtn;

    public WaterTester m_water;
    bool endLoading;

    protected void Start()
    {
        userInput = this.transform.GetComponent<UserInput>();
        // Recorded before StartGame moves the player 20 units left, so the hint in
        // DetectPlayerRightMove needs 35 units of travel from that moved position to reach the
        // 15-unit mark.
        startPosX = playerTransform.position.x;

        float screenRatio = (float)Screen.width / (float)Screen.height;
        // A 16:9 screen (1.778) counts as wide; 16:10 (1.6) and 4:3 (1.333) do not.
        isWideScreen = screenRatio >= 1.7f ? true : false;

        // Shifts the wall left in proportion to how much wider the screen is than 4:3, and zeroes
        // its local y and z; for 16:9, (1.778 - 1.333) * 6.25 is about 2.78 units, while 4:3 gives
        // no shift.
        cubeWall.localPosition = new Vector3(cubeWall.localPosition.x - (screenRatio - 1.33333f) * 6.25f, 0, 0);
        cubeWall.gameObject.SetActive(false);
        userInput.getHorizontalInput = false;
        // Removed again in StartGame, so only the first press skips the intro.
        userInput.fingerDown.OnFingerDown += OnFingerDown_StartMovie;

        Invoke("StartGame", 6.5f);

        StartCoroutine("PlaySounds");
    }

    IEnumerator PlaySounds()
    {
        App.MgrAudio.Play("background_command", false, 1, 1);
        App.MgrAudio.Play("alarm", false, 1, 1);
        yield return new WaitForSeconds(0.45f);
        App.MgrAudio.Play("footstep_3", false, 1, 1);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("footstep_3", false, 1, 1);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("footstep_3", false, 1, 1);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("button_red", false, 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.Play("button_red", false, 1, 1);
        yield return new WaitForSeconds(0.3f);
        App.MgrAudio.Play("ui", false, 1, 1);
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Play("baby_dino_radio" + sceneNumber, false, 1, 1);
        yield return new WaitForSeconds(1.3f);
        App.MgrAudio.Play("player_dino", false, 1, 1);
    }

    private void OnFingerDown_StartMovie(FingerDownEvent eventData)
    {
        // Cancelling the pending Invoke keeps StartGame from running a second time; the coroutine
        // can be stopped by name because it was started by name.
        CancelInvoke("StartGame");
        StopCoroutine("PlaySounds");
        App.MgrAudio.DestroyAudio("background_command");
        App.MgrAudio.DestroyAudio("alarm");
        App.MgrAudio.DestroyAudio("footstep_3");
        App.MgrAudio.DestroyAudio("button_red");
        App.MgrAudio.DestroyAudio("ui");
        App.MgrAudio.DestroyAudio("baby_dino_radio" + sceneNumber);
        App.MgrAudio.DestroyAudio("player_dino");

        StartGame();
    }

    private void StartGame()
    {
        m_water.canMakeSounds = true;
        App.MgrAudio.Play("background", true, 1, 1);
        userInput.fingerDown.OnFingerDown -= OnFingerDown_StartMovie;
        FadeScene.Fade.Init(0, 0.3f);
        App.MgrTool.YieldMethod(1f, () =>
       {
           start.gameObject.SetActive(false);
           FadeScene.Fade.Init(1, -0.3f);
           App.MgrTool.YieldMethod(0.5f, () =>
           {
               rightBtn.DOColor(new Color(1, 1, 1, 1), 0.5f);
               StartCoroutine(DetectPlayerRightMove());
           }
           );
       }
       );

        // The move happens at once, while the screen is still fading to black.
        playerTransform.position += Vector3.left * 20;
        StartCoroutine("BoatKeepMove");
        GetComponent<MgrExp>().enabled = true;
        // The forced rightward input runs for 2.5 seconds before the player gets control.
        App.MgrTool.YieldMethod(2.5f, () =>
         {
             StopCoroutine("BoatKeepMove");
             cubeWall.gameObject.SetActive(true);
             userInput.getHorizontalInput = true;
         }
       );
    }

    /// <summary>
    /// Writes the static input factors every frame, overriding any other value for as long as it
    /// runs, and only stops through StopCoroutine by name.
    /// </summary>
    IEnumerator BoatKeepMove()
    {
        while (true)
        {
            UserInput.horizontalFactor = 1;
            UserInput.clampFactor = 4;
            yield return null;
        }
    }

    private float startPosX;

    IEnumerator DetectPlayerRightMove()
    {

        while (true)
        {
            // Polls every 0.1 seconds and fades the button out once, then ends.
            if (playerTransform.position.x - startPosX >= 15)
            {
                rightBtn.DOColor(new Color(1, 1, 1, 0), 1.5f);
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// Shows fingerGuide while canShowGuide is true and hides it while it is false, checking every
    /// 0.1 seconds. time grows by 0.1 each tick, so once it passes hintInterval, canShowGuide is
    /// set back to true on every tick. Clearing canShowGuideFlag ends the loop; the guide is then
    /// hidden and all three fields are reset for the next call.
    /// </summary>
    protected IEnumerator ContinueDetectTouch(GameObject fingerGuide, float hintInterval = 5)
    {
        while (true)
        {
            while (canShowGuideFlag)
            {
                if (canShowGuide && !fingerGuide.activeInHierarchy)
                    fingerGuide.SetActive(true);
                else if (!canShowGuide && fingerGuide.activeInHierarchy)
                    fingerGuide.SetActive(false);
                time += 0.1f;
                if (time > hintInterval)
                    canShowGuide = true;
                yield return new WaitForSeconds(0.1f);
            }
            if (fingerGuide.activeInHierarchy)
                fingerGuide.SetActive(false);
            time = 0;
            canShowGuideFlag = true;
            canShowGuide = true;
            yield break;
        }
    }

    #region //Create FX animation
    public void CreateTouchedFX(Vector3 pos)
    {
        GameObject fx = new GameObject("FX");
        fx.transform.localScale = Vector3.zero;
        fx.transform.position = pos;
        fx.AddComponent<SpriteRenderer>().sprite = collectionFXSprite;
        fx.GetComponent<SpriteRenderer>().sortingOrder = 130;
        fx.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.5f);
        // Grows from zero to 0.6 with an OutBack overshoot while fading to transparent over the
        // same 0.5 seconds; the object is destroyed when the scale tween completes.
        fx.transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            Destroy(fx);
        });
    }
    #endregion

    public void ShowEndMovie()
    {
        StartCoroutine("IE_ShowEndMovie");
    }

    IEnumerator IE_ShowEndMovie()
    {
        yield return new WaitForSeconds(1.5f);
        App.MgrAudio.Play("yeah", false, 1, 1);
        App.MgrTool.YieldMethod(2.5f, () =>
        {
            App.MgrAudio.Play("hehehe", false, 1, 1);
        }
        );

        end.gameObject.SetActive(true);
        // Darkens the first child to a dark grey at about 69% opacity (176/255).
        end.GetChild(0).GetComponent<SpriteRenderer>().DOColor(new Color(27f / 255, 27f / 255, 27f / 255, 176f / 255), 1f);
        end.GetChild(1).DOScale(Vector3.one * 50, 1.5f);
        // The animator stays frozen for the first second while the second child scales up.
        end.GetChild(1).GetComponent<Animator>().speed = 0;
        App.MgrTool.YieldMethod(1, () =>
        {
            end.GetChild(1).GetComponent<Animator>().speed = 1;
        }
        );
        // These delays count from after the 1.5-second wait, so a tap is accepted from 3.5 seconds
        // after ShowEndMovie and the automatic load fires at 5.5 seconds.
        App.MgrTool.YieldMethod(2, () =>
         {
             userInput.fingerDown.OnFingerDown += OnFingerDown_End;
         }
        );
        App.MgrTool.YieldMethod(4, () =>
        {
            // Shared with OnFingerDown_End, so the analytics event and the title load happen only
            // once, whichever path runs first.
            if (endLoading) return;
            endLoading = true;
            FireBaseAnalytic.LogEvent("End_Exp" + expSceneNumber.ToString());
            App.MgrLevel.Load("title", 0.3f, LoadType.LoadingCacheStreamFadeAsync);
        }
        );
    }

    void OnFingerDown_End(FingerDownEvent eventData)
    {
        if (endLoading) return;
        endLoading = true;
        FireBaseAnalytic.LogEvent("End_Exp" + expSceneNumber.ToString());
        App.MgrLevel.Load("title", 0.3f, LoadType.LoadingCacheStreamFadeAsync);
        // Only the tap path fades out the two voice clips; the automatic path leaves them playing.
        App.MgrAudio.DestroyAudio("yeah", 0.5f);
        App.MgrAudio.DestroyAudio("hehehe", 0.5f);
    }
}
