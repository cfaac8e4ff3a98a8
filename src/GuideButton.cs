/*
 * Places a guide button near the bottom-right of the screen and fades it in. Once a Player-tagged
 * collider enters disappearTrigger, it fades the button out and then deactivates it.
 */
using UnityEngine;

/// <summary>
/// 銷毀類型按鈕的父節點
/// 請直接在類型按鈕的父節點上添加此腳本
/// </summary>
public class GuideButton : MonoBehaviour
{

    public GameObject disappearTrigger;

    private void Awake()
    {
        // Screen point (width, 0) is the bottom-right corner. A depth of minus the camera's z
        // reaches the z=0 plane for a camera facing +z.
        Vector3 topLeftCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, -Camera.main.transform.position.z));


        transform.position = topLeftCorner + new Vector3(-2.2f, 2f, 0);

        Detection.DetectionDeviceModel(gameObject,()=>{
            transform.localPosition = new Vector3(13.5f, -5.1f, 10f);
        },true);
    }
    private void Start()
    {
        GuideButtonShow();

        Collider2DEvent.Get(disappearTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                // Turning the trigger off keeps a second entry from starting the fade again.
                disappearTrigger.SetActive(false);

                this.ButtonDisappear();
            }
        };

    }

    void GuideButtonShow()
    {
        TweenAlpha.Begin(gameObject, 0.5f, 1);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    void ButtonDisappear()
    {
        TweenAlpha.Begin(gameObject, 0.5f, 0);
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            gameObject.SetActive(false);
        });
    }

}
