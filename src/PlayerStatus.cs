/*
 * Drives the player's Animator. Once actInterval has passed, each frame may fire the Zhayan
 * trigger with chance rateOfZhayanAndTaitou. A click whose ray hits this object or one of its
 * children runs the Kaixin reaction, which PlayKaixinAnimator allows once every 1.5 s. The other
 * two methods fire their triggers and play the "player_dino" sound without that limit.
 */
using UnityEngine;

//玩家小恐龙的状态
public class PlayerStatus : MonoBehaviour
{
    public static PlayerStatus _instance;

    [Tooltip("点击小恐龙时是否开心")]
    public bool detectTouch = true;
    [Tooltip("眨眼间隔")]
    public float actInterval = 3f;
    public float rateOfZhayanAndTaitou = 0.5f;

    protected Animator player;
    protected float time;
    protected float kaixinTime;

    void Start()
    {
        // The most recently started instance becomes _instance.
        _instance = this;
        player = GetComponent<Animator>();
    }

    void Update()
    {
        time += Time.deltaTime;
        kaixinTime += Time.deltaTime;
        // The chance is tested every frame once the interval has passed: at 60 fps with 0.5, the
        // trigger almost always fires within a few frames after 3 s.
        if (time > actInterval && Random.value < rateOfZhayanAndTaitou)
        {
            player.SetTrigger("Zhayan");
            time = 0;
        }
        if (detectTouch && Input.GetMouseButtonDown(0) && Camera.main != null)
        {
            RaycastHit hit;
            // GetComponentInParent also checks the hit object itself.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.GetComponentInParent<PlayerStatus>() == this)
            {
                PlayKaixinAnimator();
            }
        }
    }

    public void PlayKaixinAnimator()
    {
        if (kaixinTime > 1.5f)
        {
            player.SetTrigger("Kaixin");
            kaixinTime = 0;
            App.MgrAudio.Play("player_dino", false, 1f, 1f);
        }
    }

    public void PlayKaixin2Animator()
    {
        player.SetTrigger("Kaixin2");
        kaixinTime = 0;
        App.MgrAudio.Play("player_dino", false, 1f, 1f);
    }

    public void PlayShengqiAnimator()
    {
        player.SetTrigger("Shengqi");
        App.MgrAudio.Play("player_dino", false, 1f, 1f);
    }
}
