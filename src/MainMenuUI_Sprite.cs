/*
 * Animates the main menu: two waves bob in a loop, the boat slides into place and then bobs, a
 * fish leaps on a timer, and the title and button drop in one after the other. Taps are only
 * handled once the button has landed and started pulsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MainMenuUI_Sprite : MonoBehaviour {
	public Transform[] wave;
	public Transform[] wave3;
	public Transform boat;
	public Transform button;
	public Transform title;
	public Transform fish;
	/// <summary>
	/// Holds the button's endless pulse tween so the tap handler can kill it before the scene
	/// changes.
	/// </summary>
	private Tweener t;
	private TapRecognizer tapRecognizer;

	// Use this for initialization
	IEnumerator Start () {

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified|| Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Debug.Log("中文");
        }
        else
        {
            Debug.Log("其他");
        }
        tapRecognizer = GetComponent<TapRecognizer>();

		// SetRelative makes the offset add to the current position, and Yoyo with -1 loops
		// forever, so wave[0] moves 0.125 right and 0.25 down and back every 0.6 seconds; wave[1]
		// mirrors it.
		wave[0].DOLocalMove (new Vector3 (0.125F, -0.25F, 0), 0.6f).SetRelative ().SetLoops (-1, LoopType.Yoyo).SetEase ( Ease.Linear) ;
		wave[1].DOLocalMove (new Vector3 (-0.125F, 0.25F, 0), 0.6f).SetRelative ().SetLoops (-1, LoopType.Yoyo).SetEase (Ease.Linear);

		// The first leap starts after 1 second and then every 3.5 seconds; each leap lasts 1
		// second, so it ends before the next one starts.
		InvokeRepeating ("FishTiao", 1f, 3.5f);
		boat.DOLocalMoveX (0, 1.5f).OnComplete (delegate {
            
			boat.DOLocalMoveY (0.125F, 0.35f ).SetRelative().SetLoops (-1,LoopType.Yoyo).SetEase (Ease.Linear);
		});
        
		yield return new WaitForSeconds (0.5f);
		title.DOLocalMoveY (6.23f, 1).SetEase (Ease.OutQuad);
		yield return new WaitForSeconds (0.5f);
        button.DOLocalMoveY(2, 2).OnComplete(delegate {
            t = button.DOScale(Vector3.one * 0.7f, 0.7f).SetLoops (-1,LoopType.Yoyo).SetEase (Ease.Linear);
            tapRecognizer.OnGesture += OnTapRecognizerTouch;
        });

	}

	IEnumerator CreateWave(float t) {
		for (int i = 0; i < wave3.Length; i++) {
			wave3 [i].gameObject.SetActive (true);
			wave3 [i].DOLocalMove (new Vector3 (7.52f, -7.5F, 0), t*3).SetLoops (-1).SetEase (Ease.Linear);
			yield return new WaitForSeconds (t);
		}
	}

	public void OnTapRecognizerTouch(TapGesture gesture) {
		if (gesture.Selection != null) {
			
			t.Kill ();
			App.MgrTool.TweenShake (gesture.Selection.gameObject, 0);
			App.MgrLevel.Load ("choose", 0.3f, LoadType.LoadingCacheStreamFadeAsync);
          
		}
	}
	void FishTiao(){
		StartCoroutine (Yutiaoyue (1));
	}
	IEnumerator Yutiaoyue(float collectTime){
		fish.localPosition = new Vector3 (12.19F, -8.42F, 0);
		fish.rotation = Quaternion.identity;
		fish.DOLocalMoveY (-2.47F, collectTime / 2f).SetEase (Ease.OutQuad);
		fish.DOLocalMoveX (19.9F, collectTime).SetEase (Ease.Linear);
		fish.DOLocalRotate (Vector3.back * 45, collectTime / 2f).SetEase (Ease.OutQuad);
		// For the first half the fish rises and tilts to 45 degrees; for the second half it falls
		// and turns to 90 degrees.
		yield return new WaitForSeconds (collectTime / 2f);
		fish.DOLocalRotate (Vector3.back * 90, collectTime / 2f).SetEase (Ease.OutQuad);
		fish.DOLocalMoveY (-9, collectTime / 2f).SetEase (Ease.InQuad);
	}
}
