/** フォローリストにやってくるタイプ */
public enum eFollowType : int {
    Non = 0,
    Follow,
    Follower,
    MutualFollow,
	/// <summary>
	/// Each block member sits 4 above its unblocked counterpart; for example, NonBlock 4 matches
	/// Non 0.
	/// </summary>
	NonBlock,        // ブロック -> フォロー なし
	FollowBlock,     // ブロック -> 相手のフォローのみ
	FollowerBlock,   // ブロック -> 自分のフォローのみ
	MutualFollowBlock,//  ブロック -> 相互フォロー,

	Max
};
