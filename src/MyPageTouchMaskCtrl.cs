/// <summary>
/// マイページのタッチを止めるマスク（演出中に最前面で開く）
/// </summary>
public class MyPageTouchMaskCtrl : BaseUI
{
	/// <summary>
	/// Shows or hides the whole mask object, so while hidden it blocks no touches.
	/// </summary>
	public void SetActive(bool a_IsActive)
	{
		gameObject.SetActive(a_IsActive);
	}
}
