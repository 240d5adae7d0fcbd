/*
 * Holds a title event's character id and its start and end times, empty or zero by default.
 */
using UnityEngine;

public class TitleEventVO
{
	public TitleEventVO()
	{
		this.chara_id = string.Empty;
		this.start_time = 0;
		this.end_time = 0;
	}
	public string chara_id { get; set; }
	public long start_time { get; set; }
	public long end_time { get; set; }
}
