using System;
using System.Collections.Generic;

/// <summary>
/// The player's accessories.
/// </summary>
[Serializable]
public class AccessoryListVO
{
	public List<AccessoryVO> accessory = new List<AccessoryVO>();

	/// <summary>
	/// The accessory with this unique id, or null (also for no id).
	/// </summary>
	public AccessoryVO GetAccessoryVOByUqid(long? a_Uqid)
	{
		if (!a_Uqid.HasValue)
		{
			return null;
		}
		return accessory.Find(a => a.accessory_uqid == a_Uqid.Value);
	}
}
