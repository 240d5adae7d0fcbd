//! ショップアイテム種別の列挙
public enum ShopItemType
{
    /// <summary>
    /// NORMAL is 0 and HAPPYBOX is 1.
    /// </summary>
    NORMAL = 0
    , HAPPYBOX
} ;
