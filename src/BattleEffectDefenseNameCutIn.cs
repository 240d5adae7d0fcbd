/// <summary>
/// 防衛戦のカットイン（守るギミックの名前は BattleUI の重ね表示に出す）
/// </summary>
public class BattleEffectDefenseNameCutIn : BattleEffectBase
{
	public void SetDefenseNameText(string name, string ruby)
	{
		// Fills the shared BattleUI defense overlay with the name and its reading; nothing on this
		// effect's own objects changes.
		BattleUI.Instance.DefenseNameOverlay.text = name;
		BattleUI.Instance.DefenseNameRubyOverlay.text = ruby;
	}

	public void Open()
	{
		// Open and Close only fire the overlay Animator triggers of those names.
		BattleUI.Instance.DefenseNameAnimator.SetTrigger("Open");
	}

	public void Close()
	{
		BattleUI.Instance.DefenseNameAnimator.SetTrigger("Close");
	}
}
