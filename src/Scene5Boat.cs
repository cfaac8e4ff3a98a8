/*
 * Controls a boat built on a 3D Rigidbody on top of BaseBoatController. Each FixedUpdate pushes
 * the boat at the engine position, sets particle emission rates through reflection on
 * rateOverTime, applies a righting torque while onSky, and switches the engine loop sounds by
 * comparing input strength with the previous step. Collision callbacks keep onSky up to date: any
 * contact clears it, and leaving "Guidao" between x 206 and 260 sets it. A separate group of
 * methods drives the chuifengji object, covering its spin tween and lines, a touch-driven
 * touchFactor that fades sprites and particle rates, and aiming at a screen point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;

public class Scene5Boat : BaseBoatController {
    public Transform chuifengji;
    public SpriteRenderer chuan7;
    public SpriteRenderer chuan10;
    public ParticleSystem particleCircle, particleLine;
    public ParticleSystem line1, line2;
    public ParticleSystem[] lights;
    public Animator luoxuanjiang;
    public bool onSky;
    public ParticleSystem waveFX2;

    private float tmpZ;
    private float tmpZ2;

    Tweener tween;
    Tweener tween2;

    [HideInInspector]public float touchFactor;

    public float touchInterval;

    private void FixedUpdate() {
        // Force is added only while the x speed is below moveSpeed, so acceleration stops at that
        // speed without any braking.
        if (System.Math.Abs(rigid.velocity.x) < moveSpeed && canMove) {
            rigid.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
        }

        var tmpAttributes = typeof(ParticleSystem.EmissionModule);
        // The rateOverTime property found here is set on each emission module further down.
        var rateProp = tmpAttributes.GetProperty("rateOverTime");


        if (waveFX != null) {
            // For example, clampFactor 0.5 gives a rate of 5, which the floor below turns into 0,
            // while enterWater forces 40 whatever the input.
            var factor = accelerationDirection == 1 ? Mathf.Abs(UserInput.clampFactor) * 10 : 0;
            if (!canMove) {
                factor = 0;
            }

            if (enterWater) {
                factor = 40;
            }

            // Rates under 10 are zeroed, so outside the water the wave particles only appear once
            // |clampFactor| reaches 1.
            if (factor < 10) {
                factor = 0;
            }

            var tmp = new ParticleSystem.MinMaxCurve(factor);
            rateProp.SetValue(waveFX.emission, tmp, null);

        }

        if (waveFX2 != null) {
            var factor = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 40 : 0;
            if (!canMove) {
                factor = 0;
            }
            if (enterWater) {
                factor = 40;
            }

            var tmp = new ParticleSystem.MinMaxCurve(factor);
            rateProp.SetValue(waveFX2.emission, tmp, null);
        }

        if (smokeFX != null) {
            // Forward motion keeps a base smoke rate of 3, and full input raises it to 10.
            var factor = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 7 + 3 : 0;
            if (!canMove) {
                factor = 0;
            }

            var tmp = new ParticleSystem.MinMaxCurve(factor);
            rateProp.SetValue(smokeFX.emission, tmp, null);
        }

        if(canMove) ClampBoatRotation();

        if (onSky) {
            // eulerAngles.z runs from 0 to 360, so tilts from 180 to 335 get forward torque and
            // tilts from 25 to 180 get back torque; within 25 degrees of level no torque is
            // applied.
            if (transform.rotation.eulerAngles.z < 335) {
                if (transform.rotation.eulerAngles.z > 180) {
                    rigid.AddTorque(Vector3.forward);
                }
            }
            if (transform.rotation.eulerAngles.z < 180) {
                if(transform.rotation.eulerAngles.z>25) {
                    rigid.AddTorque(Vector3.back);
                }
            }
        }
        #region Api_AudioTest
        // Partial input plays power up or power down depending on whether its magnitude rose or
        // fell since the last step, and equal magnitudes play neither sound.
        if (Mathf.Abs(UserInput.horizontalFactor) > 0.1f && Mathf.Abs(UserInput.horizontalFactor) < 1.0f) {
            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_idle");
            if (Mathf.Abs(UserInput.horizontalFactor) > Mathf.Abs(oldHorizontalFactor)) {

                App.MgrAudio.Play("player_boat_power_up");
            } else if (Mathf.Abs(UserInput.horizontalFactor) < Mathf.Abs(oldHorizontalFactor)) {

                App.MgrAudio.Play("player_boat_power_down");
            }
        } else if (Mathf.Abs(UserInput.horizontalFactor) < 0.1f) {

            App.MgrAudio.DestroyAudio("player_boat_high_speed");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");

            App.MgrAudio.Play("player_boat_idle", true);
        } else if (Mathf.Abs(UserInput.horizontalFactor) == 1.0f) {

            App.MgrAudio.DestroyAudio("player_boat_idle");
            App.MgrAudio.DestroyAudio("player_boat_power_up");
            App.MgrAudio.DestroyAudio("player_boat_power_down");

            App.MgrAudio.Play("player_boat_high_speed", true);
        }        
        #endregion
        // This is stored after the audio block so the next step can compare against it.
        oldHorizontalFactor = UserInput.horizontalFactor;
    }

    public void SetWaveFX(bool active) {
        if (active) {
            waveFX.gameObject.SetActive(true);
            waveFX2.gameObject.SetActive(true);
        } else {
            waveFX.gameObject.SetActive(false);
            waveFX2.gameObject.SetActive(false);
        }
    }

    private void Update() {
        // For example, input 0 with Speed 3.5 gives an animator speed of 0.5, and the sum is
        // clamped so it never goes past 1.
        if (Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed) / 7 > 0.1f) {
            luoxuanjiang.speed = Mathf.Clamp(Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed) / 7, 0, 1);
        } else {
            luoxuanjiang.speed = 0;
        }
    }

    private void OnCollisionStay(Collision collision) {
        onSky = false;
    }

    private void OnCollisionExit(Collision collision) {
        // onSky is set only when the boat leaves "Guidao" with x strictly between 206 and 260.
        if (collision.transform.name == "Guidao") {
            if (transform.position.x < 260) {
                if (transform.position.x > 206) {
                    onSky = true;
                }
            }
        }
    }

    private void OnTriggerStay(Collider other) {
        if(other.transform.name== "Guidao") {
            // This uses the same band as FixedUpdate, except the back torque starts at 35 degrees
            // instead of 25.
            if (transform.rotation.eulerAngles.z < 335) {
                if (transform.rotation.eulerAngles.z > 180) {
                    rigid.AddTorque(Vector3.forward);
                }
            }
            if (transform.rotation.eulerAngles.z < 180) {
                if(transform.rotation.eulerAngles.z>35) {
                    rigid.AddTorque(Vector3.back);
                }
            }
        }
    }

    public void ActiveChuifengji() {
        // The third child turns from 0 to 180 in 0.3 s and restarts in an endless loop; the tween
        // is kept so StopChuifengji can kill it.
        tween = chuifengji.GetChild(2).DOLocalRotate(Vector3.forward * 180, 0.3f)
        .ChangeStartValue(Vector3.zero)
        .SetEase(Ease.Linear)
        .SetLoops(-1);
        line1.gameObject.SetActive(true);
        line2.gameObject.SetActive(true);
    }

    public void StopChuifengji() {
        line1.gameObject.SetActive(false);
        line2.gameObject.SetActive(false);
        tween.Kill(false);
    }

    public void DetectChuifengji() {
        // DetectTouch is started by name so StopDetectChuifengji can stop it by name, but the
        // alpha coroutine is started by enumerator and is not stopped there.
        StartCoroutine("DetectTouch");
        StartCoroutine(ChangeAlphaAndParticleAmount());

        tween2 = chuifengji.GetChild(0).GetChild(0).DOLocalMoveX(3, 0.1f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear);
    }

    public void StopDetectChuifengji() {
        StopCoroutine("DetectTouch");
        tween2.Kill(false);
    }

    IEnumerator DetectTouch() {
        while (true) {
            if (FingerGestures.Touches.Count > 0) {
                // Steps are taken once per frame, not scaled by time; with touchInterval 0.05 a
                // held touch adds 0.1 per frame and reaches 1 in 10 frames, and releasing removes
                // 0.05 per frame, reaching 0 in 20 frames.
                touchFactor += touchInterval * 2;
            } else {
                touchFactor -= touchInterval;
            }
            touchFactor = Mathf.Clamp(touchFactor, 0, 1);
            yield return null;
        }
    }

    IEnumerator ChangeAlphaAndParticleAmount() {
        while (true) {
            chuan7.color = new Color(1, 1, 1, touchFactor);
            chuan10.color = new Color(1, 1, 1, touchFactor);
            particleCircle.emissionRate = touchFactor * 10;
            particleLine.emissionRate = touchFactor * 10;
            yield return null;
        }
    }

    public void ChuifengjiAimTo(Vector2 touchPos) {
        Vector2 chuifengjiPos= Camera.main.WorldToScreenPoint(transform.position + Vector3.up * 3);
        Vector2 dir = touchPos - chuifengjiPos;

        // The cross product of the unit direction with right has magnitude |sin| of the angle
        // between them, and Asin converts that to degrees in 0 to 90; for example, straight up
        // gives cross z = -1 and therefore 90.
        float beishu = 57.29578f * Mathf.Asin(Vector3.Distance(Vector3.zero, Vector3.Cross(dir.normalized, Vector3.right)));
        tmpZ2 = beishu;
        
        if (Vector3.Cross(dir.normalized, Vector3.right).z > 0) {
            // A positive cross z flips the sign, so the target stays within -90 to 90, and
            // directions pointing left fold onto the same angles as directions pointing right.
            tmpZ2 = -beishu;
        }
        
        // Each call moves 10% of the remaining way, which smooths the aim.
        tmpZ = Mathf.Lerp(tmpZ, tmpZ2, 0.1f);
        
        chuifengji.transform.rotation = Quaternion.Euler(0, 0, tmpZ);

        foreach (var i in lights) {
            // startRotation is in radians, and the angle is negated here.
            i.startRotation = Mathf.Deg2Rad * tmpZ * -1;
        }
    }

}
