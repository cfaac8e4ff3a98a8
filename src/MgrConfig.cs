/*
 * Holds per-build settings as inspector fields: the store the export targets, an app id, and a
 * rating link for each store in its free and paid editions.
 */
using UnityEngine;

public class MgrConfig : MonoBehaviour
{
    public ExportType _ExportType = ExportType.GoogleFree;
    public int _AppID = 0;
    public string _RateUrlApplePay = "https://store.example/rate/apple-pay";
    public string _RateUrlGoogleFree = "https://store.example/rate/google-free";
    public string _RateUrlGooglePaid = "https://store.example/rate/google-paid";
    public string _RateUrlAmazonFree = "https://store.example/rate/amazon-free";
    public string _RateUrlAmazonPaid = "https://store.example/rate/amazon-paid";
    public string _RateUrlHuaWeiFree = "https://store.example/rate/huawei-free";
    public string _RateUrlHuaWeiPaid = "https://store.example/rate/huawei-paid";
}
