using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The data load from the start: the zips the server's zip list names are downloaded (after the size is confirmed) and
/// unpacked, then the bundle, sound and movie steps run on to the master tables, loaded from their bundles on the CDN, and
/// the game opens on My Page (through the login bonus).
/// </summary>
public class DataLoadTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;
	readonly string m_Cdn = Path.Combine(Path.GetTempPath(), "bootcommon-cdn-" + Guid.NewGuid().ToString("N"));

	// The master tables the data load reads, each in its bundle of the master folder: empty tables but for the key row the
	// motion animation table starts with.
	static readonly string[] s_Masters = (
		"accessory_mast_VOs accessory_rebirth_cost_mast_VOs achievement_mast_VOs attack_VOs battle_buff_mast_VOs " +
		"battle_chapter_mast_VOs battle_quest_chara_set_mast_VOs battle_quest_dificality_mast_VOs battle_quest_mast_VOs " +
		"battle_quest_mission_mast_VOs battle_quest_mission_reward_mast_VOs battle_quest_rarity_mast_VOs " +
		"buff_cap_mast_VOs chain_VOs chara_anime_mast_VOs chara_attack_rate_mast_VOs chara_effect_mast_VOs " +
		"chara_emote_mast_VOs chara_gift_mast_VOs chara_image_position_mast_VOs chara_leader_skill_level_mast_VOs " +
		"chara_mast_VOs chara_sort_mast_VOs chara_soul_mast_VOs chara_soul_release_mast_VOs chara_soul_sheet_mast_VOs " +
		"chara_special_skill_level_mast_VOs chara_story_condition_mast_VOs chara_touch_rect_mast_VOs " +
		"chara_trust_level_mast_VOs chara_voice_mast_VOs chara_zoom_rect_mast_VOs color_VOs compatibility_mast_VOs " +
		"daily_mission_mast_VOs effect_VOs enemy_ai_VOs enemy_group_ai_VOs enemy_mast_VOs enemy_resist_mast_VOs " +
		"event_control_mast_VOs event_special_effect_mast_VOs gacha_control_mast_VOs gacha_group_mast_VOs " +
		"gacha_mast_VOs gacha_step_mast_VOs game_const_mast_VOs growth_mast_VOs item_mast_VOs login_bonus_mast_VOs " +
		"motion_VOs motion_anim_mast_VOs move_VOs recommended_force_mast_VOs request_mast_VOs request_type_mast_VOs " +
		"resident_resource_mast_VOs rot_VOs se_VOs send_present_mast_VOs shop_mast_VOs text_mast_VOs " +
		"tutorial_battle_mast_VOs tutorial_outgame_mast_VOs tutorial_party_mast_VOs user_mast_VOs voice_group_VOs").Split(' ');

	public DataLoadTests()
	{
		// A player past the tutorials (progress 99), so the data load goes on to the login bonus and My Page.
		Directory.CreateDirectory(m_Cdn);
		File.WriteAllText(Path.Combine(m_Cdn, "seed.json"), "{\"new_user\":{\"profile\":{\"tutorial_progress\":{\"8001\":99,\"8002\":99,\"9001\":99}}}}");
		m_Server = new GameServer.StandInServer(m_Cdn, 0, Path.Combine(m_Cdn, "seed.json"));
		m_Server.FileList = "v1";
		string list = Path.Combine(m_Cdn, m_Server.FileList);
		Directory.CreateDirectory(Path.Combine(list, "Zip", "Android"));
		Directory.CreateDirectory(Path.Combine(list, "ArcList", "Android"));
		Directory.CreateDirectory(Path.Combine(m_Cdn, "ExternalSounds"));
		string zip = Path.Combine(list, "Zip", "Android", "ExternalResources_0.zip");
		using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
		using (var w = new StreamWriter(archive.CreateEntry("ExternalResources/hello.txt").Open())) w.Write("hello");
		File.WriteAllText(Path.Combine(list, "Zip", "Android", "ziplist.json"),
			"[{\"fileName\":\"ExternalResources_0.zip\",\"hash\":\"h0\",\"fileSize\":" + new FileInfo(zip).Length + "}]");
		File.WriteAllText(Path.Combine(list, "Zip", "Android", "zipAssetlist.json"), "[]");
		foreach (string master in s_Masters)
		{
			string bundle = Path.Combine(list, "Archive", "Android", "master", master.ToLowerInvariant() + ".bytes");
			Directory.CreateDirectory(Path.GetDirectoryName(bundle));
			using (var archive = ZipFile.Open(bundle, ZipArchiveMode.Create))
			using (var w = new StreamWriter(archive.CreateEntry(master + ".json").Open())) w.Write(master == "motion_anim_mast_VOs" ? "{\"elements\":[{\"chara_id\":\"key\"}]}" : "{\"elements\":[]}");
		}
		File.WriteAllText(Path.Combine(list, "ArcList", "Android", "AssetList.json"), "{\"_sAssetVersionName\":\"" + m_Server.FileList +
			"\",\"_lAssetBundleDirLists\":[{\"_sDirName\":\"master\",\"_sHashCode\":\"m1\",\"_sInFiles\":[\"" + string.Join("\",\"", Array.ConvertAll(s_Masters, m => m.ToLowerInvariant())) + "\"]}]}");
		File.WriteAllText(Path.Combine(m_Cdn, "ExternalSounds", "external_sound.list"), "");
		m_Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
	}

	public void Dispose()
	{
		BootHelper.Settle();
		BootHelper.Forget();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		m_Server.Dispose();
		EngineHost.Reset();
	}

	static string Mode(SQ_DataLoadCtrl ctrl)
	{
		return typeof(SQ_DataLoadCtrl).GetField("m_Mode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl).ToString();
	}

	[Fact]
	public void ZipsAreUnpackedMastersLoadedThenMyPageOpens()
	{
		SQ_GameStartCtrl title = BootHelper.SignIn();
		BootHelper.Placeholder<ButtonCtrl>(BootHelper.Placeholder<GameStartButtonCtrl>(title, "m_GameStartButtonCtrl"), "m_ScreenButton").OnPointerClick(null);

		SQ_DataLoadCtrl load = null;
		Assert.True(BootHelper.RunUntilReal(() => (load = UnityEngine.Object.FindObjectOfType<SQ_DataLoadCtrl>()) != null
			&& SA.m_CommonDialogCtrl.IsOpen(), 3000));
		// The download size is confirmed (a first download has one button).
		BootHelper.Placeholder<ButtonCtrl>(SA.m_CommonDialogCtrl, "m_CenterButton").OnPointerClick(null);

		Assert.True(BootHelper.RunUntilReal(() => Mode(load) == "EXCELMASTER_LOADALL_INIT" || Mode(load) == "EXCELMASTER_LOADALL_LOOP", 3000));
		Assert.Equal("hello", File.ReadAllText(LocalFileManager.getFilePath("ExternalResources/hello.txt")));
		Assert.False(LocalFileManager.Exists("Zip/ExternalResources_0.zip"));
		Assert.Equal(1, PlayerPrefsEx.GetInt(OutGameConst.flag_IsDownloadAll));

		// The masters load from their bundles, then the login bonus (nothing due) hands on to My Page.
		bool home = BootHelper.RunUntilReal(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.MY_PAGE, 3000);
		Assert.True(home, Mode(load) + " " + SA.m_SQManager.GetCurrentSQ() + "\n" + string.Join("\n", BootHelper.Log));
		Assert.True(ExcelMasterUtil.mfIsLoadAllFinish());
	}
}
