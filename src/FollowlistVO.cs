/*
 * Holds follow list data: the maximum and current follow, follower and block counts, plus the
 * search result, follow and block lists. All of these start at 0 or empty.
 */
using System.Collections.Generic;

// フォローステータスVO
public class FollowlistVO
{
	public FollowlistVO()
	{
		max_block_cnt = 0;
		max_follow_cnt = 0;
		curr_follower_cnt = 0;
		curr_follow_cnt = 0;
		curr_block_cnt = 0;
		search_result_list = new List<FollowDataVO>();
		follow_list = new List<FollowDataVO>();
		block_list = new List<FollowDataVO>();
	}
	
	public int max_block_cnt { get; set; }
	public int max_follow_cnt { get; set; }
	public int curr_follower_cnt { get; set; }
	public int curr_follow_cnt { get; set; }
	public int curr_block_cnt { get; set; }
	
	public List<FollowDataVO> search_result_list { get; set; }
	public List<FollowDataVO> follow_list { get; set; }
	public List<FollowDataVO> block_list { get; set; }
}
