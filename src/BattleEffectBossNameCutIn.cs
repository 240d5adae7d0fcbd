/// <summary>
/// ボス登場のカットイン（ボスの名前は BattleUI の重ね表示に出す）
/// </summary>
public class BattleEffectBossNameCutIn : BattleEffectBase
{
	public void SetBossNameText(string name, string ruby)
	{
		// Writes the name and its reading into the shared BattleUI overlay texts, not into this
		// effect's own objects.
		BattleUI.Instance.BossNameOverlay.text = name;
		BattleUI.Instance.BossNameRubyOverlay.text = ruby;
	}

	public void Open()
	{
		// Fires the overlay Animator's Open trigger; Close fires its Close trigger.
		BattleUI.Instance.BossNameAnimator.SetTrigger("Open");
	}

	public void Close()
	{
		BattleUI.Instance.BossNameAnimator.SetTrigger("Close");
	}
}
