using System.Linq;
using Xunit;

/// <summary>
/// The gold shop's boost item, bought where the code sells it: the quest page's party panel offers it when no boost is
/// left, its list (GoldShopList) gives the silver and gold prices, gold the player lacks sends to the coin shop, and the
/// chosen price buys it through GoldShopExpBoost.
/// </summary>
public class ShopItemTests
{
	const string Seed = @"{
		""users"": [ { ""profile"": { ""user_name"": ""Aoi"" }, ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 30 } ] } ],
		""new_user"": {
			""profile"": { ""tutorial_progress"": { ""8001"": 99, ""1"": 10, ""9001"": 99 }, ""gold_coin"": 0, ""silver_coin"": 100,
				""quest_key"": { ""curr"": 20, ""max"": 30, ""recovery_speed"": 300, ""first_recovery_time"": 0 },
				""exp_boost"": { ""curr"": 0, ""max"": 0, ""recovery_speed"": 0, ""first_recovery_time"": 0 } },
			""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 } ],
			""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] },
		""content"": { ""QuestList"": { ""main"": { ""part"": [ { ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""m001"", ""flag"": ""open"",
			""quest"": [ { ""quest_id"": ""m001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 5, ""flag"": ""open"", ""mission_clear"": [ false, false, false ] } ] } ] } ] } ] },
			""event"": {} },
			""GoldShopList"": { ""goldshop"": [ { ""category"": ""expboost"", ""gold_coin"": 2, ""silver_coin"": 30, ""apply_num"": 3 } ] } } }";

	static SQ_QuestPageCtrl.MODE Mode(SQ_QuestPageCtrl page) => QuestWorld.Get<SQ_QuestPageCtrl.MODE>(page, "m_Mode");

	[Fact]
	public void ABoostIsBoughtWithSilverFromTheQuestPartyPanel()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			QuestStartTests.QuestMasters();
			QuestWorld.Prefab("ui/QuestInfo/QuestInfoDialogPrefab", "QuestInfoDialogPrefab\n  +RectTransform\n  +Animator\n  +QuestInfoDialogCtrl\n");
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			// No coin list an earlier test left (the coin shop's list window then has no rows to build).
			SVO.shop_iap_list = null;
			world.OnScreen = ctrl =>
			{
				QuestWorld.QuestPage(ctrl);
				if (ctrl is SQ_QuestPageCtrl) QuestWorld.ScrollRow<QuestBoostRecoverContentCtrl>(QuestWorld.Get<QuestBoostRecoverDialogCtrl>(ctrl, "m_QuestBoostRecoverDialogCtrl"));
				// The coin shop's list window opens and closes through the plain window controller.
				if (ctrl is SQ_ShopDialogCtrl) QuestWorld.Get<UnityEngine.Animator>(QuestWorld.Get<ShopIapListDialogCtrl>(ctrl, "m_ShopIapListDialogCtrl"), "m_Animator")
					.runtimeAnimatorController = UnityEngine.Resources.Load<UnityEngine.RuntimeAnimatorController>("Animators/Window");
			};
			SQ_QuestPageCtrl page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			QuestListVO chapter = SVO.main_quests[0].quests[0];
			QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = chapter;
			page.OnChapterClickCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			page.OnStartButtonClickCallback(chapter.quest[1][0]);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			page.OnHelperClickCallback(Assert.Single(SVO.helper_list));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());

			// No boost left: the party panel shows only the buy button, which reads the price list and opens its dialog.
			var party = QuestWorld.Get<QuestPartyGroupCtrl>(page, "m_QuestPartyGroupCtrl");
			ButtonCtrl buy = QuestWorld.Get<ButtonCtrl>(party, "m_ExpButtonBuyBoost"), on = QuestWorld.Get<ButtonCtrl>(party, "m_ExpButtonOn");
			Assert.True(buy.gameObject.activeSelf);
			Assert.False(on.gameObject.activeSelf);
			QuestWorld.Tap(buy);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.BOOST_PURCHASE_LIST_LOOP), Mode(page).ToString());

			// Silver first, then gold.
			var rows = QuestWorld.Get<UnityEngine.UI.ScrollRect>(QuestWorld.Get<QuestBoostRecoverDialogCtrl>(page, "m_QuestBoostRecoverDialogCtrl"), "m_ScrollRect")
				.content.GetComponentsInChildren<QuestBoostRecoverContentCtrl>();
			Assert.Equal(new[] { ("S", 30, 100), ("G", 2, 0) }, rows.Select(r => QuestWorld.Get<BoostCurrencyItem>(r, "m_ItemVo")).Select(r => (r.Type, r.UseCount, r.OwnCount)));
			// No gold held: the gold row opens the coin shop (billing answers unpaid), and leaving it brings the list back.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(rows[1], "m_ButtonContent"));
			Assert.True(QuestWorld.Until(() => SQ_ShopDialogCtrl.Instance != null && SQ_ShopDialogCtrl.Instance.isActiveAndEnabled));
			Assert.Equal(SQ_QuestPageCtrl.MODE.SHOP_IAP_DIALOG_LOOP, Mode(page));
			var coinShop = QuestWorld.Get<ShopIapListDialogCtrl>(SQ_ShopDialogCtrl.Instance, "m_ShopIapListDialogCtrl");
			Assert.True(QuestWorld.Until(() => coinShop.IsOpen()));
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(coinShop, "m_ButtonClose"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.BOOST_PURCHASE_LIST_LOOP), Mode(page).ToString());

			// The silver row is picked, the confirmation says yes.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(rows[0], "m_ButtonContent"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.BOOST_PURCHASE_CONFIRM_LOOP), Mode(page).ToString());
			Assert.True(QuestWorld.Until(() => SA.m_CommonDialogCtrl.IsOpen()));
			QuestWorld.Tap(SA.m_CommonDialogCtrl.transform.Find("m_RightButton").GetComponent<ButtonCtrl>());

			// 30 silver paid, three boosts held: the panel offers them instead of the buy button.
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			Assert.Equal(70, SVO.user_data.silver_coin);
			Assert.Equal(3, SVO.user_data.exp_boost.curr);
			Assert.False(buy.gameObject.activeSelf);
			Assert.True(on.gameObject.activeSelf);
		}
	}
}
