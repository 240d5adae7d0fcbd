/// <summary>
/// アニメーターの "Open"/"Close" で開閉するだけの UI（BaseUI そのまま）.
/// </summary>
public class BasicAnimationCtrl : BaseUI
{
}
