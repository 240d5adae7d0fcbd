using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The story scene's image, sound and fade commands act on the engine stand-in: the background named by the script is
/// loaded before the script runs and shown, its music plays, and a fade-in waits until the screen is covered in its colour.
/// </summary>
public class StoryMediaTests
{
	const string Scenario =
		"[IMG_BG_SHOW bg=\"room\"]\n" +
		"[BGM_PLAY id=\"bgm_story\"]\n" +
		"[FADE_IN color=\"FF8000\" time=200]\n" +
		"[FADE_WAIT]\n" +
		"[MES text=\"covered\"]\n";

	// A 1x1 PNG.
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

	[Fact]
	public void BackgroundMusicAndFadeActBeforeTheMessage()
	{
		using var story = new StoryScene(Scenario, res =>
		{
			Directory.CreateDirectory(Path.Combine(res, "bg"));
			File.WriteAllBytes(Path.Combine(res, "bg", "room.png"), Convert.FromBase64String(Png));
			// The downloaded music bank (its cues are not read: any cue plays).
			string sounds = Path.Combine(res, "..", "..", ".persistent", "ExternalSounds");
			Directory.CreateDirectory(sounds);
			File.WriteAllBytes(Path.Combine(sounds, "external_bgm.acb"), new byte[0]);
		});

		story.WaitWritten();
		Assert.Equal("covered", story.Line(0));
		Image bg = story.Ui.m_BgImage.m_Images[0];
		Assert.True(bg.gameObject.activeSelf);
		Assert.Equal("room", bg.sprite.texture.name);
		Assert.True(SA.m_SoundManagerCtrl.IsPlayBGMbyName("bgm_story"));
		Image fade = story.Ui.m_Fade2D.GetComponent<Image>();
		Assert.False(story.Ui.m_Fade2D.IsFade());
		Assert.Equal(new Color(1f, 128f / 255f, 0f, 1f), fade.color);
	}

	[Fact]
	public void EmoteIsLoadedThenShownOnItsLayerBeforeTheMessage()
	{
		const string script =
			"[EMOTE_LOAD_CALL layer=1 chara=\"c00001_emote\"]\n" +
			"[EMOTE_LOAD_WAIT layer=1]\n" +
			"[EMOTE_SHOW layer=1 pos=left dir=reverse]\n" +
			"[EMOTE_SHOW_WAIT layer=1]\n" +
			"[MES text=\"hello\"]\n";
		using var story = new StoryScene(script, res =>
		{
			Directory.CreateDirectory(Path.Combine(res, "costume"));
			File.WriteAllText(Path.Combine(res, "costume", "c00001_emote.bytes"), "psb");
			foreach (string table in new[] { "chara_image_position_mast_VOs", "chara_anime_mast_VOs" })
				File.WriteAllText(Path.Combine(res, "master", table + ".json"), "{\"elements\":[]}");
			chara_image_position_mast_Proxy.mfLoadAsync();
			chara_anime_mast_Proxy.mfLoadAsync();
		});

		story.WaitWritten();
		Assert.Equal("hello", story.Line(0));
		EmoteRenderImageCtrl emote = story.Ui.GetComponentInChildren<EmoteRenderImageCtrl>();
		Assert.True(emote.IsOpen());
		EmoteCtrl ctrl = emote.GetComponentInChildren<EmoteCtrl>();
		Assert.True(ctrl.IsLoadedFile());
		Assert.True(emote.transform.localScale.x < 0f);
	}
}
