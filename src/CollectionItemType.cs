/// <summary>
/// Item kinds used by collections, numbered 0 and 1.
/// </summary>
public enum CollectionItemType
{
    Qidianzhuangzhi = 0,
    Tuijinzhuangzhi = 1
}
