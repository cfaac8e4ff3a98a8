/*
 * Loads scenes by name on a coroutine, optionally after a delay and behind FadeScene's black mask.
 * Calls made while a load is under way are dropped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MgrLevel : MonoBehaviour
{
    private const float FadeTime = 0.5f;
    private bool m_Loading;

    //delay 秒后加载场景，Fade 类型先渐黑再加载，新场景渐亮
    public void Load(string name, float delay, LoadType type)
    {
        if (m_Loading)
        {
            return;
        }
        m_Loading = true;
        // Every load type except StreamAsync takes the fade path.
        StartCoroutine(IE_Load(name, delay, type != LoadType.StreamAsync));
    }

    IEnumerator IE_Load(string name, float delay, bool fade)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        if (fade)
        {
            // The fade starts from the current alpha, so from 0 it reaches black in 0.5 s (speed 1
            // / 0.5 = 2 per second), matching the wait below.
            FadeScene.Fade.Init(FadeScene.Fade.alpha, FadeTime);
            yield return new WaitForSeconds(FadeTime);
        }
        SceneManager.LoadScene(name);
        // This one frame lets the new scene take over before m_Loading clears and the mask starts
        // brightening from full black.
        yield return null;
        m_Loading = false;
        if (fade)
        {
            FadeScene.Fade.Init(1f, -FadeTime);
        }
    }
}
