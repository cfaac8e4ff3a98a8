/*
 * Handles the Escape key, which is also the Android back button: Quit exits the app, while Title
 * and Defult both load the title scene.
 */
using UnityEngine;

public class QuitApp : MonoBehaviour
{
    public enum BackType
    {
        Defult,
        Quit,//退出手机
        Title//进入首页
    }

    /// <summary>
    /// Defaults to Title, so objects that leave this unset go to the title scene.
    /// </summary>
    [SerializeField]
    private BackType _BackType = BackType.Title;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_BackType == BackType.Quit)
            {
                Application.Quit();
            }
            else
            {
                App.MgrLevel.Load("title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            }
        }
    }
}
