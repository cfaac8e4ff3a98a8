/*
 * Shakes the assigned boat whenever a particle collides with this object.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour {

    public Scene6Boat boat;

    private void OnParticleCollision(GameObject other)
    {
        boat.ShakeBoatBody();
    }

}
