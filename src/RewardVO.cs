/*
 * Models reward entries of seven kinds (accessory, character, copper, gold, silver, item, soul) as
 * subclasses of RewardBase, each filled once by its constructor. RewardBase switches on the
 * reward_type string, then casts this to the matching subclass with as. The string must therefore
 * agree with the concrete class, or the cast yields null. Id, title, count, group, newness and
 * rarity all come from these switches, with names and rarities read from the character, accessory
 * and item masters and text from the text master.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;

// アクセサリー
public class AccessoryRewardVO : RewardBase
{
	public AccessoryRewardVO(string a_reward_type,
	                         bool a_present,
	                         int a_box_rarity,
	                         string a_chest_id,
	                         string a_accessory_id,
	                         int a_cnt)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.accessory_id = a_accessory_id;
		this.cnt = a_cnt;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public string accessory_id { get; private set;}
	
	/// <summary>
	/// Read from the accessory master on each access; a master rarity of 10, 20, 30 or 40 maps to
	/// N, R, SR or UR, and any other value falls back to N.
	/// </summary>
	public RarityType m_Rarity
	{
		get{
			var l_AccessoryVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(this.accessory_id);
			
			if(l_AccessoryVO.rarity == 10)
			{
				return RarityType.N;
			}
			else if(l_AccessoryVO.rarity == 20)
			{
				return RarityType.R;
			}
			else if(l_AccessoryVO.rarity == 30)
			{
				return RarityType.SR;
			}
			else if(l_AccessoryVO.rarity == 40)
			{
				return RarityType.UR;
			}
			//全部該当しない場合はNにしておく
			return RarityType.N;
		}
	}
	
	public int cnt { get; private set;}
}

// キャラクター
public class CharaRewardVO : RewardBase
{
	public CharaRewardVO(string a_reward_type,
	                     bool a_present,
	                     int a_box_rarity,
	                     string a_chest_id,
	                     string a_chara_id,
	                     string a_got_method,
	                     int a_soul,
	                     int a_chara_rank_before,
	                     int a_chara_rank_after,
	                     List<long> a_chara_rank_exp_table,
	                     long a_chara_rank_exp_before,
	                     long a_chara_rank_exp_after)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.chara_id = a_chara_id;
		this.got_method = a_got_method;
		this.soul = a_soul;
		this.chara_rank_before = a_chara_rank_before;
		this.chara_rank_after = a_chara_rank_after;
		this.chara_rank_exp_table = a_chara_rank_exp_table;
		this.chara_rank_exp_before = a_chara_rank_exp_before;
		this.chara_rank_exp_after = a_chara_rank_exp_after;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public string chara_id { get; private set; }
	public string got_method { get; private set; }
	public int soul { get; private set; }
	public int chara_rank_before { get; private set; }
	public int chara_rank_after { get; private set; }
	public List<long> chara_rank_exp_table { get; private set; }
	public long chara_rank_exp_before { get; private set; }
	public long chara_rank_exp_after { get; private set; }
	
	public bool isNew
	{
		get{
			// A got_method of "new" marks a first-time character; isSoul below checks for "soul"
			// the same way.
			if(this.got_method == "new")
			{
				return true;
			}
			return false;
		}
	}
	
	public bool isLimitOver
	{
		get{
			// True only when the rank rose with this reward; equal ranks give false.
			if(this.chara_rank_before < this.chara_rank_after)
			{
				return true;
			}
			return false;
		}
	}
	
	public bool isSoul
	{
		get
		{
			if(this.got_method == "soul")
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// キャラクタータイプ
	/// </summary>
	public CharacterType m_CharacterType
	{
		get{
			// Finds the character master row, then maps its chara_type to a main type through the
			// sort master.
			var l_CharaMastVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(this.chara_id);
			var l_MainType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(l_CharaMastVO.chara_type);
			return l_MainType;
		}
	}
}

// カッパーコイン
public class CopperCoinRewardVO : RewardBase
{
	public CopperCoinRewardVO(string a_reward_type,
	                          bool a_present,
	                          int a_box_rarity,
	                          string a_chest_id,
	                          int a_copper_coin)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.copper_coin = a_copper_coin;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public int copper_coin { get; private set; }
}

// ゴールドコイン
public class GoldCoinRewardVO : RewardBase
{
	public GoldCoinRewardVO(string a_reward_type,
	                        bool a_present,
	                        int a_box_rarity,
	                        string a_chest_id,
	                        int a_gold_coin)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.gold_coin = a_gold_coin;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public int gold_coin { get; private set; }
}

// アイテム
public class ItemRewardVO : RewardBase
{
	public ItemRewardVO(string a_reward_type,
	                    bool a_present,
	                    int a_box_rarity,
	                    string a_chest_id,
	                    string a_item_id,
	                    string a_item_type,
	                    int a_param,
	                    int a_cnt)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.item_id = a_item_id;
		this.item_type = a_item_type;
		this.param = a_param;
		this.cnt = a_cnt;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public string item_id { get; private set; }
	public string item_type { get; private set; }
	public int param { get; private set; }
	public int cnt { get; private set; }
}

/// <summary>
/// Shared base for every reward kind; each subclass overrides the three abstract properties with
/// its own auto-property, while chest_id is stored here.
/// </summary>
[Serializable]
public abstract class RewardBase
{
	public RewardType m_RewardType
	{
		get
		{
			// Unlisted strings give UNDEFINED; LOGIN_BONUS is recognised here but has no case in
			// the id, title, count or group switches below.
			switch (this.reward_type)
			{
			case OutGameConst.rewardtype_chara:
				return RewardType.CHARA;
			case OutGameConst.rewardtype_accessory:
				return RewardType.ACCESSORY;
			case OutGameConst.rewardtype_item:
				return RewardType.ITEM;
			case OutGameConst.rewardtype_gold_coin:
				return RewardType.GOLD_COIN;
			case OutGameConst.rewardtype_silver_coin:
				return RewardType.SILVER_COIN;
			case OutGameConst.rewardtype_copper_coin:
				return RewardType.COPPER_COIN;
			case OutGameConst.rewardtype_soul:
				return RewardType.SOUL;
			case OutGameConst.rewardtype_login_bonus:
				return RewardType.LOGIN_BONUS;
			}
			return RewardType.UNDEFINED;
		}
	}

	public abstract string reward_type { get; protected set; }
	public abstract bool present { get; protected set; }
	public abstract int box_rarity { get; protected set; }
	public string chest_id { get; protected set; }
	
	/// <summary>
	/// 報酬のグループ
	/// </summary>
	public int m_RewardGroup
	{
		// Like m_RewardId and m_RewardTitle, this is recomputed on every read by a private method
		// and never cached.
		get{
			return GetRewardGroup();
		}
	}
	
	/// <summary>
	/// 報酬のID
	/// </summary>
	/// <value>The m_ reward identifier.</value>
	public string m_RewardId
	{
		get{
			return GetRewardId();
		}
	}
	
	/// <summary>
	/// 報酬のタイトル
	/// </summary>
	/// <value>The m_ reward title.</value>
	public string m_RewardTitle
	{
		get{
			return GetRewardTitle();
		}
	}
	
	/// <summary>
	/// アイテムの個数
	/// </summary>
	/// <value>The m_ reward count.</value>
	public int? m_RewardCount
	{
		get{
			// Null for character, login bonus and unknown rewards; coin and soul rewards report
			// their amount as the count, items and accessories their cnt.
			var l_Count = default(int?);
			
			switch (reward_type)
			{
			case OutGameConst.rewardtype_item:
				var l_ItemRewardVO = this as ItemRewardVO;
				// Each cast depends on reward_type matching the subclass; on a mismatch as returns
				// null and the member access throws.
				l_Count = l_ItemRewardVO.cnt;
				break;
				
			case OutGameConst.rewardtype_gold_coin:
				var l_GoldCoinRewardVO = this as GoldCoinRewardVO;
				l_Count = l_GoldCoinRewardVO.gold_coin;
				break;
				
			case OutGameConst.rewardtype_accessory:
				var l_AccessoryRewardVO = this as AccessoryRewardVO;
				l_Count = l_AccessoryRewardVO.cnt;
				break;
				
			case OutGameConst.rewardtype_copper_coin:
				var l_CopperCoinRewardVO = this as CopperCoinRewardVO;
				l_Count = l_CopperCoinRewardVO.copper_coin;
				break;
				
			case OutGameConst.rewardtype_soul:
				var l_SoulRewardVO = this as SoulRewardVO;
				l_Count = l_SoulRewardVO.soul;
				break;
				
			case OutGameConst.rewardtype_silver_coin:
				var l_SilverCoinRewardVO = this as SilverCoinRewardVO;
				l_Count = l_SilverCoinRewardVO.silver_coin;
				break;
			}
			
			return l_Count;
		}
	}
	
	/// <summary>
	/// A character is new when got_method equals the new constant. Accessories and items are first
	/// checked against the locally stored list of obtained ids, where any match means not new;
	/// otherwise they are new only if the matching list in SVO has no entry with that id. All other
	/// reward types return false.
	/// </summary>
	public bool m_IsNew
	{
		get {
			if (this.m_RewardType == RewardType.CHARA) {
				var l_CharaRewardVO = this as CharaRewardVO;
				return l_CharaRewardVO.got_method == OutGameConst.rewardtype_chara_got_method_new
					? true
						: false;
			}else if(this.m_RewardType == RewardType.ACCESSORY)
			{
				var l_Accessory = this as AccessoryRewardVO;

				//まずは取得済みデータから、未取得かどうかを判断する
				var l_GotIdList = LocalDataManager.LoadGotUserRewardList();
				// A null local list goes straight to the SVO check.
				if(l_GotIdList != null)
				{
					for(int i=0;i<l_GotIdList.Count;i++)
					{
						if(l_GotIdList[i] == l_Accessory.accessory_id)
						{
							return false;
						}
					}
				}


				// All is true on an empty sequence, so an empty accessory list makes every
				// accessory count as new.
				return SVO.accessory_list.accessory.All(a => a.accessory_id != l_Accessory.accessory_id);
			}
			else if(this.m_RewardType == RewardType.ITEM)
			{
				var l_Item = this as ItemRewardVO;

				//まずは取得済みデータから、未取得かどうかを判断する
				var l_GotIdList = LocalDataManager.LoadGotUserRewardList();
				if(l_GotIdList != null)
				{
					for(int j=0;j<l_GotIdList.Count;j++)
					{
						if(l_GotIdList[j] == l_Item.item_id)
						{
							return false;
						}
						
					}
				}

				// Same two-step check as for accessories, against the item list.
				return SVO.item_list.items.All(j => j.item_id != l_Item.item_id);
			}


			return false;
		}
	}

	public int m_Soul
	{
		get
		{
			// Only character rewards give a soul amount here; a SoulRewardVO gives 0 from this
			// property.
			if(this.m_RewardType == RewardType.CHARA)
			{
				var l_CharaRewardVO = this as CharaRewardVO;
				return l_CharaRewardVO.soul;
			}
			return 0;
		}
	}
	/// <summary>
	/// 報酬のIDを取得
	/// </summary>
	/// <returns>The reward identifier.</returns>
	private string GetRewardId()
	{
		// Characters, accessories and items return their own id. Coin and soul rewards have no id
		// of their own, so the reward_type string itself is returned. Unknown types give an empty
		// string.
		switch (this.reward_type)
		{
			case OutGameConst.rewardtype_chara:
			var l_CharaRewardVO = this as CharaRewardVO;
			return l_CharaRewardVO.chara_id;

			case OutGameConst.rewardtype_accessory:
			var l_AccessoryRewardVO = this as AccessoryRewardVO;
			return l_AccessoryRewardVO.accessory_id;

			case OutGameConst.rewardtype_item:
			var l_ItemRewardVO = this as ItemRewardVO;
			return l_ItemRewardVO.item_id;
			
			case OutGameConst.rewardtype_gold_coin:
			return this.reward_type;
			
			case OutGameConst.rewardtype_copper_coin:
			return this.reward_type;
			
			case OutGameConst.rewardtype_soul:
			return this.reward_type;

			case OutGameConst.rewardtype_silver_coin:
			return this.reward_type;

			default:
			break;
		}

		return string.Empty;
	}

	/// <summary>
	/// 報酬のタイトルを取得
	/// </summary>
	/// <returns>The reward title from m_ reward identifier.</returns>
	private string GetRewardTitle()
	{
		// Builds a display title per type; when the master row is missing the title stays empty.
		// Coin and soul titles are text-master format strings filled with the amount.
		string l_ResultStr = string.Empty;
		
		switch (this.reward_type)
		{
		case OutGameConst.rewardtype_chara:
			// The character master is queried twice, once for the null test and once to read the
			// name.
			if(chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(this.m_RewardId) != null)
			{
				l_ResultStr = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(this.m_RewardId).chara_name;
			}
			break;
		case OutGameConst.rewardtype_accessory:
			//アクセサリーマスターがないとエラー
			if(accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(this.m_RewardId) != null)
			{
				l_ResultStr = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(this.m_RewardId).accessory_name;
			}
			break;
		case OutGameConst.rewardtype_item:
			if(item_mast_Proxy.GetItemMasterFromID(this.m_RewardId) != null)
			{
				l_ResultStr = item_mast_Proxy.GetItemMasterFromID(this.m_RewardId).name;
				// 枚数もくつけておく
				if (this.m_RewardCount != null && this.m_RewardCount > 1)
				{
					//個別のアイテムで名前を作る
					var l_CountStr = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), this.m_RewardCount);
					l_ResultStr += string.Format(" {0}", l_CountStr);
					
				}
			}
			break;
			
		case OutGameConst.rewardtype_gold_coin:
			var l_GoldCoin = this as GoldCoinRewardVO;
			l_ResultStr = string.Format(text_mast_Proxy.Get_string("GOLD_COIN_PLUS"), l_GoldCoin.gold_coin);
			break;
			
		case OutGameConst.rewardtype_copper_coin:
			var l_CopperCoin = this as CopperCoinRewardVO;
			l_ResultStr = string.Format(text_mast_Proxy.Get_string("COPPER_COIN_PLUS"), l_CopperCoin.copper_coin);
			break;
			
		case OutGameConst.rewardtype_soul:
			var l_Soul = this as SoulRewardVO;
			l_ResultStr = string.Format(text_mast_Proxy.Get_string("SOUL_PLUS"), l_Soul.soul);
			break;
			
		case OutGameConst.rewardtype_silver_coin:
			var l_SilverCoin = this as SilverCoinRewardVO;
			l_ResultStr = string.Format(text_mast_Proxy.Get_string("SILVER_COIN_PLUS"), l_SilverCoin.silver_coin);
			break;

		default:
			break;
		}

		return l_ResultStr;
	}
	
	/// <summary>
	/// 報酬のグループを取得
	/// </summary>
	/// <returns>The reward group.</returns>
	private int GetRewardGroup()
	{
		// Fixed group number per type: gold 0, copper 1, quest key items 2, gift items 3,
		// accessories 4, soul 5, characters 6, silver 8. Other item types and unknown reward types
		// fall through to 7.
		switch (this.reward_type)
		{
			case OutGameConst.rewardtype_chara:
			return 6;
			
			case OutGameConst.rewardtype_accessory:
			return 4;
			
			case OutGameConst.rewardtype_item:
			// Reads item_type from the subclass, so only an ItemRewardVO may carry the item
			// reward_type.
			var l_ItemRewardVO = this as ItemRewardVO;
			switch (l_ItemRewardVO.item_type)
			{
				case OutGameConst.item_type_gift:
				return 3;
				
				case OutGameConst.item_type_quest_key:
				return 2;
				
			default:
					break;
			}
			return 7;
			
			case OutGameConst.rewardtype_gold_coin:
			return 0;
			
			case OutGameConst.rewardtype_copper_coin:
			return 1;
			
			case OutGameConst.rewardtype_soul:
			return 5;

			case OutGameConst.rewardtype_silver_coin:
			return 8;
			
		}
		
		return 7;
	}


	/// <summary>
	/// ノーマルレアリティかどうか
	/// </summary>
	/// <returns><c>true</c>, if normal rarity was ised, <c>false</c> otherwise.</returns>
	public bool IsNormalRarity()
	{
		// Starts at N and replaces it with the master's rarity cast to RarityType, so coins, soul
		// and rewards with no master row all count as normal.
		RarityType registerRarityType = RarityType.N;
		if (this.reward_type == OutGameConst.rewardtype_chara) {
			chara_mast_VO charaMastVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(m_RewardId);
			if(charaMastVO != null) {
				registerRarityType = (RarityType)charaMastVO.rarity;
			}
		}else if(this.reward_type == OutGameConst.rewardtype_accessory) {
			accessory_mast_VO accessoryMastVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(m_RewardId);
			if(accessoryMastVO != null) {
				registerRarityType = (RarityType)accessoryMastVO.rarity;
			}
		}else if(this.reward_type == OutGameConst.rewardtype_item) {
			item_mast_VO itemMastVO = item_mast_Proxy.GetItemMasterFromID(m_RewardId);
			if(itemMastVO != null) {
				registerRarityType = (RarityType)itemMastVO.rarity;
			}
		}
		return registerRarityType == RarityType.N;
	}
}

// シルバーコイン
public class SilverCoinRewardVO : RewardBase
{
	public SilverCoinRewardVO(string a_reward_type,
	                          bool a_present,
	                          int a_box_rarity,
	                          string a_chest_id,
	                          int a_silver_coin)
	{
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		this.chest_id = a_chest_id;
		
		this.silver_coin = a_silver_coin;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public int silver_coin { get; private set; }
}

// 魂
public class SoulRewardVO : RewardBase
{
	public SoulRewardVO(string a_reward_type,
	                    bool a_present,
	                    int a_box_rarity,
	                    int a_soul)
	{
		// The constructor takes no chest id, so chest_id is left at null for soul rewards.
		this.reward_type = a_reward_type;
		this.present = a_present;
		this.box_rarity = a_box_rarity;
		
		this.soul = a_soul;
	}
	
	public override string reward_type { get; protected set; }
	public override bool present { get; protected set; }
	public override int box_rarity { get; protected set; }
	public int soul { get; private set; }
}
