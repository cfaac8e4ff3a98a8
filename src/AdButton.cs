/*
 * Fetches the ad list when the device is online, stores it in AdView's static fields, shows the ad
 * icons, and then lets _Button open the ad view. Start first picks AdView.AdUrlRoot through
 * SwithAdress. It then downloads ad.txt, deserializes it through AdMessageBinder into
 * AdView.Message, builds AdView.RandomList, and loads one icon per ad entry into the children of
 * _Ad. OnClick and IE_UnlockClick detach and reattach the button handler, so taps are ignored for
 * 0.3 s after each tap.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class AdButton : MonoBehaviour
{
    public GameObject _Button;  //两种Button
    public GameObject _Ad;      //图片Ad

    public TweenPosition _Tween;

    /// <summary>
    /// Read from and written to PlayerPrefs on every access under "InAppRateOpenNum", defaulting to
    /// 0.
    /// </summary>
    public int _InAppRateOpenNum
    {
        get { return PlayerPrefs.GetInt("InAppRateOpenNum", 0); }
        set { PlayerPrefs.SetInt("InAppRateOpenNum", value); }
    }

    IEnumerator Start()
    {
        SwithAdress();

        while (true)
        {
            // When offline, nothing is downloaded and AdView.Message keeps its previous value,
            // which is null on a first run, so OnClick later opens nothing.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                string _url = AdView.AdUrlRoot + "ad.txt";
                WWW _www = new WWW(_url);          //获取广告列表
                using (_www)
                {
                    yield return _www;
                    if (_www.error == null)
                    {
                        using (MemoryStream _stream = new MemoryStream(_www.bytes))
                        {
                            BinaryFormatter _binary = new BinaryFormatter();
                            _binary.Binder = new AdMessageBinder();
                            _Tween.ResetToBeginning();
                            // If the stream names a type the binder rejects, Deserialize throws,
                            // and that ends this coroutine before the click handler below is
                            // attached.
                            AdView.Message = (AdMessage)_binary.Deserialize(_stream);
                            // Must follow the assignment above, because SetRandomList reads the
                            // channel lists and ADItemMessages of the new message.
                            SetRandomList(AdView.Message);
                            _Ad.SetActive(true);
                            // Child i of _Ad receives the icon of ADItemMessages[i], so _Ad needs
                            // at least as many children as there are ad items or GetChild fails.
                            for (int i = 0; i < AdView.Message.ADItemMessages.Count; i++)
                            {
                                string _iconUrl = AdView.AdUrlRoot;
                                _iconUrl += "img/" + AdView.Message.ADItemMessages[i].IcoName + ".jpg";
                                WWW _www2 = new WWW(_iconUrl);  //获取广告Icon
                                using (_www2)
                                {
                                    yield return _www2;
                                    if (_www2.error == null)
                                    {
                                        UITexture _texture = _Ad.transform.GetChild(i).GetComponent<UITexture>();
                                        _texture.mainTexture = _www2.texture;
                                        _texture.height = 150;
                                        _texture.width = 150;
                                        // Each icon that loads overwrites the tween endpoints, so
                                        // the tween's y movement from 0 to 30 ends up at the x of
                                        // the last icon that loaded.
                                        _Tween.from = new Vector3(_texture.transform.localPosition.x, 0, 0);
                                        _Tween.to = new Vector3(_texture.transform.localPosition.x, 30, 0);
                                    }
                                }
                                _Tween.PlayForward();
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.3f);
            // Reached whether or not the downloads succeeded; OnClick can only fire from here on,
            // 0.3 s after loading ends.
            UIEventListener.Get(_Button).onClick += OnClick;
            yield break;
        }
    }

    void OnClick(GameObject go)
    {
        // Assigning null removes every handler on the button, not only this one. IE_UnlockClick's
        // re-add therefore leaves exactly one handler.
        UIEventListener.Get(_Button).onClick = null;
        App.MgrAudio.MultPlay("button_press");
        // The view is created only once a list has loaded, because AdView.Start reads
        // AdView.Message without a null check.
        if (Application.internetReachability != NetworkReachability.NotReachable && AdView.Message != null)
        {
            Object _prefab = Resources.Load("Ad/AdView");
            Instantiate(_prefab as GameObject);
        }
        StartCoroutine(IE_UnlockClick());
    }

    IEnumerator IE_UnlockClick()
    {
        yield return new WaitForSeconds(0.3f);
        UIEventListener.Get(_Button).onClick += OnClick;
    }

    void SwithAdress()
    {
        // ApkApi and any export type without a case keep whatever value AdView.AdUrlRoot already
        // holds.
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                CheckInAppOpenRateNum();

                // ApplePay picks a host by whether App.MgrUnlock._CountryCode is exactly "CN"; any
                // other code uses the second host.
                if (App.MgrUnlock._CountryCode == "CN")
                {
                    AdView.AdUrlRoot = "http://cn.ads-host.example/ad/";
                }
                else
                {
                    AdView.AdUrlRoot = "http://us2.ads-host.example/ad/";
                }
                break;

            case ExportType.ApkApi:
                break;

            case ExportType.GoogleFree:
            case ExportType.GooglePaid:
            case ExportType.AmazonFree:
            case ExportType.AmazonPaid:
                AdView.AdUrlRoot = "http://us.ads-host.example/ad/";
                break;

            case ExportType.HuaWeiFree:
            case ExportType.HuaWeiPaid:
                AdView.AdUrlRoot = "http://cn2.ads-host.example/ad/";
                break;
        }
    }

    //Type 1、2 用的随机列表：本渠道列表去掉自己后最多取 MaxNum 个；2 全部打乱，1 只打乱 RandomAd 的，其余按原顺序排在前面
    void SetRandomList(AdMessage message)
    {
        (List<int> _list, AdView._MaxNum) = App.MgrConfig._ExportType switch
        {
            ExportType.ApplePay => (message.AppleList, message.AppMaxNum),
            ExportType.GoogleFree or ExportType.GooglePaid => (message.GoogleList, message.GoogleMaxNum),
            ExportType.AmazonFree or ExportType.AmazonPaid => (message.AmazonList, message.AmazonMaxNum),
            ExportType.HuaWeiFree or ExportType.HuaWeiPaid => (message.HuaWeiList, message.HuaWeiMaxNum),
            _ => (message.OthersList, message.OthersMaxNum),
        };
        // The app's own id is removed first. OrderBy gives each id the key -1, unless Type is 2 or
        // its entry has RandomAd, in which case it gets a random key of at least 0. The stable
        // sort keeps the -1 ids in list order ahead of the shuffled ones. Example: list 5,7,9,11,
        // own id 7, Type 1, only 9 flagged, max 2: keys -1,r,-1 give the order 5,11,9, and the
        // result is 5,11.
        AdView.RandomList = _list.Where(id => id != App.MgrConfig._AppID).OrderBy(id => message.Type == 2 || message.ADItemMessages.Exists(a => a.AppID == id && a.RandomAd) ? Random.value : -1f)
            .Take(AdView._MaxNum).ToList();
    }

    void CheckInAppOpenRateNum()
    {
     
    }

    //只允许广告列表用到的类型
    private sealed class AdMessageBinder : SerializationBinder
    {
        /// <summary>
        /// Returns the resolved type only if it is one of the ad list types below. A name
        /// Type.GetType cannot resolve gives null, matches none of them, and also throws.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type _type = System.Type.GetType(typeName + ", " + assemblyName);
            if (_type == typeof(AdMessage) || _type == typeof(AdItemMessage) || _type == typeof(AdItemMessage[]) ||
                _type == typeof(List<int>) || _type == typeof(List<AdItemMessage>) || _type == typeof(Color32))
            {
                return _type;
            }
            throw new SerializationException("Unexpected type in ad list: " + typeName);
        }
    }
}
