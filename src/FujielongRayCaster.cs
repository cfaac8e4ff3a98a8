/*
 * Casts rays every frame and, for each hit on a particle, calls PlayFennuAnimator once.
 */
using UnityEngine;

public class FujielongRayCaster : FireRayCaster
{

    void Update()
    {
        RaycastWorld();
        for(int i=0;i<hits.Length;i++)
        {
            if (hits[i].WhatDidIHit == LPRayCastHitType.LPParticle)
            {
                FujielongStatus._instance.PlayFennuAnimator();
            }
        }
    }

    void Start()
    {
        lpman = FindObjectOfType<LPManager>();
    }
}
