/*
 * Fills one row of a box gacha's contents. SetContent looks up the reward in the master table for
 * its reward_type, or in the text table for currencies, and sets the name, an icon kind and a
 * count. It then shows the limit text and a remain text formatted from the remaining and included
 * counts. The icon comes from a shared pool on first use and is kept across calls; ReleaseIcon,
 * also run on destroy, returns it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaBoxContentCtrl : MonoBehaviour
{
	[SerializeField]
	[Header("アイコンの親オブジェクト")]
	private Transform m_IconParent;

	[SerializeField]
	[Header("アイテム名")]
	private Text m_ItemText;

	[SerializeField]
	[Header("残り")]
	private Text m_LimitItemText;

	[SerializeField]
	[Header("個数")]
	private Text m_RemainText;

    /// <summary>
    /// Pooled icon, requested on the first SetContent that reaches the icon step and reused after
    /// that; null after ReleaseIcon.
    /// </summary>
    private cItemIconController m_Icon;

    private BaseDebug m_BaseDebug = new BaseDebug();

    public void SetContent(GachaBoxItemVO gachaBoxItemVO, string contentLimitString, string remainString, string exitRemainString)
	{
        // _type is the icon kind passed to Initialize: 0 for characters, 1 or 2 for accessories,
        // 3, 4 or 7 for items and 8 for the three currencies. _count stays 1 except for items and
        // currencies.
        int     _type = 0;
        string  _rewardId = string.Empty;
        RarityType rarity = RarityType.NON;
        Element element = Element.NON;
		CharacterType charaType = CharacterType.UNDEFINED;
		int _count = 1;

        if (gachaBoxItemVO.reward_type.Equals("chara"))
        {
			var charMasterVo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(gachaBoxItemVO.m_RewardId);
			// An id missing from its master table, or an unknown reward_type, logs and returns
			// before the icon, limit or remain texts are set, so the row keeps its earlier
			// contents there.
			if (charMasterVo == null)
			{
				//ボックスガチャのデータは正規データで回っているので、基本はミスはないはず
                this.m_BaseDebug.LogErrorFormat("Boxガチャの中にあるキャラが見つかりません id:{0} include:{1} remain:{2}", gachaBoxItemVO.m_RewardId, gachaBoxItemVO.include_cnt, gachaBoxItemVO.remain_cnt);
				return;
            }
			
			_rewardId = charMasterVo.chara_id;
			rarity = (RarityType)charMasterVo.rarity;
			element = (Element)charMasterVo.element_type;
			charaType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charMasterVo.chara_type);
            
			this.m_ItemText.text = charMasterVo.chara_name;
        }
        else if (gachaBoxItemVO.reward_type.Equals("accessory"))
        {
			var accessoryMstVo = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(gachaBoxItemVO.m_RewardId);
			if (accessoryMstVo == null)
			{
                this.m_BaseDebug.LogErrorFormat("Boxガチャの中にある刀装品が見つかりません id:{0} include:{1} remain:{2}", gachaBoxItemVO.m_RewardId, gachaBoxItemVO.include_cnt, gachaBoxItemVO.remain_cnt);
				return;
			}
            
			_rewardId = accessoryMstVo.accessory_id;
			rarity = (RarityType)accessoryMstVo.rarity;
			element = (Element)accessoryMstVo.element_type;

			if(accessoryMstVo.accessory_type.Equals("skl"))
			{
				_type = 1;
			}
			else
			{
				_type = 2;
			}

			this.m_ItemText.text = accessoryMstVo.accessory_name;
        }
        else if (gachaBoxItemVO.reward_type.Equals("item"))
		{
			var itemVO = item_mast_Proxy.GetItemMasterFromID(gachaBoxItemVO.m_RewardId);

			if (itemVO == null)
			{
                this.m_BaseDebug.LogErrorFormat("レスポンスVOの中にあるアイテムが見つかりません id:{0} include:{1} remain:{2}", gachaBoxItemVO.m_RewardId, gachaBoxItemVO.include_cnt, gachaBoxItemVO.remain_cnt);
				return;
            }
			
			_rewardId = itemVO.item_id;
			rarity = (RarityType)itemVO.rarity;
			element = (Element)itemVO.element_type;

			//通常の修練場チケット・贈答品・天下五剣の欠片
			if(itemVO.item_type.Equals("mat"))
			{
                _type = 3;
			}
			//贈答品の場合
			else if(itemVO.item_type.Equals("gft"))
			{
                _type = 4;
			}
			else //skl
			{
				_type = 7;
			}

			this.m_ItemText.text = itemVO.name;
			// Item counts come from the third colon-separated field of item_info, so "a:b:5" gives
			// 5; currencies use the second field. A shorter string, or a non-number in that field,
			// throws.
			_count = int.Parse(gachaBoxItemVO.item_info.Split(':')[2]);
		}
		//小判
        else if (gachaBoxItemVO.reward_type.Equals(OutGameConst.copper_coin))
        {
			_rewardId = OutGameConst.copper_coin;
            this.m_ItemText.text = text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME");
			_count = int.Parse(gachaBoxItemVO.item_info.Split(':')[1]);
            _type = 8;
        }
        //大判小判
        else if (gachaBoxItemVO.reward_type.Equals(OutGameConst.silver_coin))
        {
            _rewardId = OutGameConst.silver_coin;
            this.m_ItemText.text = text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME");
			_count = int.Parse(gachaBoxItemVO.item_info.Split(':')[1]);
			_type = 8;
        }
        //絵詞
        else if (gachaBoxItemVO.reward_type.Equals(OutGameConst.gold_coin))
        {
            _rewardId = OutGameConst.gold_coin;
            this.m_ItemText.text = text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME");
            _count = int.Parse(gachaBoxItemVO.item_info.Split(':')[1]);
            _type = 8;
        }
        else
        {
            this.m_BaseDebug.LogErrorFormat("Box報酬の種類が異常です type:{0}, id:{1}", gachaBoxItemVO.reward_type, gachaBoxItemVO.m_RewardId);
			return;
        }

        if (null == this.m_Icon)
        {
            this.m_Icon = SA.m_ItemIconPoolCtrl.Request(this.m_IconParent);
        }

        this.m_Icon.Initialize(_type, _rewardId, null, rarity, element, charaType);
		// A count of 1 leaves the icon without a number.
		if(_count > 1)
		{
			this.m_Icon.SetItemCount(_count, false);
		}

        this.m_LimitItemText.text = contentLimitString;
        // Zero or fewer remaining switches to exitRemainString; both formats get remain_cnt as {0}
        // and include_cnt as {1}.
        if (gachaBoxItemVO.remain_cnt <= 0)
        {
            this.m_RemainText.text = string.Format(exitRemainString, gachaBoxItemVO.remain_cnt, gachaBoxItemVO.include_cnt);
        }
        else
        {
            this.m_RemainText.text = string.Format(remainString, gachaBoxItemVO.remain_cnt, gachaBoxItemVO.include_cnt);
        }
    }

    public void ReleaseIcon()
    {
        if (this.m_Icon != null)
        {
            // The scale is reset to 1 before the icon goes back to the pool. The reference is
            // cleared even when no pool exists.
            this.m_Icon.transform.SetLocalScale(1f, 1f, 1f);

            if (SA.m_ItemIconPoolCtrl != null)
            {
                SA.m_ItemIconPoolCtrl.Return(this.m_Icon);
            }
        }
        this.m_Icon = null;
    }

	private void OnDestroy()
    {
        this.ReleaseIcon();
    }
}
