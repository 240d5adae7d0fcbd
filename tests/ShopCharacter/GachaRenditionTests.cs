using UnityEngine;
using Xunit;

/// <summary>
/// The gacha result rendition: a result icon grows in over its fade time, a second start while it fades is ignored,
/// and it shrinks out again, each callback run once when its fade ends.
/// </summary>
public class GachaRenditionTests
{
	[Fact]
	public void AResultIconFadesInAndOutCallingBackOnce()
	{
		EngineHost.Reset();
		var icon = ShopCharacterKit.Blank<GachaRenditionResultIconViewCtrl>();
		int fadedIn = 0, dropped = 0, fadedOut = 0;

		icon.StartFadeIn(() => fadedIn++);
		// Invisible and at zero scale from the start, not yet faded in.
		Assert.Equal(Vector3.zero, icon.transform.localScale);
		Assert.False(icon.IsFadeIn());
		icon.StartFadeOut(() => dropped++);
		Assert.True(EngineHost.RunUntil(icon.IsFadeIn, 1000));
		Assert.Equal(Vector3.one, icon.transform.localScale);

		icon.StartFadeOut(() => fadedOut++);
		Assert.False(icon.IsFadeOut());
		Assert.True(EngineHost.RunUntil(icon.IsFadeOut, 1000));
		Assert.Equal(Vector3.zero, icon.transform.localScale);
		EngineHost.RunFrames(3);
		Assert.Equal((1, 0, 1), (fadedIn, dropped, fadedOut));
		EngineHost.Reset();
	}
}
