/*
 * Drives an animal that the player can tap. On Start it caches the Animator and, when
 * canInteractive is set, subscribes OnHandTap to the sibling TapRecognizer. A tap that matches
 * this object plays a sound, drops the subscription and spawns a sprite burst at the touch point,
 * then passes MoveAwayFromBoat to App.MgrTool.YieldMethod with 0.5. Subclasses supply
 * StartAnimation, MoveToBoat and MoveAwayFromBoat.
 */
using UnityEngine;
using DG.Tweening;

public abstract class BaseAnimalAnimation : MonoBehaviour
{
    [Tooltip("飞行方向 或飞向船的路径")]
    public Transform[] path;
    
    [Tooltip("从船飞走的目的地")]
    public Transform flyAwayFromPaotaiDest;
  
    [Tooltip("是否可以点击触发")]
    public bool canInteractive;

    protected Animator ani;
    public Sprite collectionFXSprite;

    public abstract void StartAnimation();

    public abstract void MoveToBoat();

    public abstract void MoveAwayFromBoat();

    protected void Start ()
	{
        ani = GetComponent<Animator>();

        if (canInteractive)
        {
            GetComponent<TapRecognizer>().OnGesture += OnHandTap;
        }
	}

    public void CreateTouchedFX(Vector3 pos)
    {
        GameObject fx = new GameObject("FX");
        // The effect starts at zero scale and grows to 0.6 with an OutBack overshoot while its
        // colour fades to alpha 0, both over 0.5 seconds; it is destroyed when the scale tween
        // completes.
        fx.transform.localScale = Vector3.zero;
        fx.transform.position = pos;
        fx.AddComponent<SpriteRenderer>().sprite = collectionFXSprite;
        fx.GetComponent<SpriteRenderer>().sortingOrder = 130;

        fx.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.5f);
        fx.transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            Destroy(fx);
        });
    }

    void OnDestroy()
    {
        if (canInteractive)
        {
            GetComponent<TapRecognizer>().OnGesture -= OnHandTap;
        }
    }

    void OnHandTap(TapGesture e)
    {
        GameObject select = e.Selection;
        if (null != select)
        {
            // The match is by object name, not by reference.
            if (e.Selection.name == gameObject.name)
            {
                App.MgrAudio.Play("press_sth");
                // Unsubscribing here makes the animal react to one tap only, and the later removal
                // in OnDestroy then has no effect.
                GetComponent<TapRecognizer>().OnGesture -= OnHandTap;

                // A depth of 10 places the effect 10 world units in front of the main camera.
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(e.Position.x,e.Position.y,10));
                CreateTouchedFX(pos);

                App.MgrTool.YieldMethod(0.5f, () =>
                {
                    MoveAwayFromBoat();
                });
            }
        }
    }
}
