using UnityEngine;
using Xunit;

/// <summary>
/// The request time reduction dialog (RequestTimeReductionDialogCtrl) for a slot the server reports as requesting:
/// the player's coins are shown, paying with silver is offered only when the slot has a silver fee the player covers,
/// and the dialog opens and closes on request.
/// </summary>
public class RequestTimeReductionTests
{
	const string Seed = @"{ ""new_user"": { ""profile"": { ""silver_coin"": 50, ""gold_coin"": 7 } }, ""content"": {
		""RequestCheck"": { ""request"": [], ""slot"": [ { ""slot_no"": 1, ""status"": ""requesting"", ""request_no"": 7, ""request_type_id"": ""rt1"",
			""request_id"": ""r1"", ""chara_id"": ""c001"", ""from_time"": 1000, ""to_time"": 2000 } ] } } }";

	[Fact]
	public void DialogOffersSilverOnlyForACoveredFeeAndOpensAndCloses()
	{
		using (new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			RequestProxy.Check();
			QuestWorld.Wait(RequestProxy.m_Check);
			RequestSlotVO slot = SVO.request_slots[0];

			var go = new GameObject("RequestTimeReductionDialog");
			go.SetActive(false);
			go.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Window");
			var dialog = go.AddComponent<RequestTimeReductionDialogCtrl>();
			QuestWorld.Deepen(go, 2);
			go.SetActive(true);
			GameObject silverOn = dialog.RunTimeRedctionBySilverButton.gameObject;
			GameObject silverOff = QuestWorld.Get<GameObject>(dialog, "m_RunTimeRedctionBySilverButtonOff");

			// The slot as the server sent it carries no silver fee: only the disabled silver button.
			dialog.SetInfomation(slot);
			Assert.False(silverOn.activeSelf);
			Assert.True(silverOff.activeSelf);
			Assert.Equal(SVO.user_data.silver_coin.ToStringNumberDigit(6), QuestWorld.Get<UnityEngine.UI.Text>(dialog, "m_UserSilverCoinCntText").text);

			slot.return_fee_silver_coin = 40;
			dialog.SetInfomation(slot);
			Assert.True(silverOn.activeSelf);
			Assert.False(silverOff.activeSelf);

			// More than the player's 50 silver.
			slot.return_fee_silver_coin = 60;
			dialog.SetInfomation(slot);
			Assert.False(silverOn.activeSelf);

			Assert.True(QuestWorld.Until(() => dialog.IsClose()));
			dialog.OpenRq();
			Assert.True(QuestWorld.Until(() => dialog.IsOpen()));
			dialog.CloseRq();
			Assert.True(QuestWorld.Until(() => dialog.IsClose()));
		}
	}
}
