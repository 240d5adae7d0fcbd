/*
 * Shows or hides the player's remaining wooden-dummy count from the buff state. It updates only
 * when the owner calls DisplayUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 操作キャラの身代わり（WOODEN_DUMMY）の残り回数の表示
/// </summary>
public class BattleWoodenDummyUICtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_Root;
	[SerializeField]
	private Text m_CountText;

	public void DisplayUpdate()
	{
		BattlePlayer player = SQ_BattleCtrl.Instance != null ? SQ_BattleCtrl.Instance.Player : null;
		bool isShow = player != null && player.Buff != null && player.Buff.IsBuff(BattleDefine.BUFF_ID.WOODEN_DUMMY);
		// SetActive is called only when the shown state changes.
		if (m_Root != null && m_Root.activeSelf != isShow)
		{
			m_Root.SetActive(isShow);
		}
		if (isShow && m_CountText != null)
		{
			// The summed buff parameter is cut down to an integer, e.g. 2.9 shows 2.
			m_CountText.text = ((int)player.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.WOODEN_DUMMY)).ToString();
		}
	}
}
