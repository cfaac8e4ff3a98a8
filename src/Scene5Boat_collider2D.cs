/*
 * This 2D version of the boat runs its physics in LateUpdate on a Rigidbody2D. It pushes at the
 * engine, sets wave and smoke emission rates through reflection, clamps rotation while the boat
 * can move, and applies a righting torque only while onSky. onSky is cleared on every frame of 2D
 * contact and set when any contact ends.
 */
using System.Reflection;
using DG.Tweening;
using UnityEngine;

public class Scene5Boat_collider2D : BaseBoatController {
    private bool onSky;

    private Rigidbody2D rig;

    private void Awake() {
        rig = GetComponent<Rigidbody2D>();
    }

    // Its physics runs in LateUpdate on the Rigidbody2D; this keeps the base class's 3D FixedUpdate from running.
    private new void FixedUpdate() {
    }

    private void LateUpdate() {
        if (System.Math.Abs(rig.velocity.x) < moveSpeed && canMove) {
            rig.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
        }

        var tmpAttributes = typeof(ParticleSystem.EmissionModule);
        var rateProp = tmpAttributes.GetProperty("rateOverTime");


        if (waveFX != null) {
            // Unlike the 3D version, there is no floor under 10 here and no override for entering
            // water.
            var factor = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 40 : 0;
            if (!canMove) {
                factor = 0;
            }

            var tmp = new ParticleSystem.MinMaxCurve(factor);
            rateProp.SetValue(waveFX.emission, tmp, null);
        }

        if (smokeFX != null) {
            var factor = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 7 + 3 : 0;
            if (!canMove) {
                factor = 0;
            }

            var tmp = new ParticleSystem.MinMaxCurve(factor);
            rateProp.SetValue(smokeFX.emission, tmp, null);
        }

        if(canMove) ClampBoatRotation();

        // Everything below is the airborne righting torque, so it is skipped while the boat is in
        // contact.
        if (!onSky) return;

        // Angles from 335 through 360 and from 0 to 25 get no torque, and the torque pushes back
        // toward that band from either side.
        if (transform.rotation.eulerAngles.z < 335) {
            if (transform.rotation.eulerAngles.z > 180) {
                rig.AddTorque(1.0f);
            }
        }

        if (transform.rotation.eulerAngles.z < 180) {
            if (transform.rotation.eulerAngles.z > 25) {
                rig.AddTorque(-1.0f);
            }
        }
    }

    protected void AddRandomForce() {
        // exploreForce is scaled by a random factor from -1 to 1, so the push can go up or down.
        rig.AddForce(Vector3.up * Random.Range(-1.0f,1.0f) * exploreForce);
    }

    private void OnCollisionStay2D(Collision2D collision) {
        onSky = false;
    }

    private void OnCollisionExit2D(Collision2D collision) {
        onSky = true;
    }
}
