using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The character view: its input (taps, double taps and drags reach the view only while it is open) and its buttons' layout
/// (turned upright and back, the sub-menu faded out by the system button).
/// </summary>
public class CharacterViewTests
{
	[Fact]
	public void TapsDoubleTapsAndDragsReachTheViewWhileItIsOpen()
	{
		EngineHost.Reset();
		try
		{
			var input = ShopCharacterKit.Blank<CharacterViewInputCtrl>();
			var taps = new List<PointerEventData>();
			int doubleTaps = 0;
			var moves = new List<Vector2>();
			input.Init();
			input.SetClickCallback(taps.Add);
			input.SetDoubleClickCallback(() => doubleTaps++);
			input.SetMoveCallback(moves.Add);

			// Closed: nothing goes through.
			input.OnPointerClick(new PointerEventData(null) { clickCount = 1 });
			Assert.Empty(taps);
			Assert.False(input.IsTouchable());

			input.Open();
			input.OnPointerClick(new PointerEventData(null) { clickCount = 1 });
			input.OnPointerClick(new PointerEventData(null) { clickCount = 2 });
			input.OnDrag(new PointerEventData(null) { delta = new Vector2(3f, -4f) });
			Assert.Single(taps);
			Assert.Equal(1, doubleTaps);
			Assert.Equal(new Vector2(3f, -4f), Assert.Single(moves));

			input.Close();
			input.OnDrag(new PointerEventData(null) { delta = Vector2.one });
			Assert.Single(moves);
		}
		finally
		{
			EngineHost.Reset();
		}
	}

	[Fact]
	public void APinchPastTheLimitLeavesTheCharacterAtTheLimit()
	{
		EngineHost.Reset();
		try
		{
			var emote = ShopCharacterKit.Blank<EmoteRenderImageCtrl>();
			BootHelper.EmoteScene(emote, emote);
			emote.Init();

			// Fingers closing by 5 points zoom in past the maximum in one step: the image stands at the maximum.
			emote.Scaling(-5f);
			Assert.Equal(new Vector3(EmoteRenderImageCtrl.SCALE_MAX, EmoteRenderImageCtrl.SCALE_MAX, 1f), emote.transform.localScale);
		}
		finally
		{
			EngineHost.Reset();
		}
	}

	[Fact]
	public void ATapOnATouchAreaReportsThatTouchAreasNumber()
	{
		EngineHost.Reset();
		CharaVO viewed = SVO.on_view_chara;
		try
		{
			// Two touch areas (the body, the head inside it) and no zoom area.
			SVO.on_view_chara = new CharaVO();
			SVO.on_view_chara.m_chara_touch_rect_mast_VOs.Add(new chara_touch_rect_mast_VO { area_no = 1, area_rect = new List<int> { -100, -100, 200, 200 } });
			SVO.on_view_chara.m_chara_touch_rect_mast_VOs.Add(new chara_touch_rect_mast_VO { area_no = 3, area_rect = new List<int> { -10, -10, 20, 20 } });
			var emote = ShopCharacterKit.Blank<EmoteRenderImageCtrl>();
			BootHelper.EmoteScene(emote, emote);
			emote.Init();
			var areas = new List<int>();
			emote.SetClickCallback(areas.Add);

			// A tap on the head reports the head's area number.
			emote.OnPointerClick(new PointerEventData(null) { position = Vector2.zero });
			Assert.Equal(3, Assert.Single(areas));
		}
		finally
		{
			SVO.on_view_chara = viewed;
			EngineHost.Reset();
		}
	}

	[Fact]
	public void TheViewsUiTurnsUprightAndBackAndTheSystemButtonFadesTheSubMenu()
	{
		using (var kit = new ShopCharacterKit(@"{}"))
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			var ui = ShopCharacterKit.Blank<CharacterViewUICtrl>();
			ui.transform.SetParent(canvas.transform, false);
			EngineHost.RunFrames(2);
			ui.Init();

			// Upright: the parts turn a quarter; IsRotate holds while they are still turning.
			ui.VerticalRotate();
			Assert.True(ui.IsRotate(ScreenOrientation.Portrait));
			Assert.True(EngineHost.RunUntil(() => !ui.IsRotate(ScreenOrientation.Portrait), 600));
			ui.HorizontalRotate();
			Assert.True(EngineHost.RunUntil(() => !ui.IsRotate(ScreenOrientation.AutoRotation), 600));

			// The system button fades the sub-menu out, then calls back.
			var subMenu = ui.transform.Find("m_CharacterViewSubMenuCtrl").GetComponent<CharacterViewSubMenuCtrl>();
			bool faded = false;
			ui.OnSystemButton(true, ScreenOrientation.AutoRotation, () => faded = true);
			Assert.True(EngineHost.RunUntil(() => faded, 100));
			Assert.Equal(0f, subMenu.GetAlpha());
			ui.OnSystemButton(false, ScreenOrientation.AutoRotation, () => faded = false);
			Assert.True(EngineHost.RunUntil(() => !faded, 100));
			Assert.Equal(1f, subMenu.GetAlpha());
		}
	}
}
