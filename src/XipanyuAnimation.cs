/*
 * Handles a small fish that drifts left until its trigger touches a collider with targetPos's
 * name. It then attaches to targetPos and slows the boat. While attached, it picks an animation
 * from the boat's speed and the player's input. It falls off after 15 to 18 seconds, or sooner
 * when tapped, giving the boat its speed back. The call order is StartMove, then OnTriggerEnter,
 * then SuckTheBoat, which starts DetectDirection and the fall timer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
/// <summary>
/// 小吸盘鱼的状态只有3种，分别是 向前，向后，静止
/// </summary>
public class XipanyuAnimation : MonoBehaviour
{
    XipanyuStatus xipanyuStatus = XipanyuStatus.Idle;
    XipanyuStatus oldStatus;
    public UserInput userInput;
    [Tooltip("吸盘鱼吸的目标")]
    public Transform targetPos;
    public Scene5Boat boat;
    Animator ani;
    Tweener t;

    bool isDiaoluo;

    // Use this for initialization
    void Awake()
    {
        ani = GetComponent<Animator>();
    }

    void Start()
    {
        // Plays the Zhayan trigger every 3 seconds for the object's whole lifetime, starting after
        // 1 second.
        InvokeRepeating("PlayZhayanAnimation", 1f, 3);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartMove()
    {
        // The tween is kept in t so that OnTriggerEnter can kill it before the fish attaches.
        t = transform.DOLocalMoveX(-30, 20).SetEase(Ease.Linear);
    }


    public void PlayZhayanAnimation()
    {
        ani.SetTrigger("Zhayan");
    }

    public void SuckTheBoat()
    {
        transform.SetParent(targetPos);
        transform.localRotation = Quaternion.identity;
        // The boat loses 0.5 speed and 0.05 acceleration only after both moves finish, about 0.6
        // seconds later. PlayDiaoluoAnimation adds the same amounts back.
        transform.DOLocalMoveX(0, .1f).SetEase(Ease.Linear).OnComplete(() => transform.DOLocalMoveY(0, .5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            boat.moveSpeed -= .5f;
            boat.acceleration -= .05f;
        }));
        ani.SetTrigger("Xi");
        App.MgrTool.YieldMethod(.5f, () =>
        {
            App.MgrAudio.MultPlay("kiss_" + UnityEngine.Random.Range(1, 4), 1, 1);
            PlayerStatus._instance.PlayShengqiAnimator();
        });
        StartCoroutine(DetectDirection());
        GetComponent<BoxCollider>().enabled = false;
        Invoke("PlayDiaoluoAnimation", Random.Range(15f, 18f));
    }

    /// <summary>
    /// Forward needs Speed above 1, a touch and positive input, and Back is the mirror case. Idle
    /// needs Speed between -2 and 2 with no touch. Anything else keeps the previous status.
    /// Triggers fire only when the status changes, and the loop ends once the fish falls off.
    /// </summary>
    IEnumerator DetectDirection()
    {
        yield return new WaitForSeconds(1);
        // Taps begin to count 3 seconds after attaching: 1 second here plus 2 inside
        // AddTapRecognizer.
        StartCoroutine(AddTapRecognizer());

        oldStatus = xipanyuStatus;
        while (!isDiaoluo)
        {
            if (boat.Speed > 1 && FingerGestures.Touches.Count > 0 && UserInput.horizontalFactor > 0)
                xipanyuStatus = XipanyuStatus.Forward;
            else if (boat.Speed < -1 && FingerGestures.Touches.Count > 0 && UserInput.horizontalFactor < 0)
                xipanyuStatus = XipanyuStatus.Back;
            else if (boat.Speed < 2 && boat.Speed > -2)
                if (FingerGestures.Touches.Count == 0)
                    xipanyuStatus = XipanyuStatus.Idle;
            if (xipanyuStatus != oldStatus)
                switch (xipanyuStatus)
                {
                    case XipanyuStatus.Forward:
                        PlayZuoAnimation();
                        break;
                    case XipanyuStatus.Back:
                        PlayYouAnimation();
                        break;
                    case XipanyuStatus.Idle:
                        PlayStopAnimation();
                        break;
                    default:
                        break;
                }

            oldStatus = xipanyuStatus;
            yield return null;
        }
    }

    public void PlayDiaoluoAnimation()
    {
        // This guard stops the timer and a tap from both restoring the boat's speed.
        if (isDiaoluo)
            return;
        PlayerStatus._instance.PlayKaixin2Animator();
        App.MgrAudio.MultPlay("press_fish_" + UnityEngine.Random.Range(1, 5), 1, 1);

        boat.moveSpeed += .5f; boat.acceleration += .05f;
        isDiaoluo = true;
        Destroy(GetComponent<SphereCollider>());
        ani.SetTrigger("Diaoluo");
        transform.SetParent(null);
        // The 5-second fall finishes before the object is destroyed at 6 seconds.
        transform.DOLocalMove(new Vector3(-10, -10, 0), 5).SetRelative().SetEase(Ease.Linear);
        Destroy(gameObject, 6f);
    }

    void OnTriggerEnter(Collider other)
    {
        // The match is by name only, so any collider sharing targetPos's name attaches the fish.
        if (other.name == targetPos.name)
        {
            t.Kill();
            SuckTheBoat();
        }
    }


    public void PlayStopAnimation()
    {
        ani.SetTrigger("Stop");
    }

    void PlayYouAnimation()
    {
        ani.SetTrigger("You");
    }

    void PlayZuoAnimation()
    {
        ani.SetTrigger("Zuo");
    }

    IEnumerator AddTapRecognizer()
    {
        yield return new WaitForSeconds(2);
        userInput.tapRecognizer.OnGesture += TapRecognizer_Xipanyu;
    }

    private void TapRecognizer_Xipanyu(TapGesture gesture)
    {
        // Tapping any object with this fish's name counts as a tap on this fish.
        if (gesture.Selection != null && gesture.Selection.name == gameObject.name)
        {
            PlayDiaoluoAnimation();
        }
    }

    void OnDestroy()
    {
        // Removing a handler that was never added, for example if the fish is destroyed before
        // attaching, does nothing on a C# event.
        userInput.tapRecognizer.OnGesture -= TapRecognizer_Xipanyu;
    }
}
