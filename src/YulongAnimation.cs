/*
 * Controls a creature that swims left, catches the boat on contact, lifts it, and releases it on a
 * tap or after 5 s. StartMove must run first, because it sets the tween t that the first collision
 * with an object named "Boat" kills. That collision replaces the move, schedules
 * PlayFangxiaAnimation, plays the Tuoqi lift, and blocks horizontal input and boat force. Two
 * seconds later, it subscribes the tap handler and runs the finger guide loop.
 * PlayFangxiaAnimation runs once, unsubscribes the handler, ends the guide loop and starts
 * LeaveAway, which restores input and boat force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class YulongAnimation : MonoBehaviour
{
    public UserInput userInput;
    public WaterTester waterPlane;
    public Scene4Boat boat;
    public GameObject fingerGuideClick;
    public Sprite collectionFXSprite;
    protected float time = 0f;
    protected bool canShowGuideFlag = true;
    protected bool canShowGuide = true;
    private bool fangxiaFlag;
    private Animator ani;
    private CapsuleCollider coll;
    private bool tuoqiFlag = false;
    private Tweener t;

    void Awake()
    {
        ani = GetComponent<Animator>();
        coll = GetComponent<CapsuleCollider>();
    }

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("PlayZhayanAnimation", 1f, 3f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayZhayanAnimation()
    {
        ani.SetTrigger("Zhayan");
    }

    public void PlayTuoqiAnimation()
    {
        ani.SetTrigger("Tuoqi");
        StartCoroutine(RaiseCollider());
        transform.DOLocalMoveY(-0.50f, 1);
        // A single AddForce call with the default force mode, applied in one frame.
        boat.GetComponent<Rigidbody>().AddForce(Vector3.up * 35);
        PlayerStatus._instance.PlayShengqiAnimator();
    }

    IEnumerator RaiseCollider()
    {
        // Twenty steps 0.1 s apart, about 2 s in total. Each step slerps 10% of the remaining way,
        // so about 0.9^20 ≈ 12% of the angle and length gap to the target remains at the end.
        for (int i = 0; i < 20; i++)
        {
            coll.center = Vector3.Slerp(coll.center, new Vector3(2.72f, 2.05f, 0f), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator LeaveAway()
    {
        yield return new WaitForSeconds(1f);
        PlayerStatus._instance.PlayKaixin2Animator();
        transform.DOLocalMoveY(-1.12f, 1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1f);
        boat.exploreForce = 3f;
        userInput.getHorizontalInput = true;
        waterPlane.createWater = false;
        // SetRelative makes this a move of (-30, -10, 0) from the current local position.
        transform.DOLocalMove(new Vector3(-30, -10, 0), 5f).SetRelative().SetEase(Ease.Linear);
    }

    public void StartMove()
    {
        // Moves to absolute local x -30 over 20 s, then disables the box collider and sinks away
        // by a relative offset.
        t = transform.DOLocalMoveX(-30, 20).SetEase(Ease.Linear).OnComplete(() =>
        {
            GetComponent<BoxCollider>().enabled = false;
            transform.DOLocalMove(new Vector3(-10, -10, 0), 5f).SetRelative().SetEase(Ease.Linear);
        });
    }

    public void PlayFangxiaAnimation()
    {
        if (!fangxiaFlag)
        {
            userInput.tapRecognizer.OnGesture -= TapRecognizer_Yulong;
            // The guide loop sees this on its next 0.1 s tick, then hides the guide and resets its
            // fields.
            canShowGuideFlag = false;
            waterPlane.createWater = true;
            ani.SetTrigger("Fangxia");
            // Child 0 is shown during the tow and hidden on release.
            transform.GetChild(0).gameObject.SetActive(false);
            coll.enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(LeaveAway());
            fangxiaFlag = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // tuoqiFlag makes only the first contact with the boat count.
        if (collision.gameObject.name == "Boat" && !tuoqiFlag)
        {
            t.Kill();
            App.MgrAudio.Play("fish_yell_1", false, 1f, 1f);
            // Now relative: a further 30 units left over 20 s from the point of contact.
            transform.DOLocalMoveX(-30, 20).SetEase(Ease.Linear).SetRelative();
            // Releases automatically after 5 s if no tap comes first; after a tap, fangxiaFlag
            // turns this later call into a no-op.
            Invoke("PlayFangxiaAnimation", 5f);
            PlayTuoqiAnimation();
            transform.GetChild(0).gameObject.SetActive(true);
            userInput.getHorizontalInput = false;
            boat.exploreForce = 0;

            tuoqiFlag = true;
            StartCoroutine(AddTapRecognizer());
        }
    }
    IEnumerator AddTapRecognizer()
    {
        yield return new WaitForSeconds(2f);
        userInput.tapRecognizer.OnGesture += TapRecognizer_Yulong;
        StartCoroutine(ContinueDetectTouch(fingerGuideClick));
    }

    private void TapRecognizer_Yulong(TapGesture gesture)
    {
        // The selection is matched by name, so any object with this object's name counts.
        if (gesture.Selection != null && gesture.Selection.name == gameObject.name)
        {
            App.MgrAudio.Play("fish_yell_2", false, 1f, 1f);
            PlayFangxiaAnimation();
            // With a perspective camera, z 10 puts the effect 10 units in front of the camera at
            // the tapped pixel.
            CreateTouchedFX(Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, 10f)));
        }
    }
    /// <summary>
    /// Every 0.1 s, shows or hides fingerGuide to match canShowGuide, and after 50 ticks (time &gt;
    /// 5) sets canShowGuide true. It loops until canShowGuideFlag is false, then hides the guide
    /// and resets its fields so it can run again.
    /// </summary>
    protected IEnumerator ContinueDetectTouch(GameObject fingerGuide)
    {
        while (canShowGuideFlag)
        {
            if (canShowGuide && !fingerGuide.activeInHierarchy)
            {
                fingerGuide.SetActive(true);
            }
            else if (!canShowGuide && fingerGuide.activeInHierarchy)
            {
                fingerGuide.SetActive(false);
            }
            time += 0.1f;
            if (time > 5)
            {
                canShowGuide = true;
            }
            yield return new WaitForSeconds(0.1f);
        }
        //引导结束
        if (fingerGuide.activeInHierarchy)
        {
            fingerGuide.SetActive(false);
        }
        time = 0;
        canShowGuideFlag = true;
        canShowGuide = true;

    }

    public void CreateTouchedFX(Vector3 pos)
    {
        // Grows from scale 0 to 0.6 with an OutBack ease while fading to transparent over 0.5 s,
        // then destroys itself; sortingOrder 130 draws it above sprites with lower orders.
        GameObject fx = new GameObject("FX");
        fx.transform.localScale = Vector3.zero;
        fx.transform.position = pos;
        fx.AddComponent<SpriteRenderer>().sprite = collectionFXSprite;
        fx.GetComponent<SpriteRenderer>().sortingOrder = 130;
        fx.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.5f);
        fx.transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => { Destroy(fx); });
    }
}
