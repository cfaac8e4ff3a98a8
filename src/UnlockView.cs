using UnityEngine;

public class UnlockView : MonoBehaviour
{
    //关闭模式  ReturnTitle返回首页  CancelHandle返回到指定界面
    public enum CloseMode
    {
        ReturnTitle,
        CancelHandle,
    }
}
