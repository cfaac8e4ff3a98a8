/*
 * Moves a physics-driven boat from horizontal player input and keeps its effects in step with it.
 * Each FixedUpdate pushes the Rigidbody at enginePos while it is under moveSpeed, sets the bubble
 * and smoke emission rates from the same input, and, while canMove, sets the tilt from
 * UserInput.clampFactor. A repeating random vertical push adds bobbing. MakeWaveFX,
 * MakeBoatHorizontal and CreateCollectedFX are called from other scripts.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class BaseBoatController : MonoBehaviour
{
    [Tooltip("加速度")]
    public float acceleration = 0.3f;
    [Tooltip("移动速度")]
    public float moveSpeed = 8f;
    [Tooltip("上下浮动的力")]
    public float exploreForce = 3f;

    [Tooltip("幼年霸王龙")]
    public Animator player;
    [Tooltip("在该位置施加力")]
    public Transform enginePos;
    [Tooltip("道具收集特效产生的位置")]
    public Transform collectionFXPos;
    [Tooltip("收集特效图片")]
    public Sprite collectionFXSprite;
    [Tooltip("船下方起泡粒子")]
    public ParticleSystem waveFX;
    [Tooltip("船顶烟斗粒子")]
    public ParticleSystem smokeFX;
    [Tooltip("默认1，船的倾斜方向")]
    public int accelerationDirection = 1;

    [HideInInspector]
    public bool reduceTheWaveBubble = false;

    //击中物体次数
    protected int hitNum = 0;
    //是否碰到水面
    public bool enterWater = false;

    protected float oldHorizontalFactor = 0;
    [Tooltip("自动修正船的角度")]
    public bool autoFixBoatRotate = true;
    public bool canMove = true;

    private bool isRotate = false;
    private float boatRotateZ = 0;

    protected Rigidbody rigid;

    public float Speed
    {
        get
        {
            // This is signed horizontal velocity; callers compare its absolute value.
            return rigid.velocity.x;
        }
    }

    protected void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    protected void Start ()
    {
        // Calls AddRandomForce after 1 second and then every second; with exploreForce 3, each
        // push is a vertical force between -3 and 3.
        InvokeRepeating("AddRandomForce", 1, 1);
    }

    protected void FixedUpdate()
    {
        Vector3 velocity = rigid.velocity;

        // Force is added only while horizontal speed is under moveSpeed, so with the default of 8
        // the input stops accelerating the boat at 8. Applying the force at enginePos also gives
        // torque.
        if (Mathf.Abs(velocity.x) < moveSpeed && canMove)
        {
            rigid.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
        }

        if (waveFX != null)
        {
            System.Type type;
            var startEmission = waveFX.emission;
            type = startEmission.GetType();

            System.Reflection.PropertyInfo rateOverTimePropInfo = type.GetProperty("rateOverTime");

            // The bubble rate scales input magnitude by 40, so a factor of 0.5 gives 20. It is 0
            // when the rate is below 1 (a factor under 0.025), when the boat cannot move, or when
            // accelerationDirection is not 1. enterWater overrides all of these with 40.
            float rate = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 40 : 0;
            if (!canMove || rate < 1)
            {
                rate = 0;
            }

            if (enterWater)
            {
                rate = 40;
            }

            ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve(rate);

            // The rate is written through reflection on the emission module's rateOverTime
            // property.
            rateOverTimePropInfo.SetValue(waveFX.emission, curve, null);
        }

        if (smokeFX != null)
        {
            System.Type type;
            var startEmission = smokeFX.emission;
            type = startEmission.GetType();

            System.Reflection.PropertyInfo rateOverTimePropInfo = type.GetProperty("rateOverTime");

            // Smoke idles at 3 and rises with input: a factor of 0.5 gives 4.5 and a factor of 1
            // gives 6. It is 0 when the boat cannot move or accelerationDirection is not 1.
            float rate = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 3 + 3 : 0;
            if (!canMove )
            {
                rate = 0;
            }

            ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve(rate);

            rateOverTimePropInfo.SetValue(smokeFX.emission, curve, null);
        }

        if (canMove)
        {
            ClampBoatRotation();
        }
    }

    public void MakeWaveFX(float duration)
    {
        StartCoroutine(MakeWaveFx(duration));
    }

    IEnumerator MakeWaveFx(float duration)
    {
        // Raises enterWater for duration seconds so that FixedUpdate forces the bubble rate to 40;
        // each coroutine clears the flag when its own wait ends.
        enterWater = true;

        yield return new WaitForSeconds(duration);

        enterWater = false;
    }

    public void SetWaveFX(bool active)
    {
        if (active)
        {
            waveFX.gameObject.SetActive(true);
        }
        else
        {
            waveFX.gameObject.SetActive(false);
        }
    }

    public void MakeBoatHorizontal()
    {
        // ClampBoatRotation rewrites the rotation every physics step while autoFixBoatRotate is
        // true, so this tween holds only when that flag has been set false. On completion the
        // input tilt is reset and auto-correction resumes.
        transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            UserInput.clampFactor = 0;
            autoFixBoatRotate = true;
        });
    }

    protected void ClampBoatRotation()
    {
        if (!autoFixBoatRotate)
        {
            return;
        }

        if (UserInput.clampFactor > 0)
        {
            // Cubing the factor and dividing by 8 gives a tilt that grows slowly and then fast,
            // capped at 8 degrees. A factor of 2 gives 1 degree and a factor of 4 reaches 8;
            // accelerationDirection sets the sign.
            boatRotateZ = Mathf.Clamp(Mathf.Pow(UserInput.clampFactor, 3) / 8, 0, 8);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, boatRotateZ * accelerationDirection));
        }
        else if (UserInput.clampFactor <= 0)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }

    protected void AddRandomForce()
    {
        rigid.AddForce(Vector3.up * Random.Range(-1f, 1f) * exploreForce);
    }

    public void CreateCollectedFX()
    {
        GameObject fx = new GameObject("FX");
        // The effect is parented at collectionFXPos so it follows that point. It shrinks to zero
        // over 0.5 seconds and is then destroyed.
        fx.transform.SetParent(collectionFXPos);
        fx.transform.localPosition = Vector3.zero;
        fx.AddComponent<SpriteRenderer>().sprite = collectionFXSprite;
        fx.GetComponent<SpriteRenderer>().sortingOrder = 130;

        fx.transform.DOScale(0, 0.5f).OnComplete(() =>
        {
            Destroy(fx);
        });
    }
}
