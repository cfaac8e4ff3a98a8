/*
 * Runs as a coroutine that plays a timed series of splash sounds, slides the assigned object
 * downward, and then loads the logo scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class SplashScreen : MonoBehaviour
{
    public GameObject _Calsafen;

    IEnumerator Start()
    {
        App.MgrAudio.Play("fenrivex_idea", false);
        // Sounds play at 0.7, 1.3, 1.8, 3.3 and 3.3 seconds, counted cumulatively; the slide
        // starts at 3.6 seconds and the load at 4.1 seconds.
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.Play("fenrivex_aha", false);
        yield return new WaitForSeconds(0.6f);
        App.MgrAudio.Play("fenrivex_water", false);
        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.Play("fenrivex_new_brand", false);
        yield return new WaitForSeconds(1.5f);
        App.MgrAudio.Play("fenrivex_end", false);
        yield return new WaitForSeconds(0.3f);
		// Moves the object 15 units down over 0.5 seconds, keeping x and z; the next 0.5 second
		// wait lets the slide finish.
		TweenPosition.Begin(_Calsafen, 0.5f, new Vector3(_Calsafen.transform.position.x, _Calsafen.transform.position.y - 15, _Calsafen.transform.position.z));

        yield return new WaitForSeconds(0.5f);
        App.MgrLevel.Load("logo", 0.1f, LoadType.StreamAsync);
    }



}
