/*
 * Each frame this casts a ray from StartPoint to EndPoint through the native LPManager world and
 * rebuilds the hits array from the float buffer that comes back. For every particle hit, the first
 * fire particle system loses ReduceNum of emission rate. When that rate reaches zero, WaitSmokeDis
 * starts once, guarded by IsStartCoroutine. It winds down the other particle systems and then
 * destroys this object. Start must run before Update because it finds lpman and FireParticles.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices ;
using LitJson;
using System;

public class FireRayCaster : MonoBehaviour {

	public GameObject StartPoint;
	public GameObject EndPoint;
	public bool QueryParticleSystem=true;
	protected LPManager lpman;
	public LPRaycastModes Mode = LPRaycastModes.HitEverything;
	protected LPRayCastHit[] hits;
	protected ParticleSystem[] FireParticles;
	public GameObject fire1; 
	protected int ReduceNum = 2;
	protected bool IsStartCoroutine;
	void Start () {
		lpman=FindObjectOfType<LPManager>();
		FireParticles = fire1.GetComponentsInChildren<ParticleSystem>();
	}
	
	public void RaycastWorld(){
		
		IntPtr retptr=LPAPIRaycast.RaycastWorld(
			lpman.GetPtr(),
			StartPoint.transform.position.x,
			StartPoint.transform.position.y,
			EndPoint.transform.position.x,
			EndPoint.transform.position.y,
			(int)Mode,
			QueryParticleSystem);
		
		// The first two floats are the fixture-hit count and the particle-hit count, so only those
		// are read first to size the full copy.
		float[] sizeretarr=new float[2];
		Marshal.Copy(retptr,sizeretarr,0,2);
		int numFixtures=(int)sizeretarr[0];
		int numParticles=(int)sizeretarr[1];
		int numHits=numFixtures+numParticles;
		
		// Each hit takes 7 floats after the two counts: parent index, index, position x and y,
		// normal x and y, and fraction. For example, 1 fixture and 2 particles give 3 hits, which
		// is 2 + 21 = 23 floats, and hit 2 is read from offsets 16 to 22.
		int retarrsize=2+ numHits * 7;
		float[] retarr=new float[retarrsize];
		Marshal.Copy(retptr,retarr,0,retarrsize);
		
		hits = new LPRayCastHit[numHits];
		for(int i=0;i<numHits;i++){
			LPRayCastHitType hittype;
			// Fixture hits come first in the buffer, followed by particle hits.
			if(i<numFixtures){
				hittype=LPRayCastHitType.LPFixture;
			}else{
				hittype=LPRayCastHitType.LPParticle;
			}
			
			hits[i]=new LPRayCastHit{
				WhatDidIHit=hittype,
				ParentIndex=(int)retarr[2+7*i],
				Index=(int)retarr[3+7*i],
				Position=new Vector3(retarr[4+7*i],retarr[5+7*i],0),
				Normal=new Vector3(retarr[6+7*i],retarr[7+7*i],0),
				Fraction=retarr[8+7*i]
			};
			
			
		}
		
		
	}
	
	void OnDrawGizmos() { 
		Gizmos.color=LPColors.Raycast;
		if(StartPoint&&EndPoint)
			Gizmos.DrawLine(StartPoint.transform.position,EndPoint.transform.position);
	}
	
	
	protected void Update() {
		RaycastWorld();
		if (FireParticles[0].emissionRate <= 0) {
			if (!IsStartCoroutine) {
				StartCoroutine (WaitSmokeDis ());
				IsStartCoroutine = true;
			}
		}else{
			// The rate drops once per particle hit in the frame, so 3 particle hits remove 6 at
			// the default ReduceNum of 2.
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].WhatDidIHit == LPRayCastHitType.LPParticle) {
					FireParticles [0].emissionRate -= ReduceNum;
					if (FireParticles [0].emissionRate <= 0 && !IsStartCoroutine)
					{
						StartCoroutine (WaitSmokeDis ());
						IsStartCoroutine = true;
					}
						
				}
			}
		}
	}

	IEnumerator WaitSmokeDis(){
		FujielongStatus._instance.PlayKaixinAnimator ();
		for (int i = 0; i < 15; i++)
		{
			// Index 0 starts at 1 because Update already drove that system down; over 15 steps
			// every other system loses 30 of emission rate in about 3 seconds.
			for (int j = 1; j < FireParticles.Length; j++)
			{
				FireParticles [j].emissionRate -= ReduceNum;
			}
			yield return new WaitForSeconds (0.2f);
		}
		Destroy (gameObject);
	}
}
