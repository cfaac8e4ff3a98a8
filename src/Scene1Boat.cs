/*
 * Drives a player boat in a Unity scene with engine sounds, seabird landings, weed collisions and
 * two cannon-firing paths. FixedUpdate picks engine sounds from the horizontal input's size and
 * whether it grew or shrank since the previous step. One firing path turns the turret back to zero
 * and sends a shell along a curve to one of three fixed hit points, then notifies three
 * singletons. The other aims the turret at a screen touch and launches a physics shell. Both paths
 * share tmpZ as the turret's current angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Scene1Boat : BaseBoatController
{
    [Tooltip("炮弹的Animator")]
    public Animator paodan;
    public Sprite paodanSprite;
    public GameObject paodanFX;
    [Tooltip("章鱼触手，3个位置")]
    public Transform[] zhangyuHitPos;    

    [Tooltip("海鸟Animator")]
    public HainiaoAnimation[] hainiaos;
    public Transform paotai;
    public GameObject paodanPrefab;

    /// <summary>
    /// Current turret Z angle; the bool firing path resets it to 0 so the next aim lerps from the
    /// real rotation.
    /// </summary>
    float tmpZ;
    float tmpZ2;

    bool hainiaoOnBoat;

    void Start()
    {
        base.Start();
        // OnDestroy removes this handler, so the two must stay paired.
        GetUserInput.OnTouchDown += FireWithPaodan;
    }

    void FixedUpdate()
    {
        base.FixedUpdate();
        // Magnitudes strictly between 0.1 and 1 choose power up or down from the change; exactly
        // 0.1 or above 1 matches no branch and leaves sounds unchanged.
        if(Mathf.Abs(UserInput.horizontalFactor) > 0.1f && Mathf.Abs(UserInput.horizontalFactor) < 1.0f)
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed", 0f);
            App.MgrAudio.DestroyAudio("player_boat_idle", 0f);

            if(Mathf.Abs(UserInput.horizontalFactor) > Mathf.Abs(oldHorizontalFactor))
                App.MgrAudio.Play("player_boat_power_up", false);
            else if(Mathf.Abs(UserInput.horizontalFactor) < Mathf.Abs(oldHorizontalFactor))
                App.MgrAudio.Play("player_boat_power_down", false);
        }
        else if(Mathf.Abs(UserInput.horizontalFactor) < 0.1f)
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed", 0f);
            App.MgrAudio.DestroyAudio("player_boat_power_up", 0f);
            App.MgrAudio.DestroyAudio("player_boat_power_down", 0f);
            App.MgrAudio.Play("player_boat_idle");
        }
        else if(Mathf.Abs(UserInput.horizontalFactor) == 1.0f)        
        {
            App.MgrAudio.DestroyAudio("player_boat_idle", 0f);
            App.MgrAudio.DestroyAudio("player_boat_power_up", 0f);
            App.MgrAudio.DestroyAudio("player_boat_power_down", 0f);
            App.MgrAudio.Play("player_boat_high_speed");
        }
        oldHorizontalFactor = UserInput.horizontalFactor;
    }
    /// <summary>
    /// 海鸟状态，0:移动过来；1：飞离小船
    /// </summary>
    public void SetHainiaoStatus(int type)
    {
        StartCoroutine(ESetHainiaoStatus(type));
    }
    /// <summary>
    /// Each bird is started in turn with a random 0.1–0.5 s wait after it, even when skipped. For
    /// example, three birds take 0.3–1.5 s before the flag updates.
    /// </summary>
    IEnumerator ESetHainiaoStatus(int type)
    {
        foreach (var item in hainiaos)
        {
            // A landing request is ignored while birds are already on the boat, but the waits
            // still run.
            if(type == 0 && !hainiaoOnBoat)
            {
                if (null != item)
                {
                    item.MoveToBoat();
                }
            }
            else if(type == 1)
            {
                if(null != item)
                {
                    item.LeaveFromBoat();
                }
            }
            
            yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        }
        // Set only after the loop, so a second call made meanwhile still sees the old value.
        hainiaoOnBoat = type == 0;
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Maweizao" && other.GetComponent<Animator>() != null)
        {
            other.GetComponent<Animator>().SetTrigger("Curve");
            other.GetComponent<BoxCollider>().enabled = false;
            App.MgrAudio.MultPlay("leaves", 1f);
        }
    }
    /// <summary>
    /// 用炮弹炸
    /// </summary>
    public void FireWithPaodan(bool hitTheTarget)
    {
        // Firing waits until the turret has turned back to zero over 0.5 s.
        this.paotai.DORotate(Vector3.zero, 0.5f).OnComplete(() =>
        {
            tmpZ = 0;
            paodan.SetTrigger("Fire");

            App.MgrAudio.Play("connon", false);

            var newPaodan = new GameObject("paodan");
            newPaodan.AddComponent<SpriteRenderer>().sprite = paodanSprite;
            newPaodan.GetComponent<SpriteRenderer>().sortingOrder = 70;
            
            newPaodan.transform.position = paodan.transform.position + new Vector3(1.2f, 1.2f, 0);            

            // A linear X with an InCubic Y over the same 1.1 s makes the shell drop harder near
            // the target, giving an arc.
            newPaodan.transform.DOMoveX(zhangyuHitPos[hitNum].position.x, 1.1f).SetEase(Ease.Linear);
            newPaodan.transform.DOMoveY(zhangyuHitPos[hitNum].position.y, 1.1f).SetEase(Ease.InCubic).OnComplete(()=>
            {                
                var fx = Instantiate(paodanFX, newPaodan.transform.position, Quaternion.identity);
                Destroy(newPaodan.gameObject);
                Destroy(fx, 1.2f);

                ZhangyuInstance._instance.OnHit();
                JianlongStatus._instance.PlayKaixinAnimator();
                PlayerStatus._instance.PlayKaixin2Animator();
            });

            hitNum++;
            // Successive shots hit positions 0, 1, 2, 2, 2…; the array needs at least three
            // entries.
            hitNum = Mathf.Clamp(hitNum, 0, 2);
        });
    }

    IEnumerator TurnRotaton(Vector2 touchPos)
    {
        Vector2 v2 = Camera.main.WorldToScreenPoint(paotai.position);
        Vector2 v3 = touchPos - v2;
        // Asin of the cross product's length gives 0–90°. For direction (0.6, 0.8), it gives about
        // 53.1°.
        float tagAngle = 180 / Mathf.PI * Mathf.Asin(Vector3.Distance(Vector3.zero, Vector3.Cross(v3.normalized, Vector3.right)));

        tmpZ2 = tagAngle;
        // The cross with right is (0, 0, -y), so a touch below the turret gives a negative angle.
        if (Vector3.Cross(v3.normalized, Vector3.right).z > 0)
        {
            tmpZ2 = -tagAngle;
        }

        // Fifteen lerps at 0.1 leave 0.9^15 ≈ 21% of the turn undone, so the turret moves about
        // 79% toward the target.
        for (int i = 0; i < 15; i++)
        {
            tmpZ = Mathf.Lerp(tmpZ, tmpZ2, 0.1f);
            paotai.rotation = Quaternion.Euler(0, 0, tmpZ);

            yield return null;
        }

        #region 弹道运动
        paodan.SetTrigger("Fire");

        App.MgrAudio.Play("connon", false);

        GameObject go = Instantiate(paodanPrefab);
        go.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0f), 2f).SetEase(Ease.InQuint);
        go.transform.position = paotai.GetChild(1).transform.position;

        // Force scales with the touch's horizontal screen position, from 0 at the left edge to 45
        // at the right edge.
        float _pinXiaoFactor = touchPos.x / Screen.width;

        go.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(new Vector3(v3.x, v3.y, 0)) * _pinXiaoFactor * 45);

        #endregion
    }

    /// <summary>
    /// 挑战点触发
    /// </summary>
    public void FireWithPaodan(Vector2 touchPos)
    {        
        StartCoroutine(TurnRotaton(touchPos));
    }


    private void OnDestroy()
    {
        GetUserInput.OnTouchDown -= FireWithPaodan;
    }
}
