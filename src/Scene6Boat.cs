/*
 * Drives the player boat each physics step: forward force from horizontal input, particle emission
 * rates, the luoxuanjiang spin rate, and which looping engine sound is playing. The physics state
 * and tuning (rigid, moveSpeed, acceleration, canMove, enterWater, Speed, oldHorizontalFactor)
 * come from BaseBoatController. The hook methods move the hook with DOTween. The isHooking flag
 * blocks a second hook sequence while one is running. After a success, the hook stays parented
 * under hookTarget until TurnHookBack returns it to the boat.
 */
using UnityEngine;
using DG.Tweening;
using System.Reflection;

public class Scene6Boat : BaseBoatController
{

    public Transform hook;
    public ParticleSystem waveFX2;
    public Luoxuanjiang luoxuanjiang;
    public ZhongtoulongStatus zhongtoulong;
    public Transform hookTarget;
	public bool isHooking;
    bool hookSuccessed;
    public float turnBackTime = 2;

    void FixedUpdate()
    {

        Vector3 velocity = rigid.velocity;
        // Speed is capped by withholding force once the x velocity reaches moveSpeed, not by
        // clamping velocity, so collisions can still push the boat faster.
        if (Mathf.Abs(velocity.x) < moveSpeed && canMove)
        {
            rigid.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
        }
        System.Type t;
        t = typeof(ParticleSystem.EmissionModule);
        // The emission rate is written by reflection through this single PropertyInfo, which is
        // reused for all three particle systems below.
        PropertyInfo info = t.GetProperty("rateOverTime");

        if (waveFX != null)
        {
            // Only forward acceleration makes waves. For example, clampFactor 0.5 gives 5, which
            // the threshold below zeroes, while 1 gives 10 and is kept. enterWater overrides
            // everything to 40, even when the boat cannot move.
            float v = accelerationDirection == 1 ? Mathf.Abs(UserInput.clampFactor) * 10 : 0;
            if (!canMove || v < 1)
                v = 0;
            if (enterWater)
                v = 40;
            if (v < 10)
                v = 0;
            ParticleSystem.MinMaxCurve hs = new ParticleSystem.MinMaxCurve(v);
            info.SetValue(waveFX.emission, hs, null);
        }
        if (waveFX2 != null)
        {
            // Forward input of 0.5 gives 20. Unlike the first wave effect, there is no minimum
            // threshold here.
            float v = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 40 : 0;
            if (!canMove)
                v = 0;
            if (enterWater)
                v = 40;
            ParticleSystem.MinMaxCurve hs = new ParticleSystem.MinMaxCurve(v);
            info.SetValue(waveFX2.emission, hs, null);
        }
        if (smokeFX != null)
        {
            // Smoke runs between 3 and 6 while accelerating forward, and is 0 otherwise.
            float v = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 3 + 3 : 0;
            if (!canMove)
                v = 0;
            ParticleSystem.MinMaxCurve hs = new ParticleSystem.MinMaxCurve(v);
            info.SetValue(smokeFX.emission, hs, null);
        }
        if (canMove)
            ClampBoatRotation();
        // Input and speed are combined, with Speed scaled by 1/7. For example, no input at Speed
        // 3.5 gives a rate of 0.5. Totals of 0.1 or less stop the spin.
        if (Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed)/7 > 0.1f)
        {
            luoxuanjiang.rotateSpeedRate = Mathf.Clamp(UserInput.horizontalFactor + Speed/7, -1, 1);
        }
        else
        {
            luoxuanjiang.rotateSpeedRate = 0;
        }

        #region 船的音效
        // Partial input plays power-up or power-down, depending on whether its magnitude grew or
        // shrank since the last step. Near-zero input loops idle, and full input of exactly 1
        // loops high speed. Each branch first removes the clips of the other bands.
        if (Mathf.Abs(UserInput.horizontalFactor) > .1f && Mathf.Abs(UserInput.horizontalFactor) < 1)
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_idle");
            if (Mathf.Abs(UserInput.horizontalFactor) > Mathf.Abs(oldHorizontalFactor))
            {
                App.MgrAudio.Play("player_boat_power_up");
            }
            else if (Mathf.Abs(UserInput.horizontalFactor) < Mathf.Abs(oldHorizontalFactor))
            {
                App.MgrAudio.Play("player_boat_power_down");
            }
        }
        else if (Mathf.Abs(UserInput.horizontalFactor) < .1f)
        {
            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");
            App.MgrAudio.Play("player_boat_idle", true);
        }
        else if (Mathf.Abs(UserInput.horizontalFactor) == 1)
        {
            App.MgrAudio.DestroyAudio("player_boat_idle");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");
            App.MgrAudio.Play("player_boat_high_speed", true); 
        }
        #endregion
        // The value is stored signed, but it is only ever compared by absolute value.
        oldHorizontalFactor = UserInput.horizontalFactor;
    }
    public void ShakeBoatBody()
    {
        // Pushes the boat down with a random force between 5 and 15.
        rigid.AddForce(Vector3.down * UnityEngine.Random.Range(1f, 3f) * 5);
    }

    /// <summary>
    /// The parameter shadows the turnBackTime field. The hook is frozen and flung 1 up and 8 to 10
    /// out over 1 second. It then returns to local x 3.5 while dipping to y -1.8 and rising to 0.5,
    /// each half taking turnBackTime/2. At the end it is unfrozen and isHooking clears, so it can
    /// be retried.
    /// </summary>
    public void HookTheBoatFail(float turnBackTime)
    {
        if (isHooking)
            return;
        isHooking = true;
        hook.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        hook.DOLocalMoveY(1, 1).SetRelative();
        hook.DOLocalMoveX(Random.Range(8.0f, 10.0f), 1).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
        {
            zhongtoulong.PlayJinghuangAnimator();
            hook.DOLocalMoveX(3.5f, turnBackTime);
            hook.DOLocalMoveY(-1.8f, turnBackTime / 2).SetEase(Ease.OutQuad).OnComplete(() => hook.DOLocalMoveY(0.5f, turnBackTime / 2).SetEase(Ease.InQuad).OnComplete(() =>
            {
                hook.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
				isHooking=false;
            }));
        });
    }

    /// <summary>
    /// Runs at most once because of hookSuccessed. isHooking is never cleared here, so after a
    /// success HookTheBoatFail also returns early.
    /// </summary>
    public void HookTheBoatSuccess()
    {
        if (isHooking || hookSuccessed)
            return;
        isHooking = true;
        hookSuccessed = true;
        hook.SetParent(hookTarget);
        hook.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 125;
        hook.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        // Y rises 2 over 0.9 seconds and then settles to 0 over another 0.9, while X reaches 0
        // over 1.8 seconds, so the hook lands on hookTarget's origin.
        hook.DOLocalMoveY(2, 0.9f).SetRelative().OnComplete(() => hook.DOLocalMoveY(0, 0.9f));
        hook.DOLocalMoveX(0f, 1.8f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            App.MgrAudio.Play("get_boat");
            zhongtoulong.PlayKaixinAnimator();
            // FreezeAll is applied only after arrival, so physics cannot pull the hook off the
            // target.
            hook.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        });
    }
    /// <summary>
    /// Clears neither isHooking nor hookSuccessed, so the hook cannot be thrown again afterwards.
    /// </summary>
    public void TurnHookBack()
    {

        hook.SetParent(transform);
        hook.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
    }
}
