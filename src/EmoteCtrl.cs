/*
 * Drives one EmotePlayer: loads character data from a file path, a costume-based name, Resources
 * or an asset bundle, places and scales it from master records, then plays face, talk and
 * outer-force animations on it. Play methods start a main timeline with flag 0 and a diff timeline
 * with flag 1, and fill m_DiffAnimationLabels. Once a load has finished, Update walks that queue
 * every frame. It moves on when a label stops, when a label before the last is a loop timeline, or
 * when a label has run over 2 seconds. When the queue runs out, it either returns to the specified
 * or trust-based default face, or resets and stops. Init must run first, since it caches the
 * renderer and the specified-face record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エモーションコントローラー
/// </summary>
public class EmoteCtrl : MonoBehaviour
{
	[SerializeField]
	private EmotePlayer m_EmotePlayer;
	/// <summary>
	/// Reapplied to the player by Init, SetColor and, while SVO step update is off, by every
	/// Update.
	/// </summary>
	[SerializeField]
	private Color m_Color;

	/// <summary>
	/// Only LoadPSB sets this, so the Resources and asset-bundle loads leave it unchanged.
	/// </summary>
	private string m_filename = null;
	/// <summary>
	/// Gate for Update: every load method clears it first, and it turns true once data is in the
	/// player (in LoadPSBCallback, also on a null asset).
	/// </summary>
	private bool m_isFileLoaded = false;
	private MeshRenderer m_renderer = null;
	private bool m_IsAnimate = false;
	private bool m_IsTalking = false;
	/// <summary>
	/// Talk state: mouth size clamped to 0..5, toggle interval, seconds since the last toggle, and
	/// whether the last toggle opened the mouth.
	/// </summary>
	private float m_TalkMouseSize = 0;
	private float m_TalkSpan = 0;
	private float m_TalkingTime = 0;
	private bool m_IsMouseOpen = false;
	private Vector2 m_OuterForce = Vector2.zero;
	private bool m_IsForced = false;
	private float m_ForcedTime = 0;
	/// <summary>
	/// Seconds a nonzero outer force lasts before Update sends a zero force.
	/// </summary>
	private const float FORCED_TIME_MAX = 0.5f;
	/// <summary>
	/// When false, the end of the diff queue returns to a resting face; when true, it resets the
	/// timelines and stops animating.
	/// </summary>
	private bool m_AnimationLoopRq = false;
	/// <summary>
	/// Diff labels played one after another; m_PlayDiffAnimIndex points at the one now running.
	/// </summary>
	private List<string> m_DiffAnimationLabels = new List<string>();
	private int m_PlayDiffAnimIndex = 0;
	/// <summary>
	/// A non-loop diff label still playing after this many seconds is treated as finished.
	/// </summary>
	private const float LOOP_ANIM_END_TIME = 2.0f;
	private float m_AnimateElapseTime = 0.0f;
	/// <summary>
	/// Recorded by Init, which sets the speed to 1 first, and restored by DefaultSpeed.
	/// </summary>
	private float m_DeafaultSpeed = 0.0f;

	public bool m_IsDafaultAnimation = false;
	/// <summary>
	/// Makes the end of the queue use PlaySpecifiedAnimation instead of PlayDefaultAnimation; set
	/// by the return-label PlayAnimation overload and never cleared in this class.
	/// </summary>
	public bool m_IsSpecifiedFace = false;
	private string m_SpecifiedFaceName = string.Empty;
	private string m_SpecifiedAnimation = null;
	/// <summary>
	/// Fetched in Init and edited in place by PlaySpecifiedAnimation.
	/// </summary>
	private chara_anime_mast_VO m_Specfied_chara_anim_mast = null;
	/// <summary>
	/// When false, PlayDefaultAnimation ignores trust state and uses record index 0.
	/// </summary>
	private bool m_CheckTrust = true;
	/// <summary>
	/// When true, Update stops advancing once the queue reaches its last label, so that label's
	/// face is held.
	/// </summary>
	private bool isNoChangeFace = false;
	private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// 最後にロードしたファイル名
	/// </summary>
	public string LastLoadedFileName { get { return m_filename; } }

	public void SetSpecifiedFaceNameAndAnimation(string faceName, string animation = null)
	{
		// A null animation later plays the face with no diff timeline, because PlayFaceAnimation
		// skips an empty action_name1.
		m_SpecifiedFaceName = faceName;
		m_SpecifiedAnimation = animation;
	}
	
	public bool IsTalking
	{
		get { return m_IsTalking; }
	}

	public void SetCheckTrust(bool checkTrust)
	{
		m_CheckTrust = checkTrust;
	}

	public void Init(bool a_InFrontUI = false)
	{
		// Hides the player and clears load and animation state, so Update stays idle until a load
		// callback runs. Renderer sorting is layer Default at order -8, or FrontUI at order -10.
		m_EmotePlayer.gameObject.SetActive(false);
		m_IsAnimate = false;
		m_AnimationLoopRq = false;
		m_isFileLoaded = false;
		m_OuterForce = Vector2.zero;
		m_EmotePlayer.speed = 1;
		m_DeafaultSpeed = m_EmotePlayer.speed;
		m_EmotePlayer.mainColor = m_Color;
		m_CheckTrust = true;
		m_EmotePlayer.bustScale = (SVO.common_defines.apple_flag) ? 0 : 1;
		m_renderer = m_EmotePlayer.GetComponent<MeshRenderer>();
		if (a_InFrontUI == false)
		{
			m_renderer.sortingLayerName = "Default";
			m_renderer.sortingOrder = -8;
		}
		else
		{
			m_renderer.sortingLayerName = "FrontUI";
			m_renderer.sortingOrder = -10;
		}

		int vec_index = 0;
		// Caches record index 0 for the viewed character's chara_id; PlaySpecifiedAnimation later
		// reuses and overwrites this same object.
		m_Specfied_chara_anim_mast = chara_anime_mast_Proxy.Get_chara_anim_mast_VO(SVO.on_view_chara.chara_id, vec_index);

	}

	private void OnDestroy()
	{
		this.m_EmotePlayer.UnloadData();
	}

	public void ChangeSpeed (float speed)
	{
		m_EmotePlayer.speed = speed;
	}

	public void DefaultSpeed()
	{
		m_EmotePlayer.speed = m_DeafaultSpeed;
	}

	public bool IsAnimEmotePlayer(){

		return m_EmotePlayer.animating;
	}


	/// <summary>
	/// PSBファイルの読み込み
	/// </summary>
	/// <param name="filepath"></param>
	public void LoadPSB(string filepath = null)
	{
		// A non-empty path is loaded as given. Otherwise the current data is unloaded and the name
		// becomes costume_id plus "psb", e.g. 123 gives "123psb". ResourceUtil calls back into
		// LoadPSBCallback, and m_isFileLoaded stays false until then.
		m_isFileLoaded = false;

		if (!String.IsNullOrEmpty(filepath))
		{
			m_filename = filepath;
			ResourceUtil.LoadPSB(m_filename, this.LoadPSBCallback);
		}
		else
		{
			this.m_EmotePlayer.UnloadData();
			// The check only logs and loading still goes ahead; LoadPSBCallback then leaves
			// position and scale untouched.
			if(SVO.on_view_chara.m_chara_image_position_mast_VO == null){
				m_BaseDebug.LogError("ClientMasterがNullです。(マスターが未取得か存在しないケース)");
			}
			m_filename = SVO.on_view_chara.costume_id + "psb";
			ResourceUtil.LoadPSB(m_filename, this.LoadPSBCallback);
		}
		
	}

	public void LoadPSB_Local(string filename)
	{
		// Synchronous load from Resources. The old data is unloaded first, so a missing asset
		// leaves the player empty with m_isFileLoaded false. On success it resets coord to zero
		// and scale to 1, without applying quality scaling.
		m_isFileLoaded = false;

		string path = System.IO.Path.Combine("AssetBundle/chara/motion_image", filename);

		this.m_EmotePlayer.UnloadData();

		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (null == textAsset) { return; }

		this.m_EmotePlayer.LoadData(textAsset, null);

		this.m_EmotePlayer.PlayTimeline ("初期化", 0);    //アニメーションのデフォルトを再生

		this.m_EmotePlayer.gameObject.SetActive(true);
		this.SetPosition(Vector2.zero);
		this.SetScale(1.0f);
		m_isFileLoaded = true;
	}

	public void LoadPSB_Local2(string filename)
	{
		// Same lookup as LoadPSB_Local, but it only loads data: no unload beforehand, no initial
		// timeline, activation, positioning or quality change.
		m_isFileLoaded = false;

		string path = System.IO.Path.Combine("AssetBundle/chara/motion_image", filename);

		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (null == textAsset) { return; }

		this.m_EmotePlayer.LoadData(textAsset, null);
		m_isFileLoaded = true;
	}

	public void LoadPSB_FromAssetBundle(string filename, System.Action<string, TextAsset> cacheCallback = null)
	{
		// Both branches end in cbLoadPSB_FromAssetBundle, which sets m_isFileLoaded.
		m_isFileLoaded = false;

		// キャッシュが不要なら loadFunc に cbLoadPSB_FromAssetBundle を渡す
		if (cacheCallback != null)
		{
			ResourceUtil.LoadAdventurePSB(filename, (string assetName, TextAsset textAsset) =>
			{
				// キャッシュ用のコールバックを呼ぶ
				// 一旦ここで呼ばないと、AssetBundle 破棄後にキャッシュコールバックが呼ばれるためダメ
				cacheCallback(assetName, textAsset);

				cbLoadPSB_FromAssetBundle(assetName, textAsset);
			});
		}
		else
		{
			ResourceUtil.LoadAdventurePSB(filename, cbLoadPSB_FromAssetBundle);
		}
	}

	public void SetAdventurePSB(string filename, TextAsset psb)
	{
		// Runs an already loaded TextAsset through the same setup as an asset-bundle load,
		// synchronously.
		this.m_EmotePlayer.UnloadData();
		cbLoadPSB_FromAssetBundle(filename, psb);
	}

	private void cbLoadPSB_FromAssetBundle(string sAssetName, TextAsset aTextAsset)
	{
		// Unity compares a destroyed object as equal to null, so a late callback after destruction
		// stops here.
		if (this.m_EmotePlayer == null)
			return;

		this.m_EmotePlayer.UnloadData();
		// A null asset returns after the unload, leaving the player empty and m_isFileLoaded
		// false.
		if (null == aTextAsset) { return; }
		this.m_EmotePlayer.LoadData(aTextAsset, null);
		this.m_EmotePlayer.PlayTimeline ("初期化", 0);    //アニメーションのデフォルトを再生

		this.m_EmotePlayer.gameObject.SetActive(true);
		m_AnimateElapseTime = 0.0f;
		m_IsAnimate = false;
		m_AnimationLoopRq = false;

		// The master key is the first 10 characters for names starting with "cos" and the first 6
		// otherwise, e.g. "abcdef_xy" gives "abcdef"; a shorter name makes Substring throw
		// ArgumentOutOfRangeException.
		string character_id = (sAssetName.StartsWith("cos")) ? sAssetName.Substring(0, 10) : sAssetName.Substring(0,6) ;
		// Uses the adv_ position and scale of the record; with no record, the player is set to
		// coord zero and scale 1.
		var imgPushObj = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(character_id);
		if (imgPushObj != null) {
			Vector2 position = new Vector2((float)imgPushObj.adv_emote_position[0], (float)imgPushObj.adv_emote_position[1]);
			this.SetPosition(position);
			this.SetScale(imgPushObj.adv_emote_scale);

		} else {
			this.SetPosition(Vector2.zero);
			this.SetScale(1.0f);
		}
		m_isFileLoaded = true;

		// The same global flag also makes Update skip the color reapply and makes SetOuterForce do
		// nothing.
		this.m_EmotePlayer.stepUpdate = SVO.m_EmoteStepUpdate;

		// Must follow SetPosition and SetScale, because quality scaling divides the values just
		// set.
		ChangeEomteQuality();
	}

	//========================================================================================

	/// <summary>
	/// PSBアンロード
	/// </summary>
	public void UnloadPSB()
	{
		// Hides the player before unloading and clears the load flag so Update goes idle.
		this.m_EmotePlayer.gameObject.SetActive(false);
		this.m_EmotePlayer.UnloadData();
		m_isFileLoaded = false;
	}

	void LoadPSBCallback(TextAsset obj)
	{
		// A null asset is only logged, but it still marks loading as finished, so IsLoadedFile
		// turns true and Update starts running.
		if (obj == null)
		{
			m_BaseDebug.LogError("PSB(TextAsset) is null! : LoadPSBCallback()");
			m_isFileLoaded = true;
			return;
		}
		this.m_EmotePlayer.LoadData(obj, null);
		this.m_EmotePlayer.PlayTimeline ("初期化", 0);    //アニメーションのデフォルトを再生

		this.m_EmotePlayer.gameObject.SetActive(true);
		m_AnimateElapseTime = 0.0f;
		m_IsAnimate = false;
		m_AnimationLoopRq = false;
		Vector2 position = Vector2.zero;
		// Reads emote_position and emote_scale. If the record is missing, the previous coord and
		// scale stay in place and are still quality-divided below.
		if (SVO.on_view_chara.m_chara_image_position_mast_VO != null)
		{
			position = new Vector2((float)SVO.on_view_chara.m_chara_image_position_mast_VO.emote_position[0], (float)SVO.on_view_chara.m_chara_image_position_mast_VO.emote_position[1]);
			this.SetPosition(position);
			this.SetScale(SVO.on_view_chara.m_chara_image_position_mast_VO.emote_scale);
		}
		m_isFileLoaded = true;

		this.m_EmotePlayer.stepUpdate = SVO.m_EmoteStepUpdate;

		ChangeEomteQuality();
	}

	private void ChangeEomteQuality() {
		// Texture size and mesh division come from tables indexed by the quality enum's integer
		// value. Low and SuperLow also divide the current coord and scale by 2 and 4, e.g. coord
		// (100, 40) with scale 1 becomes (50, 20) and 0.5 on Low. It is called only at the end of
		// the load callbacks, since each call divides again.
		m_EmotePlayer.texWidth = OutGameConst.emoteQualitySizes[(int)SVO.m_EmoteQualityState];
		m_EmotePlayer.texHeight = OutGameConst.emoteQualitySizes[(int)SVO.m_EmoteQualityState];
		m_EmotePlayer.meshDivisionRatio = OutGameConst.emoteMeshDivisionRatio[(int)SVO.m_EmoteQualityState];
		switch(SVO.m_EmoteQualityState) {
			case EmoteQualityState.High:
				//何もしない
				break;
			case EmoteQualityState.Low:
				m_EmotePlayer.coord = new Vector2(m_EmotePlayer.coord.x / 2, m_EmotePlayer.coord.y / 2);
				m_EmotePlayer.scale = m_EmotePlayer.scale / 2;
				break;
			case EmoteQualityState.SuperLow:
				m_EmotePlayer.coord = new Vector2(m_EmotePlayer.coord.x / 4, m_EmotePlayer.coord.y / 4);
				m_EmotePlayer.scale = m_EmotePlayer.scale / 4;
				break;
		}
	}

	public Texture GetEmoteTexture()
	{
		// Reads _MainTex from the renderer's property block; returns null until Init has cached
		// the renderer.
		if (m_renderer != null)
		{
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			m_renderer.GetPropertyBlock(block);
			return block.GetTexture("_MainTex");
		}
		return null;
	}

	/// <summary>
	/// PSBのロードが完了したかどうかを返す
	/// </summary>
	/// <returns></returns>
	public bool IsLoadedFile()
	{
		return m_isFileLoaded;
	}

	void Update()
	{
		// ファイル読み込み完了チェック
		if (!m_isFileLoaded) { return; }

		// While animating, labels before the last are skipped at once if they are loop timelines,
		// and otherwise checked by UpdateDiffAnimation. The last label is checked only while
		// isNoChangeFace is false. Talk toggling, color reapply and the force timeout run whether
		// or not a queue is playing.
		if (m_IsAnimate)
		{
			m_AnimateElapseTime += Time.deltaTime;

			if(m_DiffAnimationLabels.Count > 0)
			{
				if(m_PlayDiffAnimIndex != m_DiffAnimationLabels.Count - 1)
				{
					//現在再生するタイムラインだけがループタイプならスキップ
					if (m_EmotePlayer.IsLoopTimeline(m_DiffAnimationLabels[m_PlayDiffAnimIndex]))
					{
						m_BaseDebug.LogFormat("Skip Playng Animation {0} LoopTimeLine.", m_DiffAnimationLabels[m_PlayDiffAnimIndex]);
						MoveNextAnimation();
						// Returning here skips the talk, color and force handling for this frame.
						return;
					}
					else
					{
						UpdateDiffAnimation();
					}
				}
				else if(!isNoChangeFace){
						UpdateDiffAnimation();
				}
			}
			
			
		}

		if (m_IsTalking)
		{
			UpdateTalkAnimation();
		}

		if(!SVO.m_EmoteStepUpdate)
		{
			this.m_EmotePlayer.mainColor = m_Color;
		}

		//強制的に動くのを制御する処理
		if(m_IsForced){
			if(m_ForcedTime >= FORCED_TIME_MAX){
				SetOuterForce (Vector2.zero);
				m_ForcedTime = 0;
			}
			m_ForcedTime += Time.fixedDeltaTime;
		}

	}

	void UpdateDiffAnimation()
	{
		// Advances when the current label has stopped, or when it is still playing past 2 seconds;
		// e.g. a label still running at 2.1 s moves on and the timer restarts for the next label.
		if (!m_EmotePlayer.IsTimelinePlaying(m_DiffAnimationLabels[m_PlayDiffAnimIndex]))
		{
			m_BaseDebug.LogFormat("Completed Playng Timeline {0}", m_DiffAnimationLabels[m_PlayDiffAnimIndex]);
			MoveNextAnimation();

		}
		else
		{
			//現在再生中のタイムラインが2.0f以上動いていたら再生終了とみなす
			if (m_AnimateElapseTime > LOOP_ANIM_END_TIME)
			{
				m_BaseDebug.LogFormat("Finish Playng TimeLine {0} By AnimateElapseTime", m_DiffAnimationLabels[m_PlayDiffAnimIndex]);
				MoveNextAnimation();
			}
		}
	}


	//次の動作を再生するための処理
	void MoveNextAnimation()
	{
		// Plays the next queued label with flag 1. At the end of the queue, a false loop request
		// shows a resting face, with PlaySpecifiedAnimation and PlayDefaultAnimation both clearing
		// m_IsAnimate. A true loop request resets the timelines and stops animating.
		m_BaseDebug.Log("MoveNextAnimation");
		//次のアニメーションを再生する
		if (m_PlayDiffAnimIndex + 1 < m_DiffAnimationLabels.Count)
		{
			m_PlayDiffAnimIndex++;
			m_EmotePlayer.PlayTimeline(m_DiffAnimationLabels[m_PlayDiffAnimIndex], 1);
			m_AnimateElapseTime = 0.0f;
		}
		else
		{
			//再生するアニメションが無いが、ループ再生ではない場合
			if (!m_AnimationLoopRq)
			{
				if (m_IsSpecifiedFace)
				{

					PlaySpecifiedAnimation();
				}
				else
				{
					PlayDefaultAnimation();
				}
			}
			else
			{
				ResetAnimationParameter();
				m_IsAnimate = false;
			}
		}
	}

	//リセットアニメーション
	void ResetAnimationParameter()
	{
		// Clear empties whatever list m_DiffAnimationLabels refers to, which after a List overload
		// of PlayAnimation is the caller's own list.
		m_EmotePlayer.Pass();
		m_EmotePlayer.PlayTimeline("動作リセット", 1);
		m_DiffAnimationLabels.Clear();
		m_PlayDiffAnimIndex = 0;
		m_AnimateElapseTime = 0.0f;
	}

	/// <summary>
	/// scaleセット
	/// </summary>
	/// <param name="scale"></param>
	public void SetScale(float scale)
	{
		this.m_EmotePlayer.scale = scale;
	}

	public void SetPosition(Vector2 position)
	{
		this.m_EmotePlayer.coord = position;
	}

	//アニメーション制御

	/// <summary>
	/// アニメーションを再生しているかどうか
	/// </summary>
	/// <returns>再生ならTrue</returns>
	public bool IsPlayingAnimation()
	{
		return m_IsAnimate;
	}

	/// <summary>
	/// StepUpdeのフラグを変更
	/// </summary>
	/// <param name="active">True：アクティブ/False：非アクティブ</param>
	/// <param name="isDefaultAnimation">デフォルトアニメーションを再生</param>
	public void SetStepUpdate(bool active, bool isDefaultAnimation = false)
	{
		// Sets only the player's flag; Update and SetOuterForce keep following
		// SVO.m_EmoteStepUpdate.
		this.m_EmotePlayer.stepUpdate = active;
		if(isDefaultAnimation)
		{
			PlayDefaultAnimation();
		}
	}

	public void PlayDefaultAnimation()
	{
		// The record index comes from the trust state when m_CheckTrust is set, the expression
		// list is non-empty and trust_state lies in 1..Count, e.g. expression [0, 2, 5] with
		// trust_state 2 gives index 5; otherwise index 0. The lookup uses voice_key_id, not
		// chara_id.
		ResetAnimationParameter();
		this.DefaultSpeed();
		int vec_index = 0;
		if (m_CheckTrust && SVO.on_view_chara.m_chara_mast_VO.expression.Count > 0 && SVO.on_view_chara.trust_state > 0 && SVO.on_view_chara.m_chara_mast_VO.expression.Count >= SVO.on_view_chara.trust_state)
		{
			// 信頼度に対応するindex（配列の添え字）
			vec_index = SVO.on_view_chara.m_chara_mast_VO.expression[SVO.on_view_chara.trust_state - 1];
		}
		chara_anime_mast_VO anim_mast = chara_anime_mast_Proxy.Get_chara_anim_mast_VO(SVO.on_view_chara.voice_key_id, vec_index);
		PlayFaceAnimation(anim_mast);
		this.isNoChangeFace = false;
		// With m_IsAnimate false, Update does not walk the queue, so only the face and
		// action_name1 play.
		m_IsAnimate = false;
	}

	public void PlaySpecifiedAnimation()
	{
		// Depends on Init having fetched the record; the labels written here stay in that record
		// afterwards.
		ResetAnimationParameter();
		this.DefaultSpeed();
		m_Specfied_chara_anim_mast.face_name = m_SpecifiedFaceName;
		m_Specfied_chara_anim_mast.action_name1 = m_SpecifiedAnimation;
		PlayFaceAnimation(m_Specfied_chara_anim_mast);
		this.isNoChangeFace = false;
		m_IsAnimate = false;
	}
	
	public void PlayAppearAnimation()
	{
		ResetAnimationParameter();
		// Both labels come from game_const_mast, and the loop request is false, so when the diff
		// label ends, the queue returns to a resting face.
		string mainLabelName = game_const_mast_Proxy.Get_string("EMOTE_APPER_ANIM_MAIN_LABEL");
		string diffLabelName = game_const_mast_Proxy.Get_string("EMOTE_APPER_ANIM_DIFF_LABEL");

		m_EmotePlayer.PlayTimeline(mainLabelName, 0);
		m_EmotePlayer.PlayTimeline(diffLabelName, 1);
		m_DiffAnimationLabels.Add(diffLabelName);

		m_IsAnimate = true;
		m_AnimationLoopRq = false;
	}

	public void PlayArmAppearAnimation()
	{
		ResetAnimationParameter();
		string mainLabelName = "平常";
		string diffLabelName = "腕タイプ_4";

		m_EmotePlayer.PlayTimeline(mainLabelName, 0);
		m_EmotePlayer.PlayTimeline(diffLabelName, 1);
		m_DiffAnimationLabels.Add(diffLabelName);

		m_IsAnimate = true;
		// The loop request is true, so when the diff label ends, the timelines reset and animating
		// stops instead of returning to a face.
		m_AnimationLoopRq = true;
	}
	
	public void PlayAngerAnimation()
	{
		ResetAnimationParameter();
		// Each of these emotion methods plays a fixed motion id for the viewed character with
		// isNoLoop true, so its last label is held.
		PlayAnimationByCharAnimeMaster(SVO.on_view_chara.chara_id, 6, true);
	}
	
	public void PlaySadAnimation()
	{
		ResetAnimationParameter();
		PlayAnimationByCharAnimeMaster(SVO.on_view_chara.chara_id, 16, true);
	}

	public void PlayPreasureAnimation()
	{
		ResetAnimationParameter();
		PlayAnimationByCharAnimeMaster(SVO.on_view_chara.chara_id, 5, true);
	}

	public void PlayShynessAnimation(int index)
	{
		ResetAnimationParameter();
		string mainLabelName = game_const_mast_Proxy.Get_string("EMOTE_SHYNESS_ANIM_MAIN_LABEL");
		string diffLabelName = game_const_mast_Proxy.Get_string("EMOTE_SHYNESS_ANIM_DIFF_LABEL");

		// The index is appended as two digits, e.g. 3 becomes "03".
		m_EmotePlayer.PlayTimeline(mainLabelName + index.ToString("D2"), 0);
		m_EmotePlayer.PlayTimeline(diffLabelName, 1);
		m_DiffAnimationLabels.Add(diffLabelName);

		m_IsAnimate = true;
		m_AnimationLoopRq = false;
	}

	/// <summary>
	/// モーションIDを指定してアニメーションを再生
	/// </summary>
	/// <param name="motionId"></param>
	public void PlayAnimationByMotionId(int motionId)
	{
		ResetAnimationParameter();
		PlayAnimationByCharAnimeMaster(SVO.on_view_chara.chara_id, motionId, true);
	}

	public void SetVisibleSword(bool visible)
	{
		// Plays the chosen label with flag 1 without touching the queue or m_IsAnimate.
		string DiffLabelName = string.Empty;
		if (visible)
		{
			DiffLabelName = game_const_mast_Proxy.Get_string("EMOTE_SWORD_VISIBLE_DIFF_LABEL");
		}
		else
		{
			DiffLabelName = game_const_mast_Proxy.Get_string("EMOTE_SWORD_INVISIBLE_DIFF_LABEL");
		}
		m_EmotePlayer.PlayTimeline(DiffLabelName, 1);
	}

	public void PlayAnimation(string mainAnimLabel, List<string> diffAnimLabel, bool isLoop = true)
	{
		// The caller's list is stored, not copied, and needs at least one label. A three-argument
		// call binds here rather than to the next overload, which is chosen only when its fourth
		// argument is written.
		ResetAnimationParameter();
		m_EmotePlayer.PlayTimeline(mainAnimLabel, 0);
		if (diffAnimLabel != null)
		{
			m_DiffAnimationLabels = diffAnimLabel;
			m_EmotePlayer.PlayTimeline(m_DiffAnimationLabels[0], 1);
		}
		m_IsAnimate = true;
		m_AnimationLoopRq = isLoop;
	}

	public void PlayAnimation(string mainAnimLabel, List<string> diffAnimLabel, bool isLoop = true , int animationFlag =0)
	{
		// Flag 0 does a full reset. Any other flag skips Pass and the reset timeline but still
		// empties the queue, then plays both labels with that flag.
		if (animationFlag == 0)
		{
			ResetAnimationParameter();
		}
		else
		{
			m_DiffAnimationLabels.Clear();
			m_PlayDiffAnimIndex = 0;
			m_AnimateElapseTime = 0.0f;
		}
		m_EmotePlayer.PlayTimeline(mainAnimLabel, animationFlag);
		if (diffAnimLabel != null)
		{
			m_DiffAnimationLabels = diffAnimLabel;
			m_EmotePlayer.PlayTimeline(m_DiffAnimationLabels[0], animationFlag);
		}
		m_IsAnimate = true;
		m_AnimationLoopRq = isLoop;
	}

	public void PlayAnimation(string mainAnimLabel, string diffAnimLabel = "", bool isLoop = true)
	{
		// Empty labels are skipped, so an empty diff leaves the queue empty and Update has nothing
		// to advance.
		ResetAnimationParameter();
		if (!String.IsNullOrEmpty(mainAnimLabel))
		{
			m_EmotePlayer.PlayTimeline(mainAnimLabel, 0);
		}
		if (!String.IsNullOrEmpty(diffAnimLabel))
		{
			m_EmotePlayer.PlayTimeline(diffAnimLabel, 1);
			m_DiffAnimationLabels.Add(diffAnimLabel);
		}

		m_IsAnimate = true;
		m_AnimationLoopRq = isLoop;
	}

	public void PlayAnimation(string sLabel,int iFlag, bool isLoop = true)
	{
		// Only flag 0 resets; other flags keep the current queue and add nothing to it.
		if (iFlag == 0)
		{
			ResetAnimationParameter();
		}
		m_EmotePlayer.PlayTimeline(sLabel, iFlag);
		m_IsAnimate = true;
		m_AnimationLoopRq = isLoop;
	}

	public void PlayAnimationByCharAnimeMaster(string chara_id, int motion_id, bool isNoLoop = false)
	{
		ResetAnimationParameter();
		chara_anime_mast_VO anim_mast = chara_anime_mast_Proxy.Get_chara_anim_mast_VO(chara_id, motion_id);
		PlayFaceAnimation(anim_mast);
		// The record's loop value replaces the loop request only when a record exists. isNoLoop
		// false leaves isNoChangeFace as it was.
		if (anim_mast != null) {
			m_AnimationLoopRq = anim_mast.loop;
		}
		if (isNoLoop) {
			this.isNoChangeFace = true;
		}
		m_IsAnimate = true;
	}

	public void PlayAnimation(string mainAnimLabel, List<string> diffAnimLabel, string returnAnimLabel, string returnAnimation, bool isNoLoop = false)
	{
		// When the queue ends with isNoLoop false, PlaySpecifiedAnimation shows returnAnimLabel
		// with returnAnimation. isNoLoop is stored as the loop request, so true resets and stops
		// instead. The first diff label is played with flag 0.
		m_IsSpecifiedFace = true;
		ResetAnimationParameter();
		if (!String.IsNullOrEmpty(mainAnimLabel))
		{
			m_EmotePlayer.PlayTimeline(mainAnimLabel, 0);
		}
		if (diffAnimLabel != null)
		{
			m_DiffAnimationLabels = diffAnimLabel;
			m_EmotePlayer.PlayTimeline(m_DiffAnimationLabels[0], 0);
		}
		m_IsAnimate = true;
		m_AnimationLoopRq = isNoLoop;

		m_SpecifiedFaceName = returnAnimLabel;
		m_SpecifiedAnimation = returnAnimation;
	}

	public string GetPlayingTimeLineName()
	{
		// Concatenates the labels of every playing timeline with no separator; returns empty when
		// none are playing.
		EmotePlayer.TimelineInfo[] timelineInfos = this.m_EmotePlayer.GetPlayingTimelineInfoList();
		string result = string.Empty;
		for (int i = 0; i < timelineInfos.Length; ++i)
		{
			result += timelineInfos[i].label;
		}

		return result;
	}

	/// <summary>
	/// タイムラインのラベルのリストを取得します
	/// 0:メイン1:diff
	/// </summary>
	/// <returns>The timeline labels.</returns>
	public List<string> GetTimelineLabels(int type)
	{
		// Type 0 copies the main labels and 1 the diff labels; any other value returns an empty
		// list.
		List<string> result = new List<string>();
		if (type == 0)
		{
			for (int i = 0; i < m_EmotePlayer.mainTimelineLabels.Length; ++i)
			{
				result.Add(m_EmotePlayer.mainTimelineLabels[i]);
			}
			
		}
		if (type == 1)
		{
			for (int i = 0; i < m_EmotePlayer.diffTimelineLabels.Length; ++i)
			{
				result.Add(m_EmotePlayer.diffTimelineLabels[i]);
			}
		}

		return result;
		
	}

	public void PlayerSetVariable(string label, float value ,float frameCount = 0.0f, float easing = 0.0f)
	{
		m_EmotePlayer.SetVariable(label, value, frameCount, easing);
	}

	/// <summary>
	/// 会話中のエモーション再生
	/// </summary>
	/// <param name="a_mouseSize">口の大きさ(正値)</param>
	/// <param name="a_talkSpan">口の動く間隔(正値</param>
	public void PlayTalkAnimation(float a_mouseSize, float a_talkSpan)
	{
		// The span is stored unchecked; UpdateTalkAnimation uses it both as the toggle interval in
		// seconds and as the frameCount passed to SetVariable.
		if (a_mouseSize < 0) { a_mouseSize = 0; }
		if (a_mouseSize > 5) { a_mouseSize = 5; }

		m_IsTalking = true;
		m_TalkMouseSize = a_mouseSize;
		m_TalkSpan = a_talkSpan;
	}

	/// <summary>
	/// 会話中のエモーション再生を終了
	/// </summary>
	public void StopTalkAnimation()
	{
		// Closes the mouth with zero frames and zero easing, then clears all talk state.
		PlayerSetVariable("face_talk", 0,0,0);
		m_TalkingTime = 0.0f;
		m_TalkSpan = 0.0f;
		m_TalkMouseSize = 0.0f;
		m_IsMouseOpen = false;
		m_IsTalking = false;
	}

	private void PlayFaceAnimation(chara_anime_mast_VO vo)
	{
		// A null record plays nothing. Empty labels and the literal text "null" are skipped.
		// action_name2 to action_name5 are only queued, to be played later by MoveNextAnimation.
		if (vo != null)
		{
			//表情
			m_EmotePlayer.PlayTimeline(vo.face_name, 0);
			//最初のTimeline（obの名前はaction_name1になっているけれどFaceの動作）
			if (!String.IsNullOrEmpty(vo.action_name1) && vo.action_name1 != "null")
			{
				m_EmotePlayer.PlayTimeline(vo.action_name1, 1); //表情差分は必須
				m_DiffAnimationLabels.Add(vo.action_name1);
			}
			if (!String.IsNullOrEmpty(vo.action_name2) && vo.action_name2 != "null")
			{
				m_DiffAnimationLabels.Add(vo.action_name2);
			}
			if (!String.IsNullOrEmpty(vo.action_name3) && vo.action_name3 != "null")
			{
				m_DiffAnimationLabels.Add(vo.action_name3);
			}
			if (!String.IsNullOrEmpty(vo.action_name4) && vo.action_name4 != "null")
			{
				m_DiffAnimationLabels.Add(vo.action_name4);
			}
			if (!String.IsNullOrEmpty(vo.action_name5) && vo.action_name5 != "null")
			{
				m_DiffAnimationLabels.Add(vo.action_name5);
			}
		}
	}

	public void UpdateTalkAnimation()
	{
		// The timer is zeroed before this call's delta is added. With a span of 0.1 and 0.033 s
		// frames, the mouth first opens on the fifth call and then toggles every fourth call.
		if (m_TalkingTime > m_TalkSpan)
		{
			if (!m_IsMouseOpen)
			{
				PlayerSetVariable("face_talk", m_TalkMouseSize, m_TalkSpan, 1);
				m_IsMouseOpen = true;
				m_TalkingTime = 0;
			}
			else
			{
				PlayerSetVariable("face_talk", 0, m_TalkSpan, 1);
				m_IsMouseOpen = false;
				m_TalkingTime = 0;
			}
		}

		m_TalkingTime += Time.deltaTime;
	}

	/// <summary>
	/// 外力を加えます 各パーツの移動量の決定
	/// </summary>
	/// <param name="normalizeVec">正規化された移動量(x, y)</param>
	public void SetOuterForce(Vector2 normalizeVec)
	{
		// A nonzero force sent while one is already active is stored but not sent, so the first
		// push lasts until Update's timeout. A zero force is always sent and clears m_IsForced.
		if(SVO.m_EmoteStepUpdate)
			return;

		m_OuterForce = normalizeVec;

		//同じ場合は何もしない処理
		if (m_IsForced && m_OuterForce != Vector2.zero)
		{
			return;
		}

		m_IsForced = m_OuterForce != Vector2.zero;

		m_EmotePlayer.SetOuterForce("bust", m_OuterForce.x, m_OuterForce.y, 0.0f, 0.0f);			// バスト
		m_EmotePlayer.SetOuterForce("hair", m_OuterForce.x, m_OuterForce.y, 0.0f, 0.0f);			// 髪
		m_EmotePlayer.SetOuterForce("parts", m_OuterForce.x, m_OuterForce.y, 0.0f, 0.0f);			// パーツ

		m_BaseDebug.LogFormat("OuterForce: {0}", m_OuterForce);
	}
	/// <summary>
	/// MeshRenderer色変え
	/// </summary>
	/// <param name="color"></param>
	public void SetColor(Color color)
	{
		m_Color = color;
		m_EmotePlayer.mainColor = m_Color;
	}

	/// <summary>
	/// エモーションを表示する
	/// </summary>
	public void Open()
	{
		m_EmotePlayer.gameObject.SetActive(true);
	}

	/// <summary>
	/// エモーションを非表示する
	/// </summary>
	public void Close()
	{
		m_EmotePlayer.gameObject.SetActive(false);
	}

	public void PlaySexAppealAnimation_Short1()
	{
		// Plays without a reset, so its label is appended to whatever is already queued; the
		// queued label differs from the one started with flag 1.
		m_EmotePlayer.PlayTimeline("お手入れ用01", 0);
		m_EmotePlayer.PlayTimeline("頬染表示", 1);
		m_DiffAnimationLabels.Add("お手入れ用A");

		m_AnimationLoopRq = true;
		this.isNoChangeFace = false;
		m_IsAnimate = true;
	}

	public void PlaySexAppealAnimation_Short2()
	{
		m_EmotePlayer.PlayTimeline("お手入れ用02", 0);
		m_EmotePlayer.PlayTimeline("頬染表示", 1);
		m_DiffAnimationLabels.Add("お手入れ用B");

		m_AnimationLoopRq = true;
		this.isNoChangeFace = false;
		m_IsAnimate = true;
	}

	public void PlaySexAppealAnimation_Long()
	{
		m_EmotePlayer.PlayTimeline("お手入れ用03", 0);
		m_EmotePlayer.PlayTimeline("頬染表示", 1);
		m_DiffAnimationLabels.Add("お手入れ用C");

		m_AnimationLoopRq = true;
		this.isNoChangeFace = false;
		m_IsAnimate = true;
	}
}
