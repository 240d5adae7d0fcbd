/*
 * Groups one character's voice ids by voice key from the voice_group master, so a key can be
 * turned into a random candidate. Load has to run first and clears any earlier groups;
 * GetRandomVoice then picks with equal chance.
 */
using System.Collections.Generic;

/// <summary>
/// キャラのボイスグループ（キーごとの候補からランダムに選ぶ）
/// </summary>
public class BattleVoice
{
	private Dictionary<string, List<string>> m_Groups = new Dictionary<string, List<string>>();

	/// <summary>voice_path はボイスグループのキャラID</summary>
	public void Load(string voice_path)
	{
		m_Groups.Clear();
		voice_group_VOs vos = voice_group_Proxy.Get_voice_group_VOs();
		if (voice_path == null || vos == null)
		{
			return;
		}
		for (int i = 0; i < vos.elements.Count; ++i)
		{
			voice_group_VO vo = vos.elements[i];
			if (vo.chara_id != voice_path)
			{
				continue;
			}
			List<string> list;
			if (!m_Groups.TryGetValue(vo.voice_key, out list))
			{
				list = new List<string>();
				m_Groups.Add(vo.voice_key, list);
			}
			// Duplicate rows are all kept, so a repeated voice id is picked more often.
			list.Add(vo.voice_id);
		}
	}

	/// <summary>キーの候補からランダムに1つ。候補が無ければ null。</summary>
	public string GetRandomVoice(string key)
	{
		List<string> list;
		if (key == null || !m_Groups.TryGetValue(key, out list) || list.Count == 0)
		{
			return null;
		}
		// The integer Random.Range leaves out its upper bound, so the result is any index from 0
		// to Count-1.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
