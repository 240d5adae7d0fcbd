/*
 * Holds the player's account state: identity, rank and experience table, coins, owned counts and
 * capacities, the substitute character, quest and tutorial progress, and login and ban data.
 * Setting user_id, user_name or rank also forwards the new value to Crittercism. The methods apply
 * reward results to coins and soul points and compare capacities with their limits. They also test
 * tutorial progress entries and turn the experience table into progress toward the next rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDataVO
{
    private int m_achievement_not_receive_cnt;

    /// <summary>
    /// Starts with zeros, empty strings and empty collections; the boost, key and today's character
    /// fields start as null, and favorite as a FavoriteVO built from null.
    /// </summary>
    public UserDataVO()
    {
        this.user_id = 0;
        this.user_uqid = string.Empty;
        this.user_name = string.Empty;
        this.user_profile = string.Empty;
        this.user_base = string.Empty;
        this.last_play_time = 0;
        this.rank = 0;
        this.max_rank = 0;
        this.exp = 0;
        this.exp_table = new List<long>();
        this.gold_coin = 0;
        this.silver_coin = 0;
        this.copper_coin = 0;
        this.challenge_ticket = 0;
        this.max_challenge_ticket = 0;
        this.soul = 0;
        this.max_party_cnt = 0;
        this.curr_chara_cnt = 0;
        this.curr_skl_accessory_cnt = 0;
        this.max_skl_accessory_cnt = 0;
        this.max_skl_accessory_cnt_limit = 0;
        this.curr_equ_accessory_cnt = 0;
        this.max_equ_accessory_cnt = 0;
        this.max_equ_accessory_cnt_limit = 0;
        this.max_follow_cnt = 0;
        this.curr_follower_cnt = 0;
        this.curr_follow_cnt = 0;
        this.max_salvage_cnt = 0;
		this.exp_boost = null;
        this.quest_key = null;
        this.event_key = null;

        this.favorite = new FavoriteVO(null);

        this.substitute_chara_id = string.Empty;
        this.substitute_chara_group_id = string.Empty;
        this.substitute_chara_level = 0;
        this.substitute_chara_max_level = 0;
        this.substitute_chara_trust_level = 0;
        this.substitute_chara_trust_state = 0;
        this.substitute_chara_costume_id = string.Empty;
        this.substitute_chara_status = string.Empty;



        this.present_cnt = 0;
        this.news_cnt = 0;
        this.last_quest_no = string.Empty;
        this.last_quest_id = string.Empty;
        this.last_quest_status = string.Empty;
        this.last_quest_update_time = 0;
        this.next_quest_id = string.Empty;
        this.tutorial_progress = new Dictionary<int, int>();
        this.play_time_sec = 0;
		this.today_fatigue_chara_id = null;
		this.today_left_chara_id = null;
		this.today_fatigue_chara_group_id = null;
		this.today_left_chara_group_id = null;

        this.loginBonusVo = new LoginBonusVO();
    }

    /**ユーザーID*/
    long _user_id = 0;
    public long user_id
    {
        get { return this._user_id; }
        set
        {
            this._user_id = value;

            // An id of 0 is stored but not sent to Crittercism.
            if (this._user_id != 0)
            {
                Crittercism.SetUsername(this._user_id.ToString());
            }
        }
    }
    /**ユーザーユニークID*/
    public string user_uqid { get; set; }
    /**ユーザー名*/
    string _user_name = string.Empty;
    public string user_name
    {
        get
        {
            return this._user_name;
        }
        set
        {
            this._user_name = value;

            // Null or empty names are stored but not sent.
            if (!string.IsNullOrEmpty(_user_name))
            {
                Crittercism.SetValue("user_name", this._user_name);
            }
        }
    }
    /**ユーザー プロフィール ステータス*/
    public string user_profile { get; set; }
    /**ユーザー プロフィール 基本情報*/
    public string user_base { get; set; }
    /**最終プレイ時刻*/
    public long last_play_time { get; set; }
	/** 最終ログイン時刻 */
	public long last_login_time { get; set; }

    /**ユーザーランク*/
    int _rank = 0;
    public int rank
    {
        get
        {
            return this._rank;
        }
        set
        {
            this._rank = value;
            // Only ranks above 0 are sent, as a string.
            if (this._rank > 0)
            {
                Crittercism.SetValue("rank", this._rank.ToString());
            }
        }
    }
    /**最大ユーザーランク*/
    public int max_rank { get; set; }
    /**カルマ経験値*/
    public long exp { get; set; }
    /**ユーザーランクテーブル*/
    public List<long> exp_table { get; set; }
    /**神霊貨幣*/
    public int gold_coin { get; set; }
    /**シルバーコイン*/
    public int silver_coin { get; set; }
    /**カッパーコイン*/
    public long copper_coin { get; set; }
    /**チャレンジチケット*/
    public int challenge_ticket { get; set; }
    /**最大チャレンジチケット*/
    public int max_challenge_ticket { get; set; }
    /**ソウルポイント*/
    public int soul { get; set; }
    /**キャラ所持上限数*/
    public int max_party_cnt { get; set; }
    /**現在のキャラ所持数*/
    public int curr_chara_cnt { get; set; }
    /**現在のスキルアクセサリ所持数*/
    public int curr_skl_accessory_cnt { get; set; }
    /**現在のスキルアクセサリ所持上限数*/
    public int max_skl_accessory_cnt { get; set; }
    /**最大スキルアクセサリ所持上限数*/
	public int max_skl_accessory_cnt_limit { get; set; }
    /**現在の装備アクセサリ所持数*/
    public int curr_equ_accessory_cnt { get; set; }
    /**現在の装備アクセサリ所持上限数*/
    public int max_equ_accessory_cnt { get; set; }
    /**最大装備アクセサリ所持上限数*/
	public int max_equ_accessory_cnt_limit { get; set; }
    /**現在の討伐キャラクター所持上限数*/
    public int max_follow_cnt { get; set; }
    /**現在仲間にしているキャラ数*/
    public int curr_follower_cnt { get; set; }
    /**現在討伐キャラ数*/
    public int curr_follow_cnt { get; set; }
    /**救出持てるキャラクター数*/
    public int max_salvage_cnt { get; set; }
    /**各種ブースト情報*/	
    public MandateVO exp_boost { get; set; }
    /**ユーザーが保有するクエストキー情報*/	
    public MandateVO quest_key{ get; set; }
    /**ユーザーが保有するイベントキー情報*/	
    public MandateVO event_key{ get; set; }
    /// <summary>
    /// The questkey result.
    /// </summary>
    public ItemResultVO questkeyResult { get; set; }

    /// <summary>
    /// The favorite.
    /// </summary>
    public FavoriteVO favorite { get; set; }

    /// <summary>
    /// The substitute chara.
    /// </summary>
    public string substitute_chara_id { get; set; }
    public string substitute_chara_group_id { get; set; }
    public int substitute_chara_level { get; set; }
    public int substitute_chara_max_level { get; set; }
    public int substitute_chara_trust_level { get; set; }
    public int substitute_chara_trust_state { get; set; }
    public string substitute_chara_costume_id { get; set; }
    public string substitute_chara_status { get; set; }

    public int present_cnt { get; set; }


    public int news_cnt { get; set; }
    public int ClearedMissionCnt { get; set; }

    public string last_quest_no { get; set; }
    public string last_quest_id { get; set; }
    public string last_quest_status { get; set; }
    public long last_quest_update_time { get; set; }

    public string next_quest_id { get; set; }

    public Dictionary<int, int> tutorial_progress { get; set; }

    public int play_time_sec { get; set; }

	public string today_fatigue_chara_id{set;get;}
	public string today_left_chara_id{set;get;}
	public string today_fatigue_chara_group_id{set;get;}
	public string today_left_chara_group_id{set;get;}

    /** ログインボーナス情報 */
    public LoginBonusVO loginBonusVo { get; set; }
    /** アカウントBAN情報 */
    public AccountBanVO accountBanVo { get; set; }

    /// <summary>
    /// Apurei the reward.
    /// </summary>
    /// <param name="a_RewardApplicationResponseVO">The RewardApplicationResponseVO.</param>
    public void AppliyReward(RewardApplicationResponseVO a_RewardApplicationResponseVO, int a_AddSoul)
    {
        // Gold and copper are replaced by the response's after values, soul is increased by
        // a_AddSoul, and silver is left unchanged.
        gold_coin = a_RewardApplicationResponseVO.gold_coin_after;
        copper_coin = a_RewardApplicationResponseVO.copper_coin_after;
        soul += a_AddSoul;
    }

    // スキル拡張状況を取得します
    public bool IsSkillExtensionMax()
    {
        // True once the current skill capacity reaches or passes its limit; with both at the
        // default 0 it is already true.
        return max_skl_accessory_cnt >= max_skl_accessory_cnt_limit;
    }

    // 装備拡張状況を取得します
    public bool IsEquipExtensionMax()
    {
        // Same check for equipment accessory capacity.
        return max_equ_accessory_cnt >= max_equ_accessory_cnt_limit;
    }

    public bool IsFinishedAllTutorialQuest()
    {
        // Expects tutorial_progress to hold a QUEST entry, since the dictionary indexer throws
        // KeyNotFoundException otherwise; returns true when that value is 10 or more.
        return (tutorial_progress[(int)TutorialManager.CATEGORY.QUEST] >= 10);
    }

    // チュートリアルの進捗状況を取得します
    public bool IsFinishedTutorial(TutorialManager.CATEGORY category)
    {
        // A category with no entry returns false instead of throwing.
        if (!tutorial_progress.ContainsKey ((int)category)) {
			return false;
		}

        // BATTLE and every other category are tested the same way: true only when the stored value
        // is exactly 99, so a larger value also returns false.
        if (category == TutorialManager.CATEGORY.BATTLE)
        {
            return (tutorial_progress[(int)category] == 99);
        }
        else
        {
            return (tutorial_progress[(int)category] == 99);
        }
    }

    public bool IsFinishedMyPageTutorial()
    {
        // Key 9001 is checked first, and a missing entry returns false.
        if (!tutorial_progress.ContainsKey(9001))
        {
            return false;
        }

        return tutorial_progress[9001] == 99;
    }

    /// <summary>
    /// 現状の経験値と、次のランクの経験値を取得します。
    /// </summary>
    /// <returns><c>true</c>, if exp and next exp was gotten, <c>false</c> otherwise.</returns>
    /// <param name="nowExp">Now exp.</param>
    /// <param name="nextExp">Next exp.</param>
    public bool GetUserNowExpAndNextExp( out long nowExp, out long nextExp ,out float expRate )
    {
        // Outputs start at 0; the table and exp are read from SVO.user_data rather than from this
        // object's own fields.
        nowExp = 0;
        nextExp = 0;
        expRate = 0f;
        // With one table entry, expRate is 1, both exp outputs stay 0, and the method returns
        // true; an empty table returns true with all outputs at zero.
        if( SVO.user_data.exp_table.Count == 1 )
        {
            expRate = 1f;
            return true;
        }
        else if( SVO.user_data.exp_table.Count >= 2 )
        {
            int tableCount = SVO.user_data.exp_table.Count;

            // The last two table entries bound the current step. For example, with table [0, 100,
            // 250] and exp 180: nextExp = 250 - 100 = 150, nowExp = 180 - 100 = 80, expRate ≈
            // 0.53, and the method returns false.
            nextExp = SVO.user_data.exp_table[tableCount-1] - SVO.user_data.exp_table[tableCount-2] ;
            nowExp = SVO.user_data.exp - SVO.user_data.exp_table[tableCount-2];

            // nowExp is capped at nextExp, so expRate does not exceed 1 when exp has passed the
            // last entry.
            if( nowExp >= nextExp )
            {
                nowExp = nextExp;
            }
            expRate = nowExp / (float)nextExp;

            return false;
        }
        else
        {
            return true;
        }
    }
}
