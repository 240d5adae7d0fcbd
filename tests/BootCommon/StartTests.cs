using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start through the player program's part: SQ_Intro's boot, the resident managers, the logo screen.
/// </summary>
public class StartTests : IDisposable
{
	public StartTests()
	{
		BootHelper.Boot(true);
	}

	public void Dispose()
	{
		BootHelper.Settle();
		EngineHost.Reset();
	}

	[Fact]
	public void BootCreatesResidentsAndTheLogoHandsOnToTheTitle()
	{
		Assert.NotNull(SA.m_CommonCanvasCtrl);
		Assert.NotNull(SA.m_SoundManagerCtrl);
		Assert.NotNull(SA.m_AssetBundleManager);
		Assert.NotNull(SA.m_HeaderCtrl);
		Assert.NotNull(SA.m_ChangeViewLoadingCtrl);
		Assert.NotNull(SA.m_CommonDialogCtrl);
		Assert.NotNull(SA.m_CommonMenuCtrl);
		Assert.NotNull(SA.m_TutorialManager);
		Assert.NotNull(SA.m_FontManager);
		Assert.NotNull(SA.m_ResidentResourceManager);
		// The residents outlive the intro scene.
		Assert.Equal("DontDestroyOnLoad", SA.m_SQManager.gameObject.scene.name);

		// Both logos play (about 2.5 s each), then the title loads behind the loading cover.
		int frames = 0;
		Assert.True(EngineHost.RunUntil(() => { frames++; return UnityEngine.Object.FindObjectOfType<SQ_GameStartCtrl>() != null; }, 600));
		Assert.True(frames > 4f / EngineHost.FrameDeltaTime);
		Assert.Equal(SQManager.SQ.GAME_START, SA.m_SQManager.GetCurrentSQ());
	}

	[Fact]
	public void SkipEndsTheLogoEarly()
	{
		EngineHost.RunFrames(3);
		UnityEngine.Object.FindObjectOfType<SQ_LogoCtrl>().OnClickButtonSkip();

		int frames = 0;
		Assert.True(EngineHost.RunUntil(() => { frames++; return SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.GAME_START; }, 600));
		Assert.True(frames < 2f / EngineHost.FrameDeltaTime);
	}

	[Fact]
	public void HiddenCacheClearTouchOpensClearAllAndYesDeletesTheBundles()
	{
		string bundle = LocalFileManager.getFilePath(AssetBundleConst._STR_ASSETBUNDLE_DIR + "/base/a.bytes");
		Directory.CreateDirectory(Path.GetDirectoryName(bundle));
		File.WriteAllText(bundle, "x");

		var logo = UnityEngine.Object.FindObjectOfType<SQ_LogoCtrl>();
		var touch = BootHelper.Placeholder<LogoCacheClearTouchCtrl>(logo, "m_LogoCacheClearTouchCtrl");
		touch.OnPointerDown(null);
		EngineHost.RunFrames((int)(2.5f / EngineHost.FrameDeltaTime));
		touch.OnPointerUp(null);

		// After the logos the clear-all dialog asks, then a confirmation; yes to both deletes the downloaded bundles.
		var yes = BootHelper.Placeholder<ButtonCtrl>(SA.m_CommonDialogCtrl, "m_RightButton");
		for (int i = 0; i < 2; i++)
		{
			Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 600));
			yes.OnPointerClick(null);
			Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsClose(), 100));
		}
		Assert.True(EngineHost.RunUntil(() => !File.Exists(bundle), 100));
		Assert.Equal(SQManager.SQ.LOGO, SA.m_SQManager.GetCurrentSQ());
	}
}
