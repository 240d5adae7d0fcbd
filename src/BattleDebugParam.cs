/*
 * Holds inspector-editable settings for a debug battle: quest and stage selection, the party's
 * characters with their accessories and souls, debug counters, a debug menu mode and search filter
 * strings. CharacterParam turns its fields into a CharaVO and can deep copy itself, using
 * AccessoryParam.Clone for each slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム中のご要望をメニューから
/// </summary>
public class BattleDebugParam : MonoBehaviour
{
	private enum DEBUG_MENU_INIT
	{
		NON, // 通常
		ALL_INVALIT, // 無敵
		SKILL_MAKE, // 技作成
		AI_MAKE, // 敵作成
		COLLISION_MAKE, // 範囲あたり演出
		SUPER, // 超火力
		SKILL_MAKE_DEBUG_VIEW, // バトル中に入る 技作成
	}
	
	[SerializeField] public string   m_ChapterId;
	[SerializeField] public string   m_QuestId;
	[SerializeField] public int      m_Dificality = 1;
	[SerializeField] public int      m_StageNo;
	[SerializeField] public int      m_MapNo;
	[SerializeField] public int      m_ClearCnt;
	[SerializeField] public int		 m_Rarity = 1;
	[SerializeField] public bool	 m_UseNavMesh;
	[SerializeField] public bool     m_IsAdvSkip;
	[SerializeField] public CharacterParam m_LeaderChara;
	[SerializeField] public CharacterParam m_Sub1Chara;
	[SerializeField] public CharacterParam m_Sub2Chara;
	[SerializeField] public CharacterParam m_FriendChara;
	
	[SerializeField] public string m_FriendUserName = "助っ人";
	[SerializeField] public bool m_IsDebugRun;
	[SerializeField] public int m_DebugFieldNo = -1;
	[SerializeField] public int m_DebugGoldCoin;
	[SerializeField] public int m_DebugSilverCoin;
	[SerializeField] public int m_DebugGoldDrop = 3;
	[SerializeField] public int m_DebugNomalDrop = 4;
	[SerializeField] public int m_DebugContinue = -1;
	[SerializeField] public int m_DebugFriendAppearMap = -1;
	/// <summary>
	/// バトルのデバッグを有効にする
	/// </summary>
	[SerializeField] DEBUG_MENU_INIT m_DebugMode;
	
	// デバッグ検索用フィルタ名
	public string m_CharacterFilter;
	public string m_CharacterTypeFilter;
	public string m_AccessoryFilter;
	public string m_ChapterFilter;
	public string m_QuestFilter;
	
	[Serializable] public class AccessoryParam
	{
		public string m_AccessoryId;
		public int    m_Lv;
		public int    m_Rank;
		
		/// <summary>
		/// Returns a new instance on every read, copying the three fields.
		/// </summary>
		public AccessoryParam Clone
		{
			get
			{
				return new AccessoryParam()
				{
					m_AccessoryId = m_AccessoryId,
					m_Lv          = m_Lv,
					m_Rank        = m_Rank,
				};
			}
		}
	}
	[Serializable] public class CharacterParam
	{
		public string m_CharaId;
		public int    m_Lv = 1;
		public int    m_Rank = 1;
		public AccessoryParam[] m_Slots;
		public List<string> m_soul_ids = new List<string>();
		
		/// <summary>
		/// Builds a fresh CharaVO on every read. costume_id is set to the character id,
		/// GetClientMaster runs after the ids are set, and each slot becomes a CharaSlotVO. m_Slots
		/// must not be null here, unlike m_soul_ids, which is checked.
		/// </summary>
		public CharaVO CharaVO
		{
			get
			{
				CharaVO charaVO = new CharaVO();
				charaVO.chara_id = m_CharaId;
				charaVO.level = m_Lv;
				charaVO.costume_id = m_CharaId;
				charaVO.chara_rank = m_Rank;
				charaVO.GetClientMaster();
				
				for(int i = 0; i < m_Slots.Length; ++i)
				{
					AccessoryParam accessoryParam = m_Slots[i]; 
					
					CharaSlotVO slot = new CharaSlotVO();
					
					// Every slot receives the same fixed unique id of 1.
					slot.accessory_uqid = (long?)1L;
					
					slot.accessory_id = accessoryParam.m_AccessoryId;
					slot.level = accessoryParam.m_Lv;
					slot.limit_over = accessoryParam.m_Rank;
					slot.GetClientMaster();
					
					charaVO.slot.Add(slot);
				}
				
				if(m_soul_ids != null)
				{
					for(int i = 0; i < m_soul_ids.Count; ++i)
					{
						string soulId = m_soul_ids[i];
						charaVO.release_soul_id.Add(soulId);
					}
				}
				
				return charaVO;
			}
		}
		
		/// <summary>
		/// Makes a deep copy: a new slot array filled with AccessoryParam copies and a new soul
		/// list, so edits to the clone leave the source untouched. m_Slots and m_soul_ids must both
		/// be non-null, since the List copy constructor throws on null.
		/// </summary>
		public CharacterParam Clone
		{
			get
			{
				CharacterParam ret = new CharacterParam();
				ret.m_CharaId = m_CharaId;
				ret.m_Lv = m_Lv;
				ret.m_Rank = m_Rank;
				ret.m_Slots = new AccessoryParam[m_Slots.Length];
				for(int i = 0; i < m_Slots.Length; ++i)
				{
					ret.m_Slots[i] = m_Slots[i].Clone;
				}
				ret.m_soul_ids = new List<string>(m_soul_ids);
				
				return ret;
			}
		}
	}
}
