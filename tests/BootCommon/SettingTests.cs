using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The setting screen opened from the start: its options are kept in PlayerPrefs and the volumes reach the sound manager.
/// </summary>
public class SettingTests : System.IDisposable
{
	public void Dispose()
	{
		BootHelper.Settle();
		EngineHost.Reset();
	}

	[Fact]
	public void VolumesAndSwitchesAreKeptInPlayerPrefs()
	{
		BootHelper.Boot(true);
		string master = Path.Combine(EngineHost.Root, "Assets", "Resources", "master");
		Directory.CreateDirectory(master);
		File.WriteAllText(Path.Combine(master, "text_mast_VOs.json"), "{\"elements\":[]}");
		text_mast_Proxy.mfLoadAsync();
		Assert.True(EngineHost.RunUntil(text_mast_Proxy.mfIsLoadFinish, 100));
		SVO.user_data.favorite.chara_array[(int)FavoriteCharaIndex.MAIN] = new CharaVO { chara_id = "c00010" };

		SA.m_SQManager.LoadAsync(SQManager.SQ.SETTING);
		SQ_SettingCtrl setting = null;
		Assert.True(EngineHost.RunUntil(() => (setting = Object.FindObjectOfType<SQ_SettingCtrl>()) != null
			&& BootHelper.Placeholder<SettingSoundConfigCtrl>(setting, "m_SoundConfigCtrl") != null
			&& !setting.m_ClickLock, 600));

		var sound = BootHelper.Placeholder<SettingSoundConfigCtrl>(setting, "m_SoundConfigCtrl");
		BootHelper.Placeholder<Slider>(sound, "m_BgmSlider").value = 0.25f;
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SETTING_SOUND_BGM"));
		Assert.Equal(0.25f, SA.m_SoundManagerCtrl.GetMainVolume(Adx2Const.CATEGORY.BGM));

		// The emote animation switch: 0 is on, 1 is off.
		var emote = BootHelper.Placeholder<SettingEmoteAnimationConfigCtrl>(setting, "m_EmoteAnimationCtrl");
		BootHelper.Placeholder<Slider>(emote, "m_SwitchSlider").value = 0;
		Assert.Equal(1, PlayerPrefs.GetInt("SETTING_EMOTE_ANIMATION_SWITCH"));

		// The performance skip switch is turned on by a tap.
		var skip = BootHelper.Placeholder<SettingPerformanceSkipConfigCtrl>(setting, "m_PerformanceSkipConfigCtrl");
		BootHelper.Placeholder<Button>(skip, "m_Button").onClick.Invoke();
		Assert.Equal(1, PlayerPrefs.GetInt("SETTING_PERFORMANCE_SKIP_SWITCH"));
	}
}
