/*
 * Holds one participant in a cooperative quest room: Photon player id, slot index, host, NPC and
 * self flags, user profile fields, the chosen character, and a phase taken from the PHASE_
 * constants. Matching phases run from 0 to 2, battle start uses 11 and 12, the battle loop uses 20
 * and the dead state uses 30. Both constructors start at phase 0.
 */
using ExitGames.Client.Photon;

/// <summary>
/// プレイヤー情報VO。
/// </summary>
public class CoopPlayerVO {
	/// <summary>
	/// マッチング段階：未マッチング
	/// </summary>
	public const int PHASE_MATCHING_DEFAULT = 0;
	/// <summary>
	/// マッチング段階：マッチング済み
	/// </summary>
	public const int PHASE_MATCHING_IN_ROOM = 1;
	/// <summary>
	/// マッチング段階：マッチング済み、クエストデータ取得済み
	/// </summary>
	public const int PHASE_MATCHING_READY = 2;
	/// <summary>
	/// バトル開始段階：バトル準備前
	/// </summary>
	public const int PHASE_BATTLE_LOADING = 11;
	/// <summary>
	/// バトル開始段階：バトル準備完了
	/// </summary>
	public const int PHASE_BATTLE_READY_START = 12;
	/// <summary>
	/// バトル中
	/// </summary>
	public const int PHASE_BATTLE_LOOP = 20;
	/// <summary>
	/// バトル中、死亡中
	/// </summary>
	public const int PHASE_BATTLE_DEAD = 30;

	//------------------------------------------------------------

	public CoopPlayerVO() {
		photon_player_id = 0;
		index = 0;
		master_client = false;
		npc = false;
		self = false;
		user_id = 0L;
		user_name = string.Empty;
		user_profile = string.Empty;
		user_base = string.Empty;
		user_rank = 0;
		chara = new CharaVO();
		phase = 0;
	}

	/// <summary>
	/// Builds the local player's entry: self is true and the user fields are copied from userVo.
	/// The room-assigned id, index and host flag stay at zero or false until they are set. The
	/// CharaVO is stored by reference.
	/// </summary>
	public CoopPlayerVO(UserDataVO userVo, CharaVO charaVo) {
		photon_player_id = 0;
		index = 0;
		master_client = false;
		npc = false;
		self = true;
		user_id = userVo.user_id;
		user_name = userVo.user_name;
		user_profile = userVo.user_profile;
		user_base = userVo.user_base;
		user_rank = userVo.rank;
		chara = charaVo;
		phase = 0;
	}

	public int photon_player_id { get; set; }
	public int index { get; set; }
	public bool master_client { get; set; }
	public bool npc { get; set; }
	public bool self { get; set; }
	public long user_id { get; set; }
	public string user_name { get; set; }
	public string user_profile { get; set; }
	public string user_base { get; set; }
	public int user_rank { get; set; }
	public CharaVO chara { get; set; }
	public int phase { get; set; }
}
