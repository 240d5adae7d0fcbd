//! 魂種別の列挙
public enum CharaSoulType
{
    /// <summary>
    /// SR and UR are fixed explicitly at 0 and 1.
    /// </summary>
    SR = 0
    , UR = 1
} ;
