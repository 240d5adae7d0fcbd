/*
 * Holds one gacha group as read-only values from the server, along with its list of per-step
 * gachas. Two properties are derived. One says whether the period is shown and is looked up in
 * master data by the group ID on every read. The other picks the gacha for the current step from
 * the list.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャグループ（GachaList の gacha_control 一件）. ステップごとのガチャ（GachaVO）を持つ.
/// </summary>
public class GachaGroupVO
{
	/// <summary>
	/// Stores every argument as given; the gacha list is kept by reference, not copied.
	/// </summary>
	public GachaGroupVO(
		string _gacha_control_id,
		string _gacha_type,
		int _max_time,
		int _term_times,
		long _term_reset_time,
		long _publish_fromdt,
		long _publish_todt,
		int _current_step_no,
		long _current_step_reset_timing,
		int _current_reset_box_count,
		bool _can_reset_box,
		string _banner_image_url,
		string _top_image_url,
		string _detail_image_url,
		long _data_update_time,
		long _banner_last_data_update_time,
		long _top_last_data_update_time,
		long _detail_last_data_update_time,
		List<GachaVO> _gacha
	)
	{
		gacha_control_id = _gacha_control_id;
		gacha_type = _gacha_type;
		max_time = _max_time;
		term_times = _term_times;
		term_reset_time = _term_reset_time;
		publish_fromdt = _publish_fromdt;
		publish_todt = _publish_todt;
		current_step_no = _current_step_no;
		current_step_reset_timing = _current_step_reset_timing;
		current_reset_box_count = _current_reset_box_count;
		can_reset_box = _can_reset_box;
		banner_image_url = _banner_image_url;
		top_image_url = _top_image_url;
		detail_image_url = _detail_image_url;
		data_update_time = _data_update_time;
		banner_last_data_update_time = _banner_last_data_update_time;
		top_last_data_update_time = _top_last_data_update_time;
		detail_last_data_update_time = _detail_last_data_update_time;
		gacha = _gacha;
	}

	public string gacha_control_id { get; private set; }
	public string gacha_type { get; private set; }
	public int max_time { get; private set; }
	public int term_times { get; private set; }
	public long term_reset_time { get; private set; }
	public long publish_fromdt { get; private set; }
	public long publish_todt { get; private set; }
	public int current_step_no { get; private set; }
	public long current_step_reset_timing { get; private set; }
	public int current_reset_box_count { get; private set; }
	public bool can_reset_box { get; private set; }
	public string banner_image_url { get; private set; }
	public string top_image_url { get; private set; }
	public string detail_image_url { get; private set; }
	public long data_update_time { get; private set; }
	public long banner_last_data_update_time { get; private set; }
	public long top_last_data_update_time { get; private set; }
	public long detail_last_data_update_time { get; private set; }
	public List<GachaVO> gacha { get; private set; }

	/// <summary>期間を表示するか（gacha_control_mast の term_display）</summary>
	public bool term_display
	{
		get
		{
			// Queries the master on every read instead of caching the result. A group with no
			// master entry, or with term_display 0, hides the period.
			var mast = gacha_control_mast_Proxy.GetGachaControlMasterFromID(gacha_control_id);
			return mast != null && mast.term_display != 0;
		}
	}

	/// <summary>今のステップのガチャ（current_step_no のもの、無ければ先頭）</summary>
	public GachaVO nowStepGacha
	{
		get
		{
			// Returns null only for a null or empty list. When no step matches current_step_no it
			// falls back to the first entry, so steps [1,2,3] with a current step of 5 give the
			// entry for step 1.
			if (gacha == null || gacha.Count == 0) return null;
			var step = gacha.Find(g => g.step_no == current_step_no);
			return step ?? gacha[0];
		}
	}
}
