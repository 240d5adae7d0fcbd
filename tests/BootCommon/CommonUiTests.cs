using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The resident common UI the boot creates: the back key, the header and the loading covers.
/// </summary>
public class CommonUiTests : System.IDisposable
{
	public void Dispose()
	{
		BootHelper.Settle();
		BootHelper.Forget();
		EngineHost.Reset();
	}

	// The back key's press (the engine stand-in's input has no keys).
	static void Back()
	{
		typeof(AndroidBackKeyCtrl).GetMethod("OnBackKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SA.m_AndroidBackKeyCtrl, null);
	}

	[Fact]
	public void BackKeyRunsTheLatestCallbackThenClosesTheMenu()
	{
		BootHelper.Boot(false);
		SA.m_CommonMenuCtrl.OpenRq();
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonMenuCtrl.IsOpen(), 100));

		// A callback pushed over the menu's runs first; popped, the back key closes the menu.
		int calls = 0;
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(() => calls++);
		Back();
		EngineHost.RunFrames(20);
		Assert.Equal(1, calls);
		Assert.True(SA.m_CommonMenuCtrl.IsOpen());
		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
		Back();
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonMenuCtrl.IsClose(), 100));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void HeaderMenuButtonOpensTheCommonMenuOnAScreenThatSetsNoMenuAction()
	{
		BootHelper.Boot(false);
		SA.m_HeaderCtrl.Init(true, true);
		BootHelper.Placeholder<ButtonCtrl>(SA.m_HeaderCtrl, "m_MenuButton").OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonMenuCtrl.IsOpen(), 100));
	}

	[Fact]
	public void HeaderShowsTheCoinsAndItsButtonsAndTheCoversOpenAndClose()
	{
		BootHelper.Boot(false);
		SVO.user_data.gold_coin = 12;
		SVO.user_data.silver_coin = 34;
		var header = SA.m_HeaderCtrl;
		header.Init(true, false);
		Assert.Equal("12", BootHelper.Placeholder<Text>(header, "m_GoldCoinText").text);
		Assert.Equal("34", BootHelper.Placeholder<Text>(header, "m_SilverCoinText").text);
		Assert.False(header.transform.Find("m_MenuButton").gameObject.activeSelf);
		bool back = false;
		header.SetCallbackReturnButton(() => back = true);
		BootHelper.Placeholder<ButtonCtrl>(header, "m_ReturnButton").OnPointerClick(null);
		Assert.True(back);
		header.OpenRq();
		Assert.True(EngineHost.RunUntil(() => header.IsOpen(), 100));

		// The screen-change cover calls back as it starts opening, opens, then closes.
		bool covered = false;
		SA.m_ChangeViewLoadingCtrl.OpenRq(() => covered = true);
		Assert.True(EngineHost.RunUntil(() => covered && SA.m_ChangeViewLoadingCtrl.IsOpen(), 100));
		SA.m_ChangeViewLoadingCtrl.CloseRq();
		Assert.True(EngineHost.RunUntil(() => SA.m_ChangeViewLoadingCtrl.IsClose(), 100));

		// The tips cover shows a tip of the loading tips table.
		Directory.CreateDirectory(Path.Combine(EngineHost.Root, "Assets", "Resources", "Master"));
		File.WriteAllText(Path.Combine(EngineHost.Root, "Assets", "Resources", "Master", "internal_loading_tips.json"), "{\"elements\":[{\"id\":\"1\",\"text_ja\":\"Rest well\"}]}");
		internal_loading_tips_Proxy.mfLoadAsync();
		SA.m_TipLoadingCtrl.OpenRq(true);
		Assert.True(EngineHost.RunUntil(() => SA.m_TipLoadingCtrl.IsOpen(), 100));
		Assert.Equal("Rest well", BootHelper.Placeholder<Text>(SA.m_TipLoadingCtrl, "m_TipsText").text);

		// A screen that sets no add-coin callback (My Page) gets the standard one: to the shop behind the screen-change cover.
		BootHelper.Placeholder<ButtonCtrl>(header, "m_AddGoldCoinButton").OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.SHOP, 100));
	}

	[Fact]
	public void AFadeInStartedWhenTheFadeOutEndsRunsToItsEnd()
	{
		BootHelper.Boot(false);
		ImageFadeCtrl fade = BootHelper.Placeholder<ImageFadeCtrl>(SA.m_CommonCanvasCtrl, "m_Fade2D");
		SA.m_CommonCanvasCtrl.SetFade2DIn();

		// The fade-out's callback chains a fade-in, which covers the screen again and calls back.
		bool fadedIn = false;
		fade.FadeOut(() => fade.FadeIn(() => fadedIn = true));
		Assert.True(EngineHost.RunUntil(() => fadedIn, 200));
		Assert.True(fade.gameObject.activeSelf);
	}
}
