/*
 * Scene manager whose Unlock first runs the base unlock, then hides the renderers in both sprite
 * arrays, shows the boat objects and deactivates each chain. Lock adds nothing to the base
 * behaviour, so locking again does not restore these objects.
 */
using UnityEngine;

public class MgrSelect : MgrScene {

    public SpriteRenderer[] sprites;
    public SpriteRenderer[] spritesNeedToHide;
    public GameObject[] boatNeedToShow;
    public GameObject[] chains;

    public override void Lock()
    {
        base.Lock();
    }

    public override void Unlock()
    {
        base.Unlock();
        foreach (SpriteRenderer sr in sprites)
        {
            sr.enabled = false;
        }

        foreach (SpriteRenderer sr in spritesNeedToHide)
        {
            sr.enabled = false;
        }

        foreach (GameObject go in boatNeedToShow)
        {
            go.SetActive(true);
        }

        for (int i = 0; i < chains.Length; i++)
        {
            chains[i].SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
