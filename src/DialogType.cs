/// <summary>
/// Window kind passed to CommonDialogCtrl.OpenRq (same numbers as CommonDialogType).
/// </summary>
public enum DialogType
{
	ERROR = CommonDialogType.Error,
}
