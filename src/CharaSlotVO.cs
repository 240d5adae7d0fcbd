/*
 * Describes one slot on a character and resolves it to an AccessoryVO: first from the owned
 * accessory list by unique id, otherwise by building one from the stored master id, level and
 * limit over.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクターのスロットVO,単体登録時とる値はスキル効果アップのみ
/// </summary>
public class CharaSlotVO
{
	public CharaSlotVO()
	{
		// Defaults describe slot 1 holding a fixed skill accessory id, with no unique id, level or
		// limit over.
		no = 1;
		type = "skl";
		accessory_uqid = null;
		accessory_id = "r00001";
		level = null;
		limit_over = null;

		accessory_vo = new AccessoryVO();
	}

	public int no { get; set; }

	public string type { get; set; }

	public Nullable<long> accessory_uqid { get; set; }

	public string accessory_id { get; set; }

	public Nullable<int> level { get; set; }

	public Nullable<int> limit_over { get; set; }

	public AccessoryVO accessory_vo { get; set; }

	public void GetClientMaster()
	{
		// Overwrites the accessory_vo made in the constructor. If the lookup fails and
		// accessory_id is empty, the method returns and leaves it null.
		accessory_vo = SVO.accessory_list.GetAccessoryVOByUqid(accessory_uqid);
		if( accessory_vo == null )
		{    // ゲーム開始前
			if( string.IsNullOrEmpty(accessory_id) )
			{
				return;
			}
			accessory_vo = new AccessoryVO();
			accessory_vo.accessory_id = accessory_id;
			// Level keeps the VO's own default when absent; limit over falls back to 0 when absent.
			if( level.HasValue == true )
			{
				accessory_vo.level = level.Value;
			}
			accessory_vo.limit_over =
				(limit_over.HasValue == true) ? (uint)limit_over.Value : 0;
			accessory_vo.GetClientMaster();
		}
	}
}
