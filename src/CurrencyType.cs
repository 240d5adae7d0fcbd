//! 通貨種別の列挙
public enum CurrencyType
{
    /// <summary>
    /// MAX_TYPE is 5, one past SILVER_COIN, counting UNDEFIND too.
    /// </summary>
    UNDEFIND = 0
    , GOLD_COIN //!< ゴールドコイン
    , COPPER_COIN //!< カッパーコイン
    , GACHA_TICKET //!< ガチャチケット
    , SILVER_COIN //!< シルバーコイン
    , MAX_TYPE
} ;
