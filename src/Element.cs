//! 属性種別の列挙
public enum Element
{
    NON, //!< 無し
    JIN, //!< 陣属性
    GI, //!< 技属性
    REI, //!< 霊属性
    CHI, //!< 知属性
    SHIN, //!< 神属性
    MU, //!< 無属性
    COUNT, //!< 要素数
}
