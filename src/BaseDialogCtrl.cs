/// <summary>
/// ダイアログの基底。アニメーターの "Open"/"Close" で開閉し、OpenRq/CloseRq で開閉後のコールバックを受け取る（BaseUI）
/// </summary>
public class BaseDialogCtrl : BaseUI
{
}
