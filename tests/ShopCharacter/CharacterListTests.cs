using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The character list (SQ_CharacterListCtrl) as the common menu opens it: a row a character; a row's touch opens character info on it.</summary>
public class CharacterListTests
{
	const string Seed = @"{ ""new_user"": { ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 3 },
		{ ""chara_id"": ""c002"", ""chara_group_id"": ""g002"", ""level"": 7 } ] } }";

	[Fact]
	public void ARowsTouchOpensCharacterInfoOnThatCharacter()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			QuestWorld.Master("chara_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"", ""chara_name"": ""Kiri"", ""accessory_default_id"": ""a001"" },
				{ ""chara_id"": ""c002"", ""chara_name"": ""Sora"", ""accessory_default_id"": ""a001"" } ] }");
			QuestWorld.Master("chara_special_skill_level_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"" }, { ""chara_id"": ""c002"" } ] }");
			Resources.UnloadUnusedAssets();
			chara_mast_Proxy.mfLoadAsync();
			chara_special_skill_level_mast_Proxy.mfLoadAsync();
			// Gift is set beforehand, so the test shows that a row's touch sets the type back to
			// Normal.
			SVO.m_CharacterInfoType = CharacterInfoType.Gift;

			SQ_CharacterListCtrl list = world.Load<SQ_CharacterListCtrl>(SQManager.SQ.CHARACTER_LIST);
			Assert.True(QuestWorld.Until(() => list.mode == SQ_CharacterListCtrl.MODE.CLICK_WAIT), list.mode.ToString());
			// Rows are named by chara_id under m_ListRoot.
			CharacterListRowCtrl sora = list.transform.Find("m_ListRoot/c002").GetComponent<CharacterListRowCtrl>();
			Assert.Equal("Sora", QuestWorld.Get<UnityEngine.UI.Text>(sora, "m_NameText").text);
			Assert.Equal("7", QuestWorld.Get<UnityEngine.UI.Text>(sora, "m_LevelText").text);

			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(sora, "m_ButtonCtrl"));
			// The touch loads the character info scene with the touched row's character.
			Assert.True(QuestWorld.Until(() => SceneManager.GetActiveScene().name == "SQ_CharacterInfo"));
			Assert.Equal("c002", SVO.on_view_chara.chara_id);
			Assert.Equal(CharacterInfoType.Normal, SVO.m_CharacterInfoType);
		}
	}
}
