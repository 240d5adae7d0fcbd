/// <summary>
/// 画面切り替えの覆い（常駐）。開ききってから次の画面を読み、読み終えたら閉じる
/// </summary>
public class ChangeViewLoadingCtrl : BaseUI
{
	protected override void Awake()
	{
		base.Awake();
		// Registers this instance in SA on Awake, so other code reaches it through
		// SA.m_ChangeViewLoadingCtrl.
		SA.m_ChangeViewLoadingCtrl = this;
	}
}
