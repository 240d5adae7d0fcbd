/*
 * Groups the request quests of one request type with the type's master row, and offers two
 * helpers: one counts the cleared entries and the other finds an entry by request_id.
 */
using System.Collections.Generic;

public class RequestTypeVO
{
	public RequestTypeVO()
	{
		this.request_type_id = string.Empty;
		this.requests = new List<RequestQuestVO>();
		// A fresh master object is set here, so the property is not null before GetClientMaster
		// replaces it.
		this.m_request_type_mast_VO = new request_type_mast_VO();
	}

	public string request_type_id { get; set; }

	public List<RequestQuestVO> requests { get; set; }

	/// <summary>
	/// リクエストタイプマスター
	/// </summary>
	/// <value>The m_request_type_mast_VO</value>
	public request_type_mast_VO m_request_type_mast_VO{ get; set; }
	
	public void GetClientMaster()
	{
		m_request_type_mast_VO = request_type_mast_Proxy.Get_request_type_mast_VO(this.request_type_id);
	}

	/// <summary>
	/// クリア済みリクエストの数を取得
	/// </summary>
	/// <returns>The cleard requests cnt.</returns>
	public int GetCleardRequestsCnt()
	{
		int cnt = 0;
		for (int i = 0; i < this.requests.Count; ++i)
		{
			// Only flags equal to "cleared" are counted; "new", empty and any other flags are
			// skipped.
			if (this.requests[i].flag == RequestQuestVO.FLAG_CLEARD)
			{
				++cnt;
			}
		}
		return cnt;
	}

	/// <summary>
	/// リクエストクエストを取得
	/// </summary>
	/// <param name="a_request_id">A_request_id.</param>
	public RequestQuestVO GetRequestQuest(string a_request_id)
	{
		for (int i = 0; i < this.requests.Count; ++i)
		{
			// Linear scan that returns the first match, or null when no request has that id.
			if (this.requests[i].request_id == a_request_id)
			{
				return this.requests[i];
			}
		}
		return null;
	}

}
