// フォローステータスVO
public class FollowVO
{
	public FollowVO()
	{
		curr_follow_cnt_before = 0;
		curr_follow_cnt_after = 0;
	}
	
	/// <summary>
	/// Follow and block counts before and after an operation; all four start at 0.
	/// </summary>
	public int curr_follow_cnt_before { get; set; }
	public int curr_follow_cnt_after { get; set; }
	public int curr_block_cnt_before { get; set; }
	public int curr_block_cnt_after { get; set; }
}
