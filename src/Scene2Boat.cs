/*
 * Extends the base boat with airborne handling, wave, smoke and engine effects, engine sounds and
 * a flying-fish passenger. FixedUpdate adds thrust and sets particle emission rates from
 * UserInput. It picks an engine clip from the size of the input. While onSky is true it also
 * applies torque to keep the boat level. The collision and trigger callbacks set onSky, so contact
 * with anything, or staying inside "WaterPlane", counts as grounded. Leaving "Guidao" counts as
 * airborne.
 */
using UnityEngine;

public class Scene2Boat : BaseBoatController
{
    [Tooltip("飞鱼Animator")]
    public BaseAnimalAnimation feiyu;

    public ParticleSystem waveFX2;

    [Tooltip("是否可以喷水")]
    public bool canSpawnWater;

    [Tooltip("喷水粒子发射组件")]
    public GameObject particleSpawner;

    public Animator luoxuanjiang;

    public bool onSky;
    private bool onBoatFlag = false;

    void Start()
    {
        // Unity calls this Start instead of the base one, so the base setup runs only through this
        // explicit call.
        base.Start();
    }

    /// <summary>
    /// 设置飞鱼状态
    /// </summary>
    /// <param name="type"> 0:上船，1：离船</param>
    public void SetFeiyuStatus(int type)
    {
        if (feiyu == null)
            return;
        // The renderer is turned on for any type value, including values other than 0 and 1.
        feiyu.GetComponent<MeshRenderer>().enabled = true;

        if (type == 0)
        {
            // onBoatFlag is never cleared here, so the fish moves to the boat at most once per
            // component.
            if (onBoatFlag == true)
            {
                return;
            }
            if (null != feiyu)
            {
                feiyu.MoveToBoat();
                    
            }
            onBoatFlag = true;
            
            
        }
        else if (type == 1)
        {
            if (null != feiyu)
            {
                feiyu.MoveAwayFromBoat();
            }
        }
    }


    public void SetWaveFX(bool active)
    {
        if (active)
        {
            waveFX.gameObject.SetActive(true);
            waveFX2.gameObject.SetActive(true);
        }
        else
        {
            waveFX.gameObject.SetActive(false);
            waveFX2.gameObject.SetActive(false);
        }
    }

    protected void FixedUpdate()
    {
        Vector3 velocity = rigid.velocity;       
        // Thrust is applied only below moveSpeed horizontally and never while airborne, so the
        // boat cannot speed up in the air.
        if (Mathf.Abs(velocity.x) < moveSpeed)
        {
            if (canMove && !onSky)
                rigid.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
        }

        System.Type type;
        ParticleSystem.EmissionModule ps = waveFX.emission;
        // The PropertyInfo is taken from the boxed EmissionModule type, and the same one is reused
        // for smokeFX because every emission module has that type.
        type = ps.GetType();

        //拿到指定名字的属性，反射的时候，拼写必须保持一致。
        System.Reflection.PropertyInfo attribInfo = type.GetProperty("rateOverTime");

        if (waveFX != null)
        {
            float burstCount;

            if (accelerationDirection == 1)
                burstCount = Mathf.Abs(UserInput.clampFactor) * 10;
            else
                burstCount = 0;

            if (canMove == false)
            {
                burstCount = 0;
            }

            // Entering water sets the rate to 40 even when canMove is false.
            if (enterWater == true)
            {
                burstCount = 40;
            }

            // Rates under 10 are zeroed, so clampFactor 0.8 gives 8, which becomes 0, while 1.5
            // gives 15 and emits.
            if (burstCount < 10)
            {
                burstCount = 0;
            }

            ParticleSystem.MinMaxCurve newBurstCount = new ParticleSystem.MinMaxCurve(burstCount);
            attribInfo.SetValue(waveFX.emission, newBurstCount, null);
        }

        if (waveFX2 != null)
        {
            float u;

            // This rate has no threshold: horizontalFactor 0.5 gives 20.
            if (accelerationDirection == 1)
                u = Mathf.Abs(UserInput.horizontalFactor) * 40;
            else
                u = 0;

            if (canMove == false)
            {
                u = 0;
            }

            if (enterWater == true)
            {
                u = 40;
            }

            ParticleSystem.MinMaxCurve newu = new ParticleSystem.MinMaxCurve(u);
            attribInfo.SetValue(waveFX2.emission, newu, null);
        }

        if (smokeFX != null)
        {
            float k;

            // Smoke starts at 3 and rises to 10 at full input when accelerationDirection is 1, and
            // entering water does not change it.
            if (accelerationDirection == 1)
                k = Mathf.Abs(UserInput.horizontalFactor) * 7 + 3;
            else
                k = 0;

            if (canMove == false)
            {
                k = 0;
            }

            ParticleSystem.MinMaxCurve newk = new ParticleSystem.MinMaxCurve(k);            
            attribInfo.SetValue(smokeFX.emission, newk, null);
        }

        if (canMove)
            ClampBoatRotation();

        ///////////////////新音效
        if (Mathf.Abs(UserInput.horizontalFactor) > 0.1f && Mathf.Abs(UserInput.horizontalFactor) < 1)//输入经度大于0.1
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_idle");
            //进行辨别，输入经度为：上升
            if (Mathf.Abs(UserInput.horizontalFactor) > Mathf.Abs(oldHorizontalFactor))
            {
                App.MgrAudio.Play("player_boat_power_up");
            }
            //输入经度为：下降
            else if (Mathf.Abs(UserInput.horizontalFactor) < Mathf.Abs(oldHorizontalFactor))
            {
                App.MgrAudio.Play("player_boat_power_down");
            }
        }
        //输入经度小于0.1
        else if (Mathf.Abs(UserInput.horizontalFactor) < 0.1f)
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");
            App.MgrAudio.Play("player_boat_idle",true);
        }
        //输入经度等于1
        else if (Mathf.Abs(UserInput.horizontalFactor) == 1)
        {
            App.MgrAudio.DestroyAudio("player_boat_idle");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");
            App.MgrAudio.Play("player_boat_high_speed",true);
        }

        // The signed value is stored, and only its absolute value is compared on the next frame.
        oldHorizontalFactor = UserInput.horizontalFactor;


        if (!onSky)
            return;

        Quaternion qua = this.transform.rotation;
        Vector3 v = qua.eulerAngles;
        // eulerAngles.z lies in [0, 360), so a tilt between 180 and 335 (about -25 to -180
        // degrees) gets positive torque back toward level.
        if (v.z < 335)
        {
          
            
            v = transform.rotation.eulerAngles;
            if (v.z > 180)
            {
                rigid.AddTorque(Vector3.forward);
            }
        }

        v = transform.rotation.eulerAngles;
        // A tilt between 25 and 180 gets negative torque, so in the air the boat is pushed toward
        // about ±25 degrees.
        if (v.z < 180)
        {
            if (transform.rotation.eulerAngles.z > 25)
            {
                rigid.AddTorque(Vector3.back);
            }
        }
    }

    void Update()
    {
        if (Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed) / 7 > 0.1f)
        {
            // Input and speed are added for the propeller: with no input and Speed 3.5 the rate is
            // 0.5, and the clamp holds it at 1 or below.
            luoxuanjiang.speed = Mathf.Clamp(Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed) / 7, 0, 1);
        }
        else
        {
            luoxuanjiang.speed = 0;
        }
    }

    public void SetBoatCanSpawnWater(bool canSpawn)
    {
        if (canSpawn)
        {
            // canSpawnWater is not changed by this method; only the spawner object is switched on
            // or off.
            particleSpawner.SetActive(true);
        }
        else
        {
            if (!canSpawn)
            {
                particleSpawner.SetActive(false);
            }                
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Any ongoing contact counts as grounded, whatever the other collider is.
        onSky = false;
    }

    void OnCollisionExit(Collision collision)
    {
        // Only leaving "Guidao" marks the boat airborne; leaving any other collider leaves onSky
        // unchanged.
        if (collision.transform.name == "Guidao")
        {
            onSky = true;
        }        
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.name == "WaterPlane")
        {
            onSky = false;
        }
    }
}
