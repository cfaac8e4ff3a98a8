/*
 * Moves fog sprites with DOTween. With alwaysMove set, Start shortens the drift distance and time
 * at random, scales the sprite by its z position, and loops both movement and alpha. Otherwise
 * StartMove begins a random sway, and MakeDispear later replaces it with an exit drift, a fade and
 * destruction.
 */
using DG.Tweening;
using UnityEngine;

public class Scene5Fog : MonoBehaviour {

    private Tweener t;
    public bool alwaysMove;
    public float distanceXDuration = 5;
    public float timeSpend = 5;

    private void Start() {
        if (alwaysMove) {
            distanceXDuration *= UnityEngine.Random.Range(0.5f, 1);
            timeSpend *= UnityEngine.Random.Range(0.5f, 1);
            // For example, a local z of 5 gives a scale of 1.3.
            transform.localScale = Vector3.one * (1f + transform.localPosition.z * 0.06f);
            transform.DOLocalMoveX(distanceXDuration, timeSpend).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            transform.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, Random.Range(0f, 0.5f)), timeSpend).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void StartMove() {
        t = transform.DOLocalMoveX(Random.Range(-3f, 3f), Random.Range(2f, 4f)).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo); ;
    }

    public void MakeDispear() {
        // This stops the sway tween that StartMove stored in t.
        t.Kill(false);
        transform.SetParent(null);
        GetComponent<BoxCollider2D>().enabled = false;
        // The object drifts 5 units over 2 s and then fades over 1 s; it is destroyed 1.5 s after
        // the fade starts.
        transform.DOLocalMoveX(5, 2).SetRelative().SetEase(Ease.Linear).OnComplete(()=> { 
            transform.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0f), 1);
            Destroy(gameObject, 1.5f);
        });
    }
}
