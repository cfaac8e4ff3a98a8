/*
 * An empty component; adding it also adds a ParticleSystem to the object through RequireComponent.
 */
using UnityEngine;

[AddComponentMenu("Norvalia/ParticleDepth")]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleDepth : MonoBehaviour
{
}
