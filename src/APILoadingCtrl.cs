/// <summary>
/// 通信中の覆い（常駐）。開いている間は画面への入力を止める
/// </summary>
public class APILoadingCtrl : BaseUI
{
	protected override void Awake()
	{
		base.Awake();
		// Base setup runs first. A later instance's Awake overwrites this field.
		SA.m_APILoadingCtrl = this;
	}
}
