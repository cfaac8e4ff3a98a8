// Stand-in for Liquid Physics 2D's LPSpawner (physics engine: plain stand-in; while spawning, emits one particle a fixed step with the group box's LinearVelocity).
using UnityEngine;

public class LPSpawner : MonoBehaviour
{
    private bool spawning;

    public void StartSpawning()
    {
        spawning = true;
    }

    public void StopSpawning()
    {
        spawning = false;
    }

    void FixedUpdate()
    {
        if (!spawning)
            return;
        LPManager manager = FindObjectOfType<LPManager>();
        if (manager == null)
            return;
        LPParticleGroupBox box = GetComponent<LPParticleGroupBox>();
        manager.AddParticle(transform.position, box != null ? box.LinearVelocity : Vector2.zero);
    }
}
