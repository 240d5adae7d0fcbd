/*
 * Tests the sound manager and common dialog that a boot leaves resident. The sound test writes
 * empty cue sheet files into StreamingAssets before loading, then checks the volume limit and that
 * BGM and SE play and stop. The dialog test checks that tapping the right button runs only the
 * callback passed as the max button. Dispose resets the engine host after each test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The resident common parts the boot creates: SoundManagerCtrl on the CRI stand-in, the common dialog.
/// </summary>
public class CommonResidentTests : System.IDisposable
{
	public void Dispose()
	{
		BootHelper.Settle();
		EngineHost.Reset();
	}

	[Fact]
	public void SoundManagerPlaysBgmAndSeAndKeepsVolumes()
	{
		BootHelper.Boot(false);
		var sound = SA.m_SoundManagerCtrl;
		// The app's built-in cue sheets (the CRI stand-in plays any cue of a sheet that is there).
		string streaming = System.IO.Path.Combine(EngineHost.Root, "Assets", "StreamingAssets");
		System.IO.Directory.CreateDirectory(streaming);
		foreach (string file in new[] { "internal_se.acb", "internal_bgm.acb", "internal_bgm.awb", "internal_voice.acb" })
			System.IO.File.WriteAllText(System.IO.Path.Combine(streaming, file), "");
		sound.LoadCommonSoundAsync();
		// RunUntil gives false if loading has not finished within its limit of 100.
		Assert.True(EngineHost.RunUntil(() => !sound.m_IsLoading, 100));

		sound.SetMainVolume(Adx2Const.CATEGORY.BGM, 1.5f);
		// A volume of 1.5 reads back as 1, so volumes are capped at 1.
		Assert.Equal(1f, sound.GetMainVolume(Adx2Const.CATEGORY.BGM));

		sound.PlayBGM("bgm_title", 1f);
		// BGM state is checked only after two frames; the SE check below holds straight after its
		// call.
		EngineHost.RunFrames(2);
		Assert.True(sound.IsPlayBGMbyName("bgm_title"));
		Assert.True(sound.IsPlayingAnyBGM());

		sound.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		Assert.True(sound.IsPlayingAnySE());

		sound.StopAllBGM();
		EngineHost.RunFrames(2);
		Assert.False(sound.IsPlayingAnyBGM());
	}

	[Fact]
	public void CommonDialogRunsTheButtonCallbackItWasOpenedWith()
	{
		BootHelper.Boot(false);
		bool yes = false, no = false;
		SA.m_CommonDialogCtrl.OpenRq(CommonDialogType.Any, "title", "message",
			isLeftButtonEnable: true, minButtonMessage: "No", minButtonCallback: () => no = true,
			isRightButtonEnable: true, maxButtonMessage: "Yes", maxButtonCallback: () => yes = true);
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 100));

		// The right button carries the max button's message and callback, so tapping it must set
		// yes and leave no false.
		var right = SA.m_CommonDialogCtrl.transform.Find("m_RightButton").GetComponent<ButtonCtrl>();
		right.OnPointerClick(null);
		Assert.True(yes);
		Assert.False(no);
		Assert.Equal("message", SA.m_CommonDialogCtrl.transform.Find("m_Message").GetComponent<UnityEngine.UI.Text>().text);
	}
}
