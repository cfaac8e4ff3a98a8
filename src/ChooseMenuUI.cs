/*
 * The menu caps the frame rate at 60 and loops background music; a tap loads the scene named after
 * the tapped object and shakes that object's parent.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChooseMenuUI : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
        App.MgrAudio.Play("background", true, 1, 1);
    }
    public void OnTapRecognizerTouch(TapGesture gesture)
    {
        if (gesture.Selection != null)
        {
            App.MgrTool.TweenShake(gesture.Selection.transform.parent.gameObject);
            App.MgrLevel.Load(gesture.Selection.name, 0.3f, LoadType.LoadingCacheStreamFadeAsync);
            App.MgrAudio.DestroyAudio("background", 0.5f);
            App.MgrAudio.Play("press");
            // Further taps stop reaching this handler, so a second load can't start.
            GetComponent<TapRecognizer>().UseSendMessage = false;
        }
    }
}
