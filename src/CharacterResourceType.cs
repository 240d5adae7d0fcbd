// キャラクタリソース種別
public enum CharacterResourceType
{
    /** ポーズ */
    POSE    = 0, 
    /** アイコン */
    ICON,
};
