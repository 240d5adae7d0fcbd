/// <summary>
/// ショップの手前の背景（カウンター）. 読み込みは ShopBackGroundCtrl と同じ.
/// </summary>
public class ShopFrontBackGroundCtrl : ShopBackGroundCtrl
{
}
