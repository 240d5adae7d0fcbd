/*
 * Starts a voice clip and the emote's face and mouth animations in the same call. A coroutine then
 * polls the sound manager until no voice plays, waits a fixed tail, and stops the mouth. It may
 * also return the emote to a default or specified animation. m_IsPlaying turns away new Play calls
 * until the coroutine or Stop clears it, and every Play first stops all voices.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

//-----------------------------------------------
// ボイスと口パクを遅延せずに同時に再生する
//-----------------------------------------------
public class EmoteVoiceSynchronicity : MonoBehaviour
{
	// 再生中フラグ
	public bool m_IsPlaying { get; private set; }
	/// <summary>
	/// Never assigned in this class, so it stays null and each yield waits one frame.
	/// </summary>
	private WaitForSeconds nullWait;
	/// <summary>
	/// Built once from OutGameConst.InitialTalkSpan, so a parameter's talkSpan does not change this
	/// tail wait.
	/// </summary>
	private WaitForSeconds m_WaitTime = new WaitForSeconds(OutGameConst.InitialTalkSpan);
	private bool m_ResetAnimationOnComplete = true;

	//-----------------------------------------------
	// 再生
	//-----------------------------------------------
	public void Play(string chara_id, EmoteCtrl emoteCtrl, string voiceKey, EmoteVoiceParameter emoteVoiceParameter, bool resetAnimationOnComplete = true)
	{
		// A Play during playback is ignored, not queued.
		if (m_IsPlaying)
			return;
		SA.m_SoundManagerCtrl.StopAllVoice();

		m_IsPlaying = true;
		SA.m_SoundManagerCtrl.PlayVoice(voiceKey, emoteVoiceParameter.volume, emoteVoiceParameter.pitch);
		// The face motion comes from the voice master; without a match, motion 1 is used.
		emoteCtrl.PlayAnimationByCharAnimeMaster(chara_id, GetEmoteMotionId(chara_id, voiceKey), true);
		emoteCtrl.PlayTalkAnimation(emoteVoiceParameter.mouseSize, emoteVoiceParameter.talkSpan);
		m_ResetAnimationOnComplete = resetAnimationOnComplete;
		StartCoroutine (CoPlay (emoteCtrl));
	}

	public void Play(string chara_id, EmoteCtrl emoteCtrl, string voiceKey, int faceKey, EmoteVoiceParameter emoteVoiceParameter, bool resetAnimationOnComplete = true)
	{
		if (m_IsPlaying)
			return;
		SA.m_SoundManagerCtrl.StopAllVoice();

		m_IsPlaying = true;
		SA.m_SoundManagerCtrl.PlayVoice(voiceKey, emoteVoiceParameter.volume, emoteVoiceParameter.pitch);
		emoteCtrl.PlayAnimationByCharAnimeMaster(chara_id, faceKey, true);
		emoteCtrl.PlayTalkAnimation(emoteVoiceParameter.mouseSize, emoteVoiceParameter.talkSpan);
		m_ResetAnimationOnComplete = resetAnimationOnComplete;
		StartCoroutine (CoPlay (emoteCtrl));
	}

	public void Play(string chara_id, EmoteCtrl emoteCtrl, string voiceKey, string faceName, List<string> animationList, string returnFaceName, string returnAnimation, EmoteVoiceParameter emoteVoiceParameter, bool resetAnimationOnComplete = true)
	{
		if (m_IsPlaying)
			return;
		SA.m_SoundManagerCtrl.StopAllVoice();

		m_IsPlaying = true;
		SA.m_SoundManagerCtrl.PlayVoice(voiceKey, emoteVoiceParameter.volume, emoteVoiceParameter.pitch);
		// This overload passes the reset flag to PlayAnimation as well, and its coroutine finishes
		// with PlaySpecifiedAnimation.
		emoteCtrl.PlayAnimation(faceName, animationList, returnFaceName, returnAnimation, resetAnimationOnComplete);
		emoteCtrl.PlayTalkAnimation(emoteVoiceParameter.mouseSize, emoteVoiceParameter.talkSpan);
		m_ResetAnimationOnComplete = resetAnimationOnComplete;
		StartCoroutine (CoPlaySpecifiedAnimation (emoteCtrl));
	}

	/// <summary>
	/// Voice and mouth only; the current face animation is kept.
	/// </summary>
	public void Play(EmoteCtrl emoteCtrl, string voiceKey, EmoteVoiceParameter emoteVoiceParameter, bool resetAnimationOnComplete = true)
	{
		if (m_IsPlaying)
			return;
		SA.m_SoundManagerCtrl.StopAllVoice();

		m_IsPlaying = true;
		SA.m_SoundManagerCtrl.PlayVoice(voiceKey, emoteVoiceParameter.volume, emoteVoiceParameter.pitch);
		emoteCtrl.PlayTalkAnimation(emoteVoiceParameter.mouseSize, emoteVoiceParameter.talkSpan);
		m_ResetAnimationOnComplete = resetAnimationOnComplete;
		StartCoroutine (CoPlay (emoteCtrl));
	}

	//-----------------------------------------------
	// 停止
	//-----------------------------------------------
	public void Stop(EmoteCtrl emoteCtrl)
	{
		// Neither the voice nor the running coroutine is stopped. The coroutine still finishes
		// later and stops the mouth again, and a new Play can start a second one.
		m_IsPlaying = false;
		emoteCtrl.StopTalkAnimation();
		emoteCtrl.PlayDefaultAnimation();
		m_ResetAnimationOnComplete = true;
	}

	//-----------------------------------------------
	// コルーチン
	//-----------------------------------------------
	private IEnumerator CoPlay(EmoteCtrl emoteCtrl)
	{
		// ボイスの再生を待つ
		while (SA.m_SoundManagerCtrl.IsPlayingAnyVoice()){
			// Waits on any voice, so a voice started elsewhere lengthens the wait.
			yield return nullWait;
		}
		yield return m_WaitTime;

		m_IsPlaying = false;
		emoteCtrl.StopTalkAnimation();
		if (m_ResetAnimationOnComplete) {
			emoteCtrl.PlayDefaultAnimation ();
		}
	}

	private IEnumerator CoPlaySpecifiedAnimation(EmoteCtrl emoteCtrl)
	{
		// ボイスの再生を待つ
		while (SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
		{
			yield return nullWait;
		}
		yield return m_WaitTime;

		m_IsPlaying = false;
		emoteCtrl.StopTalkAnimation();
		if (m_ResetAnimationOnComplete) {
			emoteCtrl.PlaySpecifiedAnimation ();
		}
	}

	private int GetEmoteMotionId(string chara_id, string voiceKey)
	{
		// Returns the emote_id of the first voice row whose chara_id equals the character's
		// costume_id and whose voice_id matches; otherwise it returns 1.
		CharaVO charaVO = SVO.GetEmoteIdByCharaId(chara_id);

		List<chara_voice_mast_VO> charaVoices = charaVO.m_chara_voice_mast_VOs;
		for (int i = 0; i < charaVoices.Count; i++)
		{
			if (charaVO.costume_id != charaVoices[i].chara_id) continue;
			if (voiceKey == charaVoices[i].voice_id)
            {
				return (int)charaVoices [i].emote_id;
			}
		}
		return 1;
	}
}
//-----------------------------------------------
// Emote のボイスのパラメータ
//-----------------------------------------------
public class EmoteVoiceParameter
{
	public float volume;
	public float pitch;
	public float mouseSize;
	public float talkSpan;

	/// <summary>
	/// Starts from the OutGameConst defaults, the same values Reset restores.
	/// </summary>
	public EmoteVoiceParameter()
	{
		volume		= OutGameConst.InitialVolume;
		pitch		= OutGameConst.InitialPitch;
		mouseSize	= OutGameConst.InitialMouseSize;
		talkSpan	= OutGameConst.InitialTalkSpan;
	}

	public void Set(float volume, float pitch, float mouseSize, float talkSpan)
	{
		this.volume		= volume;
		this.pitch		= pitch;
		this.mouseSize	= mouseSize;
		this.talkSpan	= talkSpan;
	}

	public void Reset()
	{
		volume		= OutGameConst.InitialVolume;
		pitch		= OutGameConst.InitialPitch;
		mouseSize	= OutGameConst.InitialMouseSize;
		talkSpan	= OutGameConst.InitialTalkSpan;
	}
}
