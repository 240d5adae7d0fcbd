using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Requests as the program runs them: the time reduction dialog shows the return fees the server sends with a slot, and
/// My Page plays the end scene of a completed request not played before, then keeps its number as played.
/// </summary>
public class RequestRunTests
{
	[Fact]
	public void ReturnFeesFromTheServerReachTheTimeReductionDialog()
	{
		// Slot 1 carries both return fees and slot 2 has a null silver fee, so the dialog is
		// checked with and without a silver price.
		const string seed = @"{ ""new_user"": { ""profile"": { ""silver_coin"": 50, ""gold_coin"": 7 } }, ""content"": {
			""RequestCheck"": { ""request"": [], ""slot"": [
				{ ""slot_no"": 1, ""status"": ""requesting"", ""request_no"": 7, ""chara_id"": ""c001"", ""return_fee_silver_coin"": 40, ""return_fee_gold_coin"": 3 },
				{ ""slot_no"": 2, ""status"": ""requesting"", ""request_no"": 8, ""chara_id"": ""c001"", ""return_fee_silver_coin"": null, ""return_fee_gold_coin"": 5 } ] } } }";
		using (new QuestWorld(seed))
		{
			QuestWorld.CharaMasters();
			MemberProxy.GetUserData();
			// Each call is waited on before the next one, so the check runs on loaded masters and
			// user data.
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			RequestProxy.Check();
			QuestWorld.Wait(RequestProxy.m_Check);
			Assert.Equal(3, SVO.request_slots[0].return_fee_gold_coin);
			// A fee the server sends as null stays unset.
			Assert.Null(SVO.request_slots[1].return_fee_silver_coin);
			Assert.Equal(5, SVO.request_slots[1].return_fee_gold_coin);

			var go = new GameObject("RequestTimeReductionDialog");
			// The object is inactive while the component is added and the hierarchy is built, so
			// Unity defers the component's Awake until SetActive(true).
			go.SetActive(false);
			var dialog = go.AddComponent<RequestTimeReductionDialogCtrl>();
			QuestWorld.Deepen(go, 2);
			go.SetActive(true);
			// The same dialog is reused for both slots, so the second call must hide the silver
			// button itself rather than leave the first slot's state.
			dialog.SetInfomation(SVO.request_slots[0]);
			Assert.True(dialog.RunTimeRedctionBySilverButton.gameObject.activeSelf);
			dialog.SetInfomation(SVO.request_slots[1]);
			Assert.False(dialog.RunTimeRedctionBySilverButton.gameObject.activeSelf);
		}
	}

	[Fact]
	public void MyPagePlaysTheEndSceneOfACompletedRequestOnce()
	{
		// A fresh directory per run keeps this run's seed file apart from other runs.
		string dir = Path.Combine(Path.GetTempPath(), "request-cdn-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Request 4 has had its scene played on this device; request 5 has not.
		File.WriteAllText(Path.Combine(dir, "seed.json"), @"{ ""content"": { ""RequestCheck"": { ""request"": [], ""slot"": [
			{ ""slot_no"": 1, ""status"": ""completed"", ""request_no"": 4, ""chara_id"": ""c001"" },
			{ ""slot_no"": 2, ""status"": ""completed"", ""request_no"": 5, ""chara_id"": ""c001"" } ] } } }");
		var server = new GameServer.StandInServer(dir, 0, Path.Combine(dir, "seed.json"));
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		try
		{
			BootHelper.SignIn();
			BootHelper.CharaMasters();
			// The animation masters must finish loading (up to 100 runs) before My Page builds the
			// character figure.
			Assert.True(EngineHost.RunUntil(chara_anime_mast_Proxy.mfIsLoadFinish, 100));
			// Saved before My Page loads, so request 4 is already marked as played when the
			// completed slots are filtered.
			RequestProxy.Save_RenditionPlayedRequestNOs(new System.Collections.Generic.List<long> { 4 });
			QuestWorld.Prefab("mini_chara/c001", "c001\n  +MeshRenderer\n  +SkeletonAnimation\n");
			// The scene's animation: the start or end pose shown, then closed.
			File.WriteAllText(Path.Combine(EngineHost.Root, "Assets", "Resources", "Animators", "RequestRendition.json"), @"{ ""layers"": [{
				""name"": ""Base Layer"", ""defaultState"": ""CloseLoop"", ""states"": [ { ""name"": ""CloseLoop"", ""length"": 1, ""loop"": true },
					{ ""name"": ""Start"", ""length"": 2 }, { ""name"": ""End"", ""length"": 2 } ],
				""transitions"": [ { ""from"": ""CloseLoop"", ""to"": ""Start"", ""conditions"": [{ ""parameter"": ""StartOpen"" }] },
					{ ""from"": ""CloseLoop"", ""to"": ""End"", ""conditions"": [{ ""parameter"": ""EndOpen"" }] },
					{ ""from"": ""Start"", ""to"": ""CloseLoop"", ""exitTime"": 1 }, { ""from"": ""End"", ""to"": ""CloseLoop"", ""exitTime"": 1 } ] }] }");
			SVO.user_data.tutorial_progress[9001] = 99;
			SVO.user_data.favorite.chara_array[(int)FavoriteCharaIndex.MAIN] = new CharaVO { chara_id = "c001" };
			SVO.user_data.last_login_time = TimeUtil.GetNowUnixTimeStamp();
			SVO.m_IsVisitMyPageOnce = true;
			// The player's setting: play the scenes of completed requests on My Page.
			SVO.m_IsPlaySetting_HomeCompletedReq = 1;
			SA.m_CommonMenuCtrl.Init();

			// This hook runs for every screen that loads; only My Page gets its placeholders
			// filled in.
			BootHelper.OnScreen = ctrl =>
			{
				if (!(ctrl is SQ_MyPageCtrl)) return;
				BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));
				var bg = BootHelper.Placeholder<MyPageBGCtrl>(ctrl, "m_MyPageBGCtrl");
				// The back images and the CanvasGroup are set before Awake is invoked through
				// reflection, so Awake finds them in place.
				typeof(MyPageBGCtrl).GetField("m_BackImage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bg, BootHelper.Blanks<Image>(bg, 3));
				bg.gameObject.AddComponent<CanvasGroup>();
				typeof(MyPageBGCtrl).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bg, null);
				var carousel = BootHelper.Placeholder<MyPageBannerCarouselScroll>(ctrl, "m_MyPageBannerCarouselScroll");
				// The carousel's ScrollRect is given a content RectTransform to hold the banners.
				var content = new GameObject("Content", typeof(RectTransform));
				content.transform.SetParent(carousel.transform, false);
				BootHelper.Placeholder<ScrollRect>(carousel, "m_ScrollRect").content = (RectTransform)content.transform;
				GameObject rendition = BootHelper.Placeholder<MyPageUI>(ctrl, "m_MyPageUI").m_RequestStartEndRenditionPrefab;
				ScenePlaceholders.Blank(rendition, typeof(RequestStartEndRenditionCtrl), 1);
				// The rendition prefab uses the controller written above, in which EndOpen leads
				// from CloseLoop to End.
				rendition.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/RequestRendition");
			};
			SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
			SQ_MyPageCtrl home = null;
			// If the wait fails, the boot log is shown.
			Assert.True(BootHelper.RunUntilReal(() => (home = UnityEngine.Object.FindObjectOfType<SQ_MyPageCtrl>()) != null
				&& home.m_Mode == SQ_MyPageCtrl.MODE.COMPLETE_REQUEST_RENDITION_END_WAIT, 3000), string.Join("\n", BootHelper.Log));
			var scene = QuestWorld.Get<RequestStartEndRenditionCtrl>(home, "m_RequestEndRenditionCtrl");
			// The end scene of request 5 only (4 was played before) shows its character's figure.
			Assert.Equal(5L, Assert.Single(QuestWorld.Get<System.Collections.Generic.List<RequestSlotVO>>(home, "m_CompletedRequestSlots")).request_no);
			// Right after the trigger, the Animator may still be moving from CloseLoop to End.
			Assert.True(scene.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("End") || scene.GetComponent<Animator>().IsInTransition(0));
			Assert.Single(QuestWorld.Get<Transform>(scene, "m_CharaParent").GetComponentsInChildren<SkeletonAnimation>());

			// My Page goes on past the scene.
			Assert.True(BootHelper.RunUntilReal(() => home.m_Mode == SQ_MyPageCtrl.MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP, 3000), home.m_Mode.ToString());
			// Both numbers are kept as played, and the scene is closed.
			Assert.Equal(new long[] { 4, 5 }, RequestProxy.Load_RenditionPlayedRequestNOs());
			Assert.True(scene.IsClose());
		}
		finally
		{
			// Shared state is restored even if an assertion fails, so later tests start from
			// defaults.
			BootHelper.Settle();
			BootHelper.Forget();
			SVO.m_IsVisitMyPageOnce = false;
			SVO.m_IsPlaySetting_HomeCompletedReq = 0;
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Dispose();
			EngineHost.Reset();
			// The directory is deleted last; an IOException is ignored, so cleanup never fails the
			// test.
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}
	}
}
