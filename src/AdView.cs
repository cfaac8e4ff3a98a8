/*
 * Defines the serializable ad list data and the view that lays it out. AdButton fills the static
 * Message, RandomList, _MaxNum and AdUrlRoot before it instantiates this view. Start colors the
 * background, chooses which id list to show and wires the close button. InitAdItems turns ids into
 * AdItem children of _MoveView, stacked from the top down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdMessage
{
    public int Type = 0;  //0-内置, 1-按权重随机, 2-全部随机
    public Color32 BGColor;
    public int AppMaxNum;
    public int GoogleMaxNum;
    public int AmazonMaxNum;
    public int HuaWeiMaxNum;
    public int OthersMaxNum;
    public List<int> GoogleList;
    public List<int> AppleList;
    public List<int> AmazonList;
    public List<int> HuaWeiList;
    public List<int> OthersList;
    public List<AdItemMessage> ADItemMessages;
}

[Serializable]
public class AdItemMessage
{
    public int AppID;
    public string Name;
    public int SortID;
    public bool RandomAd = false;
    public string IcoName;        //Icon图片名称
    public string AppleAdd;       //苹果链接
    public string GoogleAdd;	  //安卓Google链接
    public string AmazonAdd;      //亚马逊链接
    public string HuaWeiAdd;      //华为应用市场链接
    public string OthersAdd;      //其他链接
    public string TitleButtonTexNameEn; //主界面英文广告图标大图名字
    public string TitleButtonTexNameCn; //主界面中文广告图标大图名字
    public string BigAdTexNameEn;       //广告界面英文广告大图名字
    public string BigAdTexNameCn;       //广告界面中文广告大图名字
    public int BigAdTexHeightEn;//广告界面英文文广告图片高度
    public int BigAdTexHeightCn;//广告界面中文广告图片高度
}

public class AdView : MonoBehaviour
{
    /// <summary>
    /// Set by AdButton.SetRandomList from the channel's maximum; it caps how many ids go into
    /// RandomList, which Start reads only when Type is not 0.
    /// </summary>
    public static int _MaxNum;
    public static AdMessage Message;
    public static List<int> RandomList;

    public GameObject _Root;      //广告父节点
    public GameObject _AdItem;    //广告预制体
    public GameObject _AdSpace;   //广告间隔预制
    public GameObject _Close;     //关闭按钮按钮

    public GameObject _MoveView;  //滚动界面

    public UITexture _BG;   //背景贴图

    public static string AdUrlRoot = "http://ads-host.example/AD/";

    private void Start()
    {
        // Forces the background to be opaque whatever alpha the list carries; this writes into the
        // shared static Message.
        Message.BGColor.a = 255;
        _BG.color = Message.BGColor; //背景颜色
        Detection.DetectionDeviceModel(_Close, Detection.DeviceType.AdClose);

        // Type 0 shows the whole channel list in stored order with no cap, and any other Type
        // shows RandomList. ApkApi and export types without a case show no entries.
        if (Message.Type == 0)
        {
            switch (App.MgrConfig._ExportType)
            {
                case ExportType.ApplePay:
                    InitAdItems(Message.AppleList);
                    break;
                case ExportType.GoogleFree:
                case ExportType.GooglePaid:
                    InitAdItems(Message.GoogleList);
                    break;
                case ExportType.AmazonFree:
                case ExportType.AmazonPaid:
                    InitAdItems(Message.AmazonList);
                    break;
                case ExportType.HuaWeiFree:
                case ExportType.HuaWeiPaid:
                    InitAdItems(Message.HuaWeiList);
                    break;
                case ExportType.ApkApi:
                    break;
            }
        }
        else
        {
            InitAdItems(RandomList);
        }

        // Acts on press-down rather than release. After destroying the view it unloads
        // unreferenced assets and runs a garbage collection, so assets the view held can be freed.
        UIEventListener.Get(_Close).onPress = delegate(GameObject go, bool isDown)
        {
            if (isDown)
            {
                App.MgrAudio.MultPlay("button_press");
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
        };
    }

    public void InitAdItems(List<int> list)
    {
        // A one-id list gets a single centered entry with scrolling turned off. If that id is the
        // app's own, nothing is added, and a null list throws here.
        if (list.Count == 1)
        {
            foreach (var item in list)
            {
                if (item == App.MgrConfig._AppID)//不是自己
                {
                    continue;
                }
                _MoveView.AddComponent<UIAnchor>().side = UIAnchor.Side.Center;
                _MoveView.GetComponent<UIScrollView>().enabled = false;
                // Only the first matching entry is placed, because the method returns right after
                // placing it.
                foreach (var itemMessage in Message.ADItemMessages)
                {
                    if (item == itemMessage.AppID)
                    {
                        GameObject _go = NGUITools.AddChild(_MoveView, _AdItem);
                        _go.GetComponent<AdItem>().Init(itemMessage);
                        _go.transform.localPosition = new Vector3(0, 0, 0);
                        return;
                    }
                }
            }
        }
        else
        {
            // _height is the y of the lowest edge laid out so far, starting at 0 and going down.
            int _height = 0;
            {
                GameObject _space = NGUITools.AddChild(_MoveView, _AdSpace);
                _space.transform.localPosition = new Vector3(0, -10, 0);
                // Each spacer reserves 20 units and sits 10 below the current edge. Example with
                // heights 300 then 200: spacer at -10, edge -20; first item centered at -170, edge
                // -320; spacer at -330, edge -340; second item at -440, edge -540; last spacer at
                // -550.
                _height -= 10 + 10;
                foreach (var item in list)
                {
                    if (item == App.MgrConfig._AppID)//不是自己
                    {
                        continue;
                    }
                    foreach (var itemMessage in Message.ADItemMessages)
                    {
                        // Unlike the one-id branch, every matching entry is added, so duplicate
                        // AppIDs in ADItemMessages give duplicate items.
                        if (item == itemMessage.AppID)
                        {
                            GameObject _go = NGUITools.AddChild(_MoveView, _AdItem);
                            _go.GetComponent<AdItem>().Init(itemMessage);
                            if (Application.systemLanguage == SystemLanguage.Chinese ||
                                Application.systemLanguage == SystemLanguage.ChineseSimplified)
                            {
                                // This uses integer division, so an odd height such as 301 is
                                // centered 150 below the edge.
                                _go.transform.localPosition = new Vector3(0, _height - itemMessage.BigAdTexHeightCn / 2, 0);
                                _height -= itemMessage.BigAdTexHeightCn;
                            }
                            else
                            {
                                _go.transform.localPosition = new Vector3(0, _height - itemMessage.BigAdTexHeightEn / 2, 0);
                                _height -= itemMessage.BigAdTexHeightEn;
                            }

                            GameObject _sp = NGUITools.AddChild(_MoveView, _AdSpace);
                            _sp.transform.localPosition = new Vector3(0, _height - 10, 0);
                            _height -= 10 + 10;
                        }
                    }
                }
            }
        }
    }
}
