/*
 * Carries one request's flag, progress, clear count and dropped rewards from the server.
 * GetClientMaster attaches the request master row found by request_type_id and request_id, and
 * callers compare flag against FLAG_NEW and FLAG_CLEARD.
 */
using System.Collections.Generic;

public class RequestQuestVO
{
	public const string FLAG_NEW = "new";
	public const string FLAG_CLEARD = "cleared";

	public RequestQuestVO()
	{
		this.flag = string.Empty;
		this.request_type_id = string.Empty;
		this.request_id = string.Empty;
		this.clear_cnt = 0;
		this.progress = 0;
		this.drop_reward = new List<RewardBase>();
	}

	public string flag { get; set; }

	public string request_type_id { get; set; }

	public string request_id { get; set; }

	public int clear_cnt { get; set; }

	public int progress { get; set; }

	public List<RewardBase> drop_reward { get; set; }

	/// <summary>
	/// リクエストマスター
	/// </summary>
	/// <value>The m_request_mast_VO</value>
	public request_mast_VO m_request_mast_VO{ get; set; }
	
	public void GetClientMaster()
	{
		// Both ids must be set first; the constructor does not set m_request_mast_VO, so it is
		// null until this runs.
		m_request_mast_VO = request_mast_Proxy.Get_request_mast_VO(this.request_type_id, this.request_id);
	}
}
