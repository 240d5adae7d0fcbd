/*
 * Fills the retire panel's description and counts the gold and bronze boxes in the current quest's
 * drop list.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リタイア時のUI
/// </summary>
public class BattleUIRetire : MonoBehaviour
{

	//説明文
	[SerializeField]
	public Text		m_NormalMessage;

	//ゴールド宝箱の数
	[SerializeField]
	public Text			m_GoldBoxNum;

	//ブロンズ宝箱の数
	[SerializeField]
	public Text			m_BronzeBoxNum;


	public void Init()
	{
		m_NormalMessage.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_PAUSE_RETIRE_DESC" );
		int goldBox = 0;
		int bronzeBox = 0;
		// A drop flagged as both gold and bronze counts as gold only; the counts are shown as ×N.
		for( int i = 0; i < SVO.m_QuestRegisterBattleVO.m_Drop.Count; ++i )
		{
			DropVO drop = SVO.m_QuestRegisterBattleVO.m_Drop[i];
			if(  drop.IsGold ) { ++goldBox; }
			else if( drop.IsBronze ) { ++bronzeBox; }
		}

		m_GoldBoxNum.text = "×" + goldBox;
		m_BronzeBoxNum.text = "×" + bronzeBox;
	}
}
