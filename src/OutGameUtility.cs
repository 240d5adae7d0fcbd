/*
 * Static helpers shared by the out-game screens: making textures, sprites and file names from web
 * images and URLs, splitting messages, computing experience gauge values, finding whether a quest
 * is cleared, deciding whether the daily login call is due, writing PlayerPrefs, and hashing the
 * game assembly against SVO.codeSignatures. Most methods stand alone and read SVO or master
 * proxies directly. The only state kept here is m_SecureFailedScenes: SecureCheck writes it per
 * scene and SecureApplicationQuitCheck reads it, so a scene's check has to run before its quit
 * check means anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// アウトゲーム共通の処理
/// </summary>
public static class OutGameUtility
{
	/// <summary>
	/// 署名チェックを行う場面
	/// </summary>
	public enum SecureCheckScene
	{
		TITLE,
		MYPAGE,
		BATTLE,
	}

	// 署名チェックに失敗した場面（失敗していなければ含まれない）
	private static readonly HashSet<SecureCheckScene> m_SecureFailedScenes = new HashSet<SecureCheckScene>();

	#region 画像
	/// <summary>
	/// URL からファイル名を取り出す（クエリは除く）
	/// </summary>
	public static string GetFileName(string a_Url)
	{
		if (string.IsNullOrEmpty(a_Url))
		{
			return string.Empty;
		}
		// The query is cut before the last path segment is taken: "img/a.png?v=2" becomes
		// "img/a.png", then "a.png". A string with no '/' comes back whole, since LastIndexOf
		// gives -1 and +1 makes it 0.
		int query = a_Url.IndexOf('?');
		if (query >= 0)
		{
			a_Url = a_Url.Substring(0, query);
		}
		return a_Url.Substring(a_Url.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// Web から取った画像データをミップマップなしのテクスチャにする
	/// </summary>
	public static Texture2D GetTexture2DPlaneForWebImage(byte[] a_Bytes)
	{
		// The 2x2 size is only a starting size; LoadImage replaces it with the image's own size.
		// Mipmaps are off (last argument), and Clamp keeps border sampling from picking up pixels
		// from the opposite edge.
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.LoadImage(a_Bytes);
		return texture;
	}

	/// <summary>
	/// テクスチャ全体を中心基準のスプライトにする
	/// </summary>
	public static Sprite GetSpriteFromTexture(Texture2D a_Texture)
	{
		return Sprite.Create(a_Texture, new Rect(0, 0, a_Texture.width, a_Texture.height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// 今回使うサーバー画像の記録に、今回使わなかった前回までの記録を足して返す
	/// </summary>
	public static LocalServerAssetData.LocalServerAssetSmallData[] SaveServerLocalData(List<LocalServerAssetData.LocalServerAssetSmallData> a_NewDatas, LocalServerAssetData.LocalServerAssetSmallData[] a_OldDatas)
	{
		// New records come first, so on a shared id the new record wins. Null old entries and
		// entries with an empty id are dropped, and an old id already in the list is skipped.
		// Example: new {A}, old {A, B, null} gives {A (new), B}.
		List<LocalServerAssetData.LocalServerAssetSmallData> result = new List<LocalServerAssetData.LocalServerAssetSmallData>(a_NewDatas);
		if (a_OldDatas != null)
		{
			for (int i = 0; i < a_OldDatas.Length; i++)
			{
				if (a_OldDatas[i] == null || string.IsNullOrEmpty(a_OldDatas[i].id))
				{
					continue;
				}
				string id = a_OldDatas[i].id;
				if (result.Exists(x => x.id == id) == false)
				{
					result.Add(a_OldDatas[i]);
				}
			}
		}
		return result.ToArray();
	}
	#endregion

	#region 表示
	/// <summary>
	/// キャラ情報の文字（イラストレーター名など）が表示できるものか
	/// </summary>
	public static bool IsDisplayCharaInfo(string a_Text)
	{
		return !a_Text.IsNullOrNullStringOrEmpty();
	}

	/// <summary>
	/// メッセージを行（3行）に分ける。足りない行は空文字
	/// </summary>
	public static string[] ParseMessage(string a_Message)
	{
		string[] texts = new string[] { string.Empty, string.Empty, string.Empty };
		if (string.IsNullOrEmpty(a_Message))
		{
			return texts;
		}
		// "\\n" is the literal two characters backslash and n. "\r\n" is a separator of its own so
		// a CRLF splits once without leaving "\r" at the end of a line. Example: "A\r\nB<br>C\nD"
		// gives A, B, C, and the fourth line D is dropped.
		string[] lines = a_Message.Split(new string[] { "\\n", "\r\n", "\n", "<br>" }, StringSplitOptions.None);
		for (int i = 0; i < lines.Length && i < texts.Length; i++)
		{
			texts[i] = lines[i];
		}
		return texts;
	}

	/// <summary>
	/// ID からアイコンの種別を決める（マスタに無いものは通貨などのその他）
	/// </summary>
	public static IconType GetIconType(string a_Id)
	{
		// The masters are tried in this order, so an id found in more than one master gets the
		// first matching type; an id found in none is Etc.
		if (item_mast_Proxy.GetItemMasterFromID(a_Id) != null)
		{
			return IconType.Item;
		}
		if (accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(a_Id) != null)
		{
			return IconType.Accessory;
		}
		if (chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(a_Id) != null)
		{
			return IconType.Character;
		}
		return IconType.Etc;
	}

	/// <summary>
	/// マルチタッチの有効無効
	/// </summary>
	public static void EnabledMultiTouch(bool a_Enabled)
	{
		// This is a global Unity setting and stays in force for every later screen until it is set
		// again.
		Input.multiTouchEnabled = a_Enabled;
	}

	/// <summary>
	/// 待ってからコールバックを呼ぶコルーチン
	/// </summary>
	public static IEnumerator CoWaitTime(float a_Time, Action a_Callback)
	{
		// Runs only when started with StartCoroutine; WaitForSeconds counts scaled time, so while
		// Time.timeScale is 0 the callback is not reached.
		yield return new WaitForSeconds(a_Time);
		if (a_Callback != null)
		{
			a_Callback();
		}
	}
	#endregion

	#region 経験値
	/// <summary>
	/// レベル最大か（次のレベルの境目が無い）
	/// </summary>
	public static bool IsLevelMax(List<long> a_ExpTable)
	{
		// Callers read the table as the current level's start followed by the next boundaries, so
		// a null table or one with fewer than two entries has no segment to measure and counts as
		// max.
		return a_ExpTable == null || a_ExpTable.Count <= 1;
	}

	/// <summary>
	/// 獲得前のゲージ値（今のレベル内の割合 0～1）
	/// </summary>
	public static float GetExpFromValue(List<long> a_ExpTable, long a_ExpBefore)
	{
		if (IsLevelMax(a_ExpTable))
		{
			return 1f;
		}
		// Example: table {100, 200} with 150 before gives 0.5.
		return GetRate(a_ExpBefore, a_ExpTable[0], a_ExpTable[1]);
	}

	/// <summary>
	/// 獲得後のゲージ値（上がったレベル数 + 最後のレベル内の割合）
	/// </summary>
	public static float GetExpToValue(List<long> a_ExpTable, int a_LevelAfter, int a_LevelBefore, long a_ExpAfter)
	{
		int levelUp = a_LevelAfter - a_LevelBefore;
		if (IsLevelMax(a_ExpTable))
		{
			// At max there is no segment to take a fraction of, so only the whole levels gained
			// are returned.
			return levelUp;
		}
		int last = a_ExpTable.Count - 1;
		// The last two entries bound the level reached. Example: table {100, 200, 350}, level 3 to
		// 4, 275 after gives 1 + (275 - 200) / 150 = 1.5.
		return levelUp + GetRate(a_ExpAfter, a_ExpTable[last - 1], a_ExpTable[last]);
	}

	private static float GetRate(long a_Exp, long a_From, long a_To)
	{
		// An empty or reversed segment gives 0 instead of dividing by zero or by a negative span;
		// otherwise the ratio is clamped to 0..1, so experience outside the segment pins the gauge
		// to one end.
		if (a_To <= a_From)
		{
			return 0f;
		}
		return Mathf.Clamp01((float)(a_Exp - a_From) / (a_To - a_From));
	}
	#endregion

	#region クエスト
	/// <summary>
	/// クエスト名に難易度名を付けるか（難易度を背景で見せないイベントのクエスト）
	/// </summary>
	public static bool IsAddDifficultyName(string a_EventType, QuestVO a_QuestVO)
	{
		// a_QuestVO is read only when a_EventType is non-empty, and difficulty 0 never adds a
		// name.
		return !string.IsNullOrEmpty(a_EventType) && a_QuestVO.difficulty > 0;
	}

	/// <summary>
	/// 推奨戦力（周回で上がる分を含む）
	/// </summary>
	public static int GetRecommendedForce(QuestVO a_QuestVO, string a_EventType)
	{
		battle_quest_dificality_mast_VO dificality = a_QuestVO.m_battle_quest_dificality_VO;
		// Each counted clear adds add_round_recommended_force to the base, and the sum is cast to
		// int. Example: base 1000, add 50, 3 clears gives 1150.
		return (int)(dificality.recommended_force + dificality.add_round_recommended_force * (uint)a_QuestVO.AddLvClearCnt);
	}

	/// <summary>
	/// ストーリー付きのクエストをクリア済みか
	/// </summary>
	public static bool IsClearedQuestWithADV(string a_ChapterId, string a_QuestId, int a_PartNo)
	{
		QuestVO quest = null;
		if (SVO.main_quests != null)
		{
			// The loops stop once a quest is found. Only parts numbered a_PartNo and chapters with
			// a_ChapterId are searched, across every list in that chapter's quest dictionary.
			for (int p = 0; p < SVO.main_quests.Count && quest == null; p++)
			{
				if (SVO.main_quests[p].part_no != a_PartNo)
				{
					continue;
				}
				List<QuestListVO> chapters = SVO.main_quests[p].quests;
				for (int c = 0; c < chapters.Count && quest == null; c++)
				{
					if (chapters[c].chapter_id == a_ChapterId)
					{
						// The ?? keeps the first match, so a later list can't overwrite it.
						foreach (List<QuestVO> list in chapters[c].quest.Values) quest = quest ?? list.Find(x => x.quest_id == a_QuestId);
					}
				}
			}
		}
		// SVO.battle_quest is used only when the main quests gave no match and its chapter, quest
		// and part all equal the arguments.
		if (quest == null && SVO.battle_quest != null
			&& SVO.battle_quest.chapter_id == a_ChapterId && SVO.battle_quest.quest_id == a_QuestId && SVO.battle_quest.part_no == a_PartNo)
		{
			quest = SVO.battle_quest;
		}
		// A quest found nowhere counts as not cleared.
		return quest != null && quest.m_QuestClearType == QuestClearType.CLEARED;
	}
	#endregion

	#region ログイン
	/// <summary>
	/// 今日（サーバーの日付）まだログインボーナスを受け取っていないか。マイページの判定と同じく、
	/// SQ_LoginBonusCtrl が保存した "DailyLogin" と比べ、04:00 から翌日とする
	/// </summary>
	public static bool IsNeedDailyLoginAPI()
	{
		// With nothing saved, no login has been recorded, so the call is due.
		string str_datetime = PlayerPrefs.GetString("DailyLogin");
		if (string.IsNullOrEmpty(str_datetime))
		{
			return true;
		}
		// Both times get the same 4-hour shift before their dates are compared, which moves where
		// the day boundary falls. Example: saved time shifted to 23:00 on one day and server time
		// shifted to 01:00 on the next gives true; both on the same shifted date gives false.
		TimeSpan ts = new TimeSpan(+8 - 4, 0, 0);
		// The saved string is read as a DateTime.ToBinary value; text that is not a number throws
		// in Convert.ToInt64.
		DateTime lastDatetime = DateTime.FromBinary(Convert.ToInt64(str_datetime));
		return (TimeUtil.UnixTimeToDateTime(SVO.server_time) + ts).Date > (lastDatetime + ts).Date;
	}

	/// <summary>
	/// Sakasho の初期化が終わったか
	/// </summary>
	public static bool ChangeSakashoInitialized()
	{
		return SakashoInitializer.IsInitialized();
	}

	/// <summary>
	/// 端末に保存したデータをすべて消す
	/// </summary>
	public static void DeletePlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		// Save writes the deletion to disk now instead of waiting for a normal quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 接続先ごとのキーで UUID とソルトを保存する
	/// </summary>
	public static void SaveUUIDAndSalt()
	{
		string suffix;
		// Each server type gets its own key suffix, so one server's values don't overwrite
		// another's; types not listed share the bare "uuid" and "salt" keys. Example: Stage2
		// writes "uuid2" and "salt2".
		switch (SVO.server_define_type)
		{
		case ServerDefineType.Stage2:	suffix = "2";		break;
		case ServerDefineType.Stage3:	suffix = "3";		break;
		case ServerDefineType.Dev3:		suffix = "Dev3";	break;
		case ServerDefineType.Dev4:		suffix = "Dev4";	break;
		case ServerDefineType.Stage4:	suffix = "4";		break;
		case ServerDefineType.Stage5:	suffix = "5";		break;
		case ServerDefineType.Stage6:	suffix = "6";		break;
		case ServerDefineType.Stage7:	suffix = "7";		break;
		case ServerDefineType.Stage8:	suffix = "8";		break;
		case ServerDefineType.Stage9:	suffix = "9";		break;
		case ServerDefineType.Stage10:	suffix = "10";		break;
		case ServerDefineType.Asia:		suffix = "Asia";	break;
		default:						suffix = string.Empty;	break;
		}
		PlayerPrefs.SetString("uuid" + suffix, SVO.uuid);
		PlayerPrefs.SetString("salt" + suffix, SVO.salt);
		PlayerPrefs.Save();
	}
	#endregion

	#region 署名チェック
	/// <summary>
	/// このアプリのコードの署名（ゲームのアセンブリの MD5）がサーバーの許可リストにあるか調べる。
	/// リストにあるのに一致しなければ、その場面を失敗として覚え、タイトルで終了させる
	/// </summary>
	public static void SecureCheck(SecureCheckScene a_Scene)
	{
		// Removing the scene first means a pass now clears an earlier failure for that scene.
		m_SecureFailedScenes.Remove(a_Scene);
		// With no list to compare against, the check passes and nothing is recorded.
		if (SVO.codeSignatures == null || SVO.codeSignatures.Count == 0)
		{
			return;
		}
		string signature = GetCodeSignature();
		if (SVO.codeSignatures.Contains(signature) == false)
		{
			m_SecureFailedScenes.Add(a_Scene);
			// This method sets the flag but never clears it, so a later pass for this or any other
			// scene leaves it true.
			SVO.m_IsQuitApplicationAtTittle = true;
		}
	}

	/// <summary>
	/// その場面の署名チェックに失敗していて、アプリを終了させるべきか
	/// </summary>
	public static bool SecureApplicationQuitCheck(SecureCheckScene a_Scene)
	{
		// A scene never passed to SecureCheck returns false.
		return m_SecureFailedScenes.Contains(a_Scene);
	}

	private static string GetCodeSignature()
	{
		// The hash covers the whole file of the assembly that holds this class.
		string path = typeof(OutGameUtility).Assembly.Location;
		if (string.IsNullOrEmpty(path) || File.Exists(path) == false)
		{
			// Without a file on disk there is nothing to hash, so no hash is made.
			return string.Empty;
		}
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(File.ReadAllBytes(path));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				// "x2" writes each byte as two lowercase hex digits, so the 16-byte MD5 becomes 32
				// characters.
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}
	#endregion

	#region キャラ
	/// <summary>
	/// 閲覧中キャラの信頼状態（表情の段階 1～3）を信頼度から決め直す
	/// </summary>
	public static void ChanegOnViewCharaTrustState()
	{
		// Level 7 and up gives 3, 4 to 6 gives 2, and anything lower, including 0 or a negative
		// level, gives 1. Example: trust_level 5 gives 2.
		int level = SVO.on_view_chara.trust_level;
		if (level >= 7)
		{
			SVO.on_view_chara.trust_state = 3;
		}
		else if (level >= 4)
		{
			SVO.on_view_chara.trust_state = 2;
		}
		else
		{
			SVO.on_view_chara.trust_state = 1;
		}
	}

	/// <summary>
	/// ミニキャラを縦にずらす量（キャラごとの位置 × ミニキャラの大きさ）
	/// </summary>
	public static float GetMiniCharaOffsetY(string a_CharaId, float a_Size)
	{
		chara_image_position_mast_VO position = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(a_CharaId);
		// A chara with no position row gets no offset.
		return position != null ? position.mini_chara_position_y * a_Size : 0f;
	}

	/// <summary>
	/// ミニキャラ（とその子）を UI のレイヤーで描くようにする
	/// </summary>
	public static void SetMiniCharaForUI(GameObject a_MiniChara)
	{
		int layer = LayerMask.NameToLayer("UI");
		// The true argument takes in inactive children and the result includes the root itself, so
		// objects turned on later are already on the UI layer.
		Transform[] transforms = a_MiniChara.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < transforms.Length; i++)
		{
			transforms[i].gameObject.layer = layer;
		}
	}
	#endregion

	#region ハッピーボックス
	// ハッピーボックスの商品IDの頭
	private const string HAPPYBOX_GOODS_PREFIX = "happybox_";

	/// <summary>
	/// ハッピーボックスの商品か
	/// </summary>
	public static bool isHappyboxByItemId(string a_GoodsId)
	{
		// A null or empty id is never a happybox item.
		return !string.IsNullOrEmpty(a_GoodsId) && a_GoodsId.StartsWith(HAPPYBOX_GOODS_PREFIX);
	}

	/// <summary>
	/// ハッピーボックスの商品IDから中身のアイテムID（頭を除いた部分）
	/// </summary>
	public static string getHappyboxItemId(string a_GoodsId)
	{
		// Example: "happybox_123" gives "123"; an id without the prefix is returned unchanged.
		return isHappyboxByItemId(a_GoodsId) ? a_GoodsId.Substring(HAPPYBOX_GOODS_PREFIX.Length) : a_GoodsId;
	}

	/// <summary>
	/// ハッピーボックスの説明ページのキー
	/// </summary>
	public static string getHappyboxWebSKey(string a_GoodsId)
	{
		// getHappyboxItemId strips the prefix first, so "happybox_123" and "123" both give
		// "happybox_123".
		return "happybox_" + getHappyboxItemId(a_GoodsId);
	}
	#endregion
}
