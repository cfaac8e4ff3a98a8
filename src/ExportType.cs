/// <summary>
/// Export build variants; several come in paired free and paid forms.
/// </summary>
public enum ExportType
{
    GoogleFree,
    GooglePaid,
    AmazonFree,
    AmazonPaid,
    HuaWeiFree,
    HuaWeiPaid,
    ApplePay,
    ApkApi,
}
