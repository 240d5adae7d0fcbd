using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player panel of the quest result: rank and experience gauge. Init shows the rank before the battle and the
/// experience before it; Run moves the gauge to the experience after it (through each rank gained) and shows
/// the new rank; Skip ends the move at once. m_IsMoving is true while the gauge moves.
/// </summary>
public class QuestResultUserInfoCtrl : MonoBehaviour
{
	private const float GAUGE_TIME = 2.0f;

	[SerializeField] private Text m_RankText;
	[SerializeField] private ExpGaugeCtrl m_ExpGaugeCtrl;

	private long m_ExpBefore;

	public bool m_IsMoving { get { return m_ExpGaugeCtrl != null && m_ExpGaugeCtrl.m_IsMoving; } }

	public void Init()
	{
		QuestRegisterResponseVO response = SVO.m_QuestRegisterResponseVO;
		m_ExpBefore = response.exp_before;
		if (m_RankText != null) m_RankText.text = response.rank_before.ToString();
		if (m_ExpGaugeCtrl == null) return;
		// As a character's panel: the gauge starts at the experience before, its text shows what was gained.
		m_ExpGaugeCtrl.SetExp(response.exp_before, response.exp_after, response.exp_table);
		m_ExpGaugeCtrl.Init(OutGameUtility.GetExpFromValue(response.exp_table, response.exp_before));
		m_ExpGaugeCtrl.UpdateUITextBefore();
	}

	public void Run()
	{
		QuestRegisterResponseVO response = SVO.m_QuestRegisterResponseVO;
		if (m_ExpGaugeCtrl == null || OutGameUtility.IsLevelMax(response.exp_table))
		{
			ShowAfter();
			return;
		}
		float from = OutGameUtility.GetExpFromValue(response.exp_table, m_ExpBefore);
		float to = OutGameUtility.GetExpToValue(response.exp_table, response.rank_after, response.rank_before, response.exp_after);
		m_ExpGaugeCtrl.Run(from, to, GAUGE_TIME, ShowAfter, null, 0f, OutGameConst.DefaultGaugeEaseType);
	}

	public void Skip()
	{
		if (m_ExpGaugeCtrl != null) m_ExpGaugeCtrl.Stop();
		ShowAfter();
	}

	private void ShowAfter()
	{
		if (m_RankText != null) m_RankText.text = SVO.m_QuestRegisterResponseVO.rank_after.ToString();
		if (m_ExpGaugeCtrl != null) m_ExpGaugeCtrl.UpdateUITextAfter();
	}
}
