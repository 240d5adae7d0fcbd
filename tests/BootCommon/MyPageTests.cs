using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// My Page after signing in: the home data from the server stand-in (its counts and banners), the mini character of a
/// completed request, and the menu opening the other screens.
/// </summary>
public class MyPageTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "bootcommon-cdn-" + Guid.NewGuid().ToString("N"));

	public MyPageTests()
	{
		Directory.CreateDirectory(m_Dir);
		File.WriteAllText(Path.Combine(m_Dir, "seed.json"), "{\"banners\":[{\"banner_id\":7,\"banner_type\":\"1\",\"gacha_control_id\":\"g1\",\"image_url\":\"banner/b7.png\",\"priority\":1}]," +
			"\"new_user\":{\"present\":[{\"present_id\":1},{\"present_id\":2}]}," +
			"\"content\":{\"RequestCheck\":{\"request\":[],\"slot\":[{\"slot_no\":1,\"status\":\"completed\",\"request_no\":5,\"chara_id\":\"c001\"}]}}}");
		m_Server = new GameServer.StandInServer(m_Dir, 0, Path.Combine(m_Dir, "seed.json"));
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

	[Fact]
	public void HomeDataBannersAndMiniCharacterThenTheMenuOpensTheSettingScreen()
	{
		BootHelper.SignIn();
		// The navigator's greeting lines.
		string line = "{\"chara_id\":\"c001\",\"voice_id\":\"navi_substitute_{0}\",\"message\":\"Hi\"}";
		BootHelper.CharaMasters(("chara_voice_mast_VOs", "{\"elements\":[" + string.Join(",", new[] { 1, 2, 3 }.Select(i => line.Replace("{0}", i.ToString()))) + "]}"));
		// The mini character of c001, whose request has completed.
		string mini = Path.Combine(EngineHost.Root, "Assets", "Resources", "mini_chara", "c001.prefab");
		Directory.CreateDirectory(Path.GetDirectoryName(mini));
		File.WriteAllText(mini, "c001\n  +RectTransform\n");
		Assert.True(EngineHost.RunUntil(chara_anime_mast_Proxy.mfIsLoadFinish, 100));
		SVO.user_data.tutorial_progress[9001] = 99;
		SVO.user_data.favorite.chara_array[(int)FavoriteCharaIndex.MAIN] = new CharaVO { chara_id = "c001", costume_id = "c001" };
		SVO.user_data.last_login_time = TimeUtil.GetNowUnixTimeStamp();
		// The menu's buttons, as the data load sets them up.
		SA.m_CommonMenuCtrl.Init();

		BootHelper.OnScreen = ctrl =>
		{
			if (!(ctrl is SQ_MyPageCtrl)) return;
			BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));
			// The background's day, night and event images, as the scene holds them, before it wakes (the blank scene woke it
			// with none).
			var bg = BootHelper.Placeholder<MyPageBGCtrl>(ctrl, "m_MyPageBGCtrl");
			typeof(MyPageBGCtrl).GetField("m_BackImage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bg, BootHelper.Blanks<Image>(bg, 3));
			bg.gameObject.AddComponent<CanvasGroup>();
			typeof(MyPageBGCtrl).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bg, null);
			// The banner carousel's scroll content and its item (a banner content).
			var carousel = BootHelper.Placeholder<MyPageBannerCarouselScroll>(ctrl, "m_MyPageBannerCarouselScroll");
			var content = new GameObject("Content", typeof(RectTransform));
			content.transform.SetParent(carousel.transform, false);
			BootHelper.Placeholder<ScrollRect>(carousel, "m_ScrollRect").content = (RectTransform)content.transform;
			Transform item = BootHelper.Placeholder<InfiniteScroll>(carousel, "m_InfiniteScroll").transform.Find("m_ItemBase");
			ScenePlaceholders.Blank(item.gameObject, typeof(MyPageBannerContent), 1);
			// The completed request's rendition.
			ScenePlaceholders.Blank(BootHelper.Placeholder<MyPageUI>(ctrl, "m_MyPageUI").m_RequestStartEndRenditionPrefab, typeof(RequestStartEndRenditionCtrl), 1);
		};
		SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
		SQ_MyPageCtrl home = null;
		bool shown = BootHelper.RunUntilReal(() => (home = UnityEngine.Object.FindObjectOfType<SQ_MyPageCtrl>()) != null
			&& home.m_Mode == SQ_MyPageCtrl.MODE.CLICK_LOOP, 3000);
		Assert.True(shown, (home == null ? "none" : home.m_Mode.ToString()) + "\n" + string.Join("\n", BootHelper.Log));

		// The home data: the present count and the server's banner, put in the carousel.
		Assert.Equal(2, SVO.user_data.present_cnt);
		Assert.Equal(7, Assert.Single(SVO.mypageDataVo.bannerDatas).banner_id);
		var carousel = BootHelper.Placeholder<MyPageBannerCarouselScroll>(home, "m_MyPageBannerCarouselScroll");
		Assert.NotEmpty(BootHelper.Placeholder<ScrollRect>(carousel, "m_ScrollRect").content.GetComponentsInChildren<MyPageBannerContent>());
		// The mini character of the completed request is loaded.
		Assert.True(MiniCharaManagerCtrl.Instance.HasCached("c001"));
		// The news page closed, the navigator greets the player (the character list is not loaded yet).
		BootHelper.Placeholder<ButtonCtrl>(SA.m_WebViewCtrl, "m_CloseButton").OnPointerClick(null);
		Text greeting = BootHelper.Placeholder<Text>(BootHelper.Placeholder<CharacterViewMessageCtrl>(home, "m_CharacterViewMessageCtrl"), "m_MessageText");
		Assert.True(BootHelper.RunUntilReal(() => greeting.text == "Hi" && home.m_Mode == SQ_MyPageCtrl.MODE.CLICK_LOOP, 600), string.Join("\n", BootHelper.Log));
		// Its voice line plays to its end, so that the next one can play.
		var voice = (EmoteVoiceSynchronicity)typeof(SQ_MyPageCtrl).GetField("m_EmoteVoiceSynchronicity", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(home);
		Assert.True(EngineHost.RunUntil(() => !voice.m_IsPlaying, 300));

		// The header's menu button opens the common menu; its setting button closes My Page and opens the setting screen.
		BootHelper.Placeholder<ButtonCtrl>(SA.m_HeaderCtrl, "m_MenuButton").OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonMenuCtrl.IsOpen() && home.m_Mode == SQ_MyPageCtrl.MODE.CLICK_LOOP, 300));
		BootHelper.Placeholder<ButtonCtrl>(SA.m_CommonMenuCtrl, "m_SettingButton").OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.SETTING, 600));
	}
}
