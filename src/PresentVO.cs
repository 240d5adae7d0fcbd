using System;
using System.Collections.Generic;

/// <summary>
/// One gift of the present box: its rewards, message, and times (Unix time; expire_time 0 means no deadline,
/// open_time is when it was received, shown in the history).
/// </summary>
[Serializable]
public class PresentVO
{
	public long present_id;
	public string message = string.Empty;
	public long expire_time;
	public long open_time;
	public List<RewardBase> present = new List<RewardBase>();
}
