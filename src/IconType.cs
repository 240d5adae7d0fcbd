// アイコン種別
public enum IconType
{
    /// <summary>
    /// Item is fixed at 0, and the other members follow as 1 to 3.
    /// </summary>
    Item = 0,
    Accessory,
    Character,
    Etc,
}
