using UnityEngine;

/// <summary>
/// スクリプトコマンドの定義.
/// </summary>
public class ScriptCommandConst
{
	// 注! enum名はスクリプトのコマンド名として使用しているので、変更禁止

    /// <summary>
    /// タグ開始文字.
    /// </summary>
    public static readonly char TagStart = '[';

    /// <summary>
    /// コメント開始文字.
    /// </summary>
    public static readonly char CommentStart = ';';

    /// <summary>
    /// Label開始文字(jump,return用)
    /// </summary>
    public static readonly char LabelStart = '*';

    /// <summary>
    /// プレイヤー名の置き換え用タグ.
    /// </summary>
    public static readonly string LabelTackPlayer = "<PLAYER>";

	/// <summary>
	/// actionNameのenum定義用
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// The parser selects an action class by prefix, so every MES_* name is routed to
		/// ScriptCommandMessageAction because it starts with "MES".
		/// </summary>
		MES,		// メッセージ.
		MES_CLEAR,	// メッセージ消去.
		MES_CLOSE,	// メッセージウィンドウを閉じます
		MES_TYPE,	// メッセージウィンドウの種類を変更します
		MES_DELAY,	// メッセージゆっくり表示.
		MES_SHAKE,	// メッセージシェイク.
		MES_WAIT,	// メッセージ待ち.
		MES_SIZE,	// テキストのサイズを変更する
	}

	/// <summary>
	/// actionNameのenum定義用
	/// </summary>
	public enum SELECTType
	{
		SELECT,		// 選択肢始まり.
		SELECTCASE,	// 選択肢.
	}

	/// <summary>
	/// actionName用のenum定義
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// All IMG_* names start with "IMG" and are parsed as image actions; a new name here needs
		/// that prefix to be recognised.
		/// </summary>
		IMG,			// 画像.
		IMG_BG_SHOW,	// 背景表示.
		IMG_CH_SHOW,	// キャラクター表示.
		IMG_CH_CLEAR,	// キャラクター消去.
		IMG_CH_FACE,	// キャラクター表情.
		IMG_CH_LIGHT,	// キャラクター照明.
		IMG_SHAKE,		// シェイク.
		IMG_JUMP,		// ジャンプ.
		IMG_HIDE,		// 非表示.
		IMG_SHOW,		// 表示.
		IMG_LAYER,		// レイヤー.
		IMG_EFFECT_SHOW,// エフェクト表示.
		IMG_EFFECT_CLEAR,// エフェクト消去.
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum SystemType
	{
		SYS,		// システム.
		SYS_WAIT,	// 待機.
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum ControllType
	{
		/// <summary>
		/// Control commands are matched by exact name, not by prefix.
		/// </summary>
		JUMP,
		GOSUB,
		ENDSUB,
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum SoundType
	{
		/// <summary>
		/// Sound commands are matched by exact name, so a new entry must also be added to the
		/// parser's comparison list.
		/// </summary>
		SE_PLAY,	// SE再生.
		SE_STOP,	// SE停止.
		BGM_PLAY,	// BGM再生.
		BGM_STOP,	// BGM停止.
		VOICE,		// ボイス再生.
		ADV_VOICE,	// 会話ボイス再生.
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum FunctionType
	{
		/// <summary>
		/// Function commands are matched by exact name in the parser; adding an entry here alone
		/// does not make it parse.
		/// </summary>
		GET_TRUST_LV,				// 指定キャラの絆ポイントを取得
		GET_PROPOSAL_REQUEST_NAME,	// 指定条件を満たした時の依頼者の名前を取得
		GET_EVENT_STAT,				// 指定エピソードの再生けいけん、指定選択肢の結果を取得
		SET_RETURN_VALUE,			// 指定値を返り値に設定する
		RESULT_COPY,				// 返り値の値を任意の変数にコピー
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum BattleType
	{
		BCHAR,		// キャラクター表示.
		BCHAR_PLAY,	// キャラクター戦闘.
		BCHAR_WAIT,	// キャラクター待機.
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum EmoteType
	{
		/// <summary>
		/// Every EMOTE_* command must carry a "layer" argument, because the parser reads that key
		/// for each one without checking that it exists.
		/// </summary>
		EMOTE,				// エモート表示
		EMOTE_LOAD_CALL,	// エモート先読み命令
		EMOTE_LOAD_WAIT,	// エモート先読み待機
		EMOTE_RELOAD_CALL,	// エモート再読み込み命令
		EMOTE_RELOAD_WAIT,	// エモート再読み込み待機
		EMOTE_UNLOAD,		// エモートアンロード
		EMOTE_SHOW,			// エモート表示
		EMOTE_SHOW_WAIT,	// エモート表示待機
		EMOTE_PLAYTIMELINE,	// エモートのタイムライン再生
		EMOTE_FACE,			// エモート表情
		EMOTE_PLAYMASTER,	// エモートのマスター再生
		EMOTE_CLEAR,		// エモート消去
		EMOTE_CLEAR_WAIT,	// エモート消去待機
		EMOTE_SHAKE,		// キャラクターシェイク
		EMOTE_JUMP,			// キャラクタージャンプ
		EMOTE_LAYER,		// レイヤー
		EMOTE_EFFECT_SET,	// キャラクターエフェクト設定
		EMOTE_EFFECT_CLEAR,	// キャラクターエフェクト消去
	}

	/// <summary>
	/// actionNameのenum定義
	/// </summary>
	public enum FadeType
	{
		FADE,				// フェード.
		FADE_CINEMA_FULL,	// フル横幅フェードイン.
		FADE_CINEMA_MIDDLE,	// 中くらいの横幅フェードイン.
		FADE_CINEMA_CLOSE,	// 小さい横幅フェードイン.
		FADE_CINEMA_FAST,	// 高速横幅フェード.
		FADE_IN,			// フェードイン.
		FADE_OUT,			// フェードアウト.
		FADE_WAIT,			// フェード待ち.
	}


	/// <summary>
	/// メッセージウィンドウ位置を指定するID
	/// </summary>
	public enum WindowPosition
	{
		center,
		left,
		right,
		player,
		togaki,
		/// <summary>
		/// _MAX follows the last real entry, so it equals the number of positions (5).
		/// </summary>
		_MAX,
	}

	/// <summary>
	/// メッセージウィンドウの種類を指定するID
	/// </summary>
	public enum WindowType
	{
		/// <summary>
		/// skip is -1 so that normal starts at 0 and _MAX equals the count of usable types (3).
		/// </summary>
		skip = -1,		// コマンドを処理しない
		normal,			// 通常
		crowd,
		thunder,
		_MAX,
	}

	/// <summary>
	/// キャラクター配置位置を指定するID
	/// </summary>
	public enum CharacterPosition
	{
		left,			// 左描画位置
		center,			// 真ん中描画位置
		right,			// 右描画位置
	}

	/// <summary>
	/// キャラクターの向きを指定するID
	/// </summary>
	public enum CharacterDirection
	{
		normal,			// 標準
		reverse,		// 反転
	}

	/// <summary>
	/// 誰が喋っているか
	/// </summary>
	public enum Talker
	{
		chara,		// キャラクターが喋った時
		player,		// プレイヤーが喋った時
		monologue,	// 独り言で喋った時.
		_MAX
	}

	/// <summary>
	/// 分岐処理の種類.
	/// </summary>
	public enum BranchType
	{
		/// <summary>
		/// Only the exact name IF is expanded into THEN and ELSE blocks; IF_AND and IF_OR share the
		/// prefix but get no bodies.
		/// </summary>
		IF,			// 条件式の定義.
		THEN,		// 条件式が「true」だった場合の処理.
		ELSE,		// 条件式が「false」だった場合の処理.
		IF_AND,		// ifアンド条件.
		IF_OR,		// ifオア条件.
	}

	/// <summary>
	/// エモートを配置するレイヤーのID
	/// </summary>
	public enum CharLayerID
	{
		/// <summary>
		/// Layer IDs are explicit zero-based indices, so _MAX is 2.
		/// </summary>
		Layer1	= 0x00,
		Layer2	= 0x01,
		_MAX
	}

	// フォントサイズを指定する
	public enum FontSize
	{
		normal,
		big,
		small,
		_MAX,
	}

	public enum CharaEffectType
	{
		CHAR_EFFECT_HEART,          // ハートマーク
		CHAR_EFFECT_SWEAT_DROP,     // 汗
		CHAR_EFFECT_NERVOUS,        // ぐるぐる
		CHAR_EFFECT_INSPIRATION,    // 電球
		CHAR_EFFECT_SWEAT_SPREAD,   // 冷や汗
		CHAR_EFFECT_ANGER_VEIN,     // 怒りマーク
		CHAR_EFFECT_ANGER_VAPOR,    // 怒りゆらめき
		CHAR_EFFECT_IMPACT,         // 集中線
		CHAR_EFFECT_QUESTION,       // ?
		CHAR_EFFECT_FEAR,           // 恐れ
		CHAR_EFFECT_LAUGH,          // 笑顔
		CHAR_EFFECT_AURA_DARK,      // 黒いオーラ
		/// <summary>
		/// CHAR_EFFECT_MAX is the number of effect kinds and must stay last.
		/// </summary>
		CHAR_EFFECT_MAX,
	}

	public enum ScreenEffectType
	{
		SCREEN_EFFECT_HAZE,         // かすみ
		SCREEN_EFFECT_MAX,
	}

    /// <summary>
    /// 選択肢の回答値
    /// </summary>
    public static int ANSWER_NO      = 0;
    /// <summary>
    /// -1 marks a choice with no answer, so it must differ from both ANSWER_NO and ANSWER_YES.
    /// </summary>
    public static int ANSWER_DEFAULT = -1;
    public static int ANSWER_YES     = 1;
}
