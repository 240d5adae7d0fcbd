/*
 * Passes battle sound requests to the resident sound manager in SA.m_SoundManagerCtrl and keeps
 * the set of registered character ids. LoadStart reports the common SE and voice steps as done
 * right away, while the battle SE callback is handed to LoadExternalSe. FinalizeBattle stops all
 * SE and voices, clears the registrations and sets IsFinalized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトルの音。常駐のサウンド管理（SA.m_SoundManagerCtrl）へ渡す。
/// </summary>
public class BattleSoundManager : MonoBehaviour
{
	private HashSet<string> m_LoadedCharaIds = new HashSet<string>();

	public bool IsFinalized { get; private set; }

	/// <summary>キャラのボイスのリソースキー</summary>
	public static string CreateVoiceResourceKey(string charaId)
	{
		// E.g. charaId "c01" gives "voice_c01".
		return "voice_" + charaId;
	}

	/// <summary>共通SE・バトルSE・ボイスの読み込み。それぞれ終わったら呼ぶ。</summary>
	public void LoadStart(Action onCommonSeLoaded, Action onBattleSeLoaded, Action onVoiceLoaded)
	{
		// Reset here so IsFinalized reads false from the start of the next loading until
		// FinalizeBattle runs again.
		IsFinalized = false;
		onCommonSeLoaded();
		SA.m_SoundManagerCtrl.LoadExternalSe(true, onBattleSeLoaded);
		onVoiceLoaded();
	}

	public void Load(BattlePlayer player)
	{
		// The set is a HashSet, so registering the same character twice keeps only one entry.
		m_LoadedCharaIds.Add(player.Id);
	}

	public void Load(BattleMasterData master, string charaId)
	{
		m_LoadedCharaIds.Add(charaId);
	}

	public void PlaySe2D(string seId, float volume = 1f, float pitch = 1f)
	{
		SA.m_SoundManagerCtrl.PlaySE(seId, volume, pitch);
	}

	public void PlaySe(string seId, Vector3 pos, float volume = 1f, float pitch = 1f)
	{
		// Passes the world position on to the sound manager; PlaySe2D makes the same call without
		// a position.
		SA.m_SoundManagerCtrl.PlaySE(seId, volume, pitch, pos);
	}

	public void StopSE(string seId)
	{
		SA.m_SoundManagerCtrl.StopSE(seId);
	}

	public void PlayVoice2D(string voiceKey, float volume = 1f, float pitch = 1f)
	{
		SA.m_SoundManagerCtrl.PlayVoice(voiceKey, volume, pitch);
	}

	/// <summary>バトル終了時に鳴っているSE・ボイスを止める</summary>
	public void FinalizeBattle()
	{
		SA.m_SoundManagerCtrl.StopAllSE();
		SA.m_SoundManagerCtrl.StopAllVoice();
		m_LoadedCharaIds.Clear();
		IsFinalized = true;
	}
}
