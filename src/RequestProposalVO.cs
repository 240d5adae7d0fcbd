using System.Collections.Generic;

/// <summary>
/// A request a character proposes on the my page (RequestProposal's request[]): which request and the scene it opens with.
/// </summary>
public class RequestProposalVO
{
	public RequestProposalVO(Dictionary<string, object> a_dic)
	{
		request_type_id = DictionaryUtil.GetString(a_dic, "request_type_id");
		request_id = DictionaryUtil.GetString(a_dic, "request_id");
		scenario_id = DictionaryUtil.GetString(a_dic, "scenario_id");
	}

	public string request_type_id { get; private set; }
	public string request_id { get; private set; }
	public string scenario_id { get; private set; }
}
