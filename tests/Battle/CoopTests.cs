using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Co-op: the events the battle sends to the other players (a hit's damage, a bullet) go over the wire as bytes and
/// come back as the same event; the lobby and the room set up their buttons and names.
/// </summary>
public class CoopTests : IDisposable
{
	public CoopTests()
	{
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	static T Character<T>(ushort unitId) where T : BattleCharacterBase
	{
		T chara = new GameObject("Chara" + unitId).AddComponent<T>();
		typeof(BattleCharacterBase).GetProperty("UnitId").SetValue(chara, unitId);
		return chara;
	}

	[Fact]
	public void DamageAndBulletEventsRoundTripAsTheyAreSent()
	{
		BattleCharacterBase attacker = Character<BattleCharacterBase>(4097);
		BattleCharacterBase target = Character<BattleCharacterBase>(8193);
		var attack = new BattleAttackData(new attack_VO { buff = "null", characteristic = "0" }, 7, null);
		var result = new BattleDamageUtili.DamageResult
		{
			m_Damage = 12345.9f,
			m_IsCritical = true,
			m_IsKilled = true,
			m_IsResist = true,
			m_IsMiss = true,
		};

		// As the attack collider sends a hit of an attacker that is no player: no skill (-1).
		byte[] bytes = CoopDamageEventVO.Serialize(new CoopDamageEventVO(attacker, attack, -1, target, result));
		Assert.Equal(13, bytes.Length);
		var got = (CoopDamageEventVO)CoopDamageEventVO.Deserialize(bytes);
		Assert.Equal((short)4097, got.m_AttackerID);
		Assert.Equal((short)7, got.m_AttackDataID);
		Assert.Equal((short)-1, got.m_SkillID);
		Assert.Equal((short)8193, got.m_TargetID);
		// The damage travels as a whole number; eight flags travel in one byte, the rest stay behind.
		Assert.Equal(12345f, got.m_Result.m_Damage);
		Assert.True(got.m_Result.m_IsCritical && got.m_Result.m_IsKilled && got.m_Result.m_IsResist);
		Assert.False(got.m_Result.m_IsGuard || got.m_Result.m_IsDead || got.m_Result.m_IsMiss);

		var effect = new BattleEffectData(new effect_VO(), 3);
		var bullet = (CoopBulletEventVO)CoopBulletEventVO.Deserialize(CoopBulletEventVO.Serialize(new CoopBulletEventVO(attacker, effect, 2)));
		Assert.Equal((short)4097, bullet.m_AttackerID);
		Assert.Equal((short)3, bullet.m_EffectDataID);
		Assert.Equal((short)2, bullet.m_SkillID);
	}

	[Fact]
	public void RoomShowsStartToTheHostAndReadyToOthersLobbyNamesADefaultRoom()
	{
		var lobby = new GameObject("Lobby").AddComponent<CoopLobbyCtrl>();
		InputField input = new GameObject("Input").AddComponent<InputField>();
		QuestWorld.Set(lobby, "m_InputField", input);
		Assert.Equal("KendamaRoom0", lobby.m_RoomName);
		input.text = "Room7";
		Assert.Equal("Room7", lobby.m_RoomName);

		var room = new GameObject("Room").AddComponent<CoopRoomCtrl>();
		room.m_StartBattleButton = new GameObject("Start").AddComponent<ButtonCtrl>();
		room.m_ReadyButton = new GameObject("Ready").AddComponent<ButtonCtrl>();
		QuestWorld.Set(room, "m_RoomNameText", new GameObject("RoomName").AddComponent<Text>());
		room.SetRoomName(lobby.m_RoomName);
		Assert.Equal("Room7", QuestWorld.Get<Text>(room, "m_RoomNameText").text);

		room.Init(true);
		Assert.True(room.m_StartBattleButton.gameObject.activeSelf);
		Assert.False(room.m_ReadyButton.gameObject.activeSelf);
		room.Init(false);
		Assert.False(room.m_StartBattleButton.gameObject.activeSelf);
		Assert.True(room.m_ReadyButton.gameObject.activeSelf);
	}
}
