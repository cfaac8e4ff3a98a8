/*
 * Plays the welcome audio and loads the title scene after 4.3 seconds. A click loads the title
 * sooner and also destroys the welcome audio.
 */
using UnityEngine;
using UnityEngine.Video;

public class StartMovieController : MonoBehaviour {
	// Use this for initialization
	void Start () {
        App.MgrTool.YieldMethod(4.3f, delegate {
            App.MgrLevel.Load("title", 0, LoadType.StreamFadeAsync);
        });
        App.MgrAudio.Play("welcome", false, 1, 1);
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
        {
            App.MgrLevel.Load("title", 0, LoadType.StreamFadeAsync);
            App.MgrAudio.DestroyAudio("welcome", 0);
        }
	}
}
