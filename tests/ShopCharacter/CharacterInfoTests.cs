using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Character info: the top page of a character from CharaList and the masters, opened into the input wait.</summary>
public class CharacterInfoTests
{
	const string Seed = @"{""new_user"":{""chara"":[{""chara_id"":""c01"",""chara_group_id"":""cg01"",""level"":12,""trust_level"":3,""max_trust_level"":5}]}}";

	[Fact]
	public void TheTopPageShowsTheCharacterAndOpensIntoTheInputWait()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			kit.CharaMasters("c01", "cg01", "Chara One");
			SVO.m_CallCharaProxyList = false;
			CharaProxy.List();
			ShopCharacterKit.Wait(CharaProxy.m_List);
			// The page shows whatever character is set in on_view_chara.
			SVO.on_view_chara = new CharaVO(SVO.chara_list.GetCharaVOByCharaId("c01"));

			var page = ShopCharacterKit.Blank<SQ_CharacterInfo_InfoBoard>();
			var board = ShopCharacterKit.Blank<CharacterInfoBoardCtrl>();
			var common = new CharacterInfo_Common();
			// The shared state has to be set up before Initialize, because the page's mode and
			// move mode are read from it.
			page.Setup_CharacterInfo_Common(common);
			page.Initialize(SA.m_HeaderCtrl, ShopCharacterKit.Blank<CharacterInfoBGCtrl>(), ShopCharacterKit.Blank<CharacterInfoLayerCtrl>(),
				ShopCharacterKit.Blank<CharacterInfoDialogParent>(), ShopCharacterKit.Blank<CharacterViewMessageCtrl>(), board,
				ShopCharacterKit.Blank<CharacterInfoUnderLeftObjects>());

			// The name comes from the masters; the level, 12, and the trust, 3, come from
			// CharaList. The maximum trust of 5 is not shown.
			page.CharacterInfoLoadLoop();
			Assert.Equal("Chara One", page.transform.Find("m_CharaNameText").GetComponent<Text>().text);
			Assert.Equal("12", page.transform.Find("m_LevelText").GetComponent<Text>().text);
			Assert.Equal("3", page.transform.Find("m_TrustLevelText").GetComponent<Text>().text);

			page.OnUpdate(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT);
			Assert.Equal(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_LOOP, common.mode);
			Assert.Equal(CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO, common.sceneMovemode);
			// The page waits for its board to stand open.
			page.OnUpdate(common.mode);
			Assert.Equal(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_LOOP, common.mode);
			board.GetComponent<Animator>().Play("OpenLoop");
			// Only after the board's Animator plays OpenLoop does the page move on to the input
			// wait.
			page.OnUpdate(common.mode);
			Assert.Equal(CharacterInfo_Common.MODE.INPUT_WAIT_INIT, common.mode);

			// Cancelling a costume change goes back to the top page.
			common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHANGE_COSTUME;
			page.OnCancelCostumeButton();
			Assert.Equal(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT, common.mode);
			Assert.Equal(CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO, common.sceneMovemode);
		}
	}
}
