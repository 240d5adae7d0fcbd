/*
 * Plays the start or end scene of a request with one mini character. Init returns any previous
 * figure, requests a new one and marks loading until it is placed under m_CharaParent in the stand
 * pose. OpenRq records the mode, and Update fires the matching open trigger once the Animator
 * rests in CloseLoop. While open, Update adds frame time and, after m_NextPoseStartSec, plays the
 * start pose with a delayed walking sound or the clear poses, then allows skipping. Clear poses
 * chain through FinishAnim until the pose index stops changing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// リクエスト実行画面演出制御
/// </summary>
public class RequestStartEndRenditionCtrl : MonoBehaviour
{
    private const float MINI_CHARA_SIZE = 0.6f; //ミニキャラクターサイズ

    [SerializeField]
    private Transform m_CharaParent;
    
    [SerializeField]
    private SimpleButtonCtrl m_SkipButton;

    [SerializeField]
    private float m_NextPoseStartSec = 0.8f;

    [SerializeField]
    private float SE_DELAY_TIME = 1.5f;

    //可変情報
    public bool m_IsOpen { get; private set; }
    /// <summary>
    /// Makes the pose switch happen once per Init.
    /// </summary>
    private bool m_IsNextPoseStarted = false;

    [SerializeField]
    private UnityEngine.UI.Image[] m_Images; //画像

    public const int MODE_START = 0;
    public const int MODE_END = 1;
    /// <summary>
    /// Holds MODE_START or MODE_END. OpenRq ignores any other value and keeps the previous mode.
    /// </summary>
    private int m_Mode;

    private Animator                                m_Animator;
    private bool                                    m_OpenRq;
    private bool                                    m_IsLoading;
    public bool IsLoading()
    {
        return m_IsLoading;
    }
    //ミニキャラクター
    private GameObject m_SpineGameObject;
    private SkeletonAnimation m_SkeletonAnim;

    //スキップ可能フラグ
    public bool m_IsSkippable { get; private set; }

    //クリアプロセス用情報
    private int m_ClearAnimIndex;

    private float m_AnimationCnt;

    //UniryFunction
    void Awake()
    {
        m_Animator = this.GetComponent<Animator>();
        m_IsLoading = false;
        m_IsOpen = false;
    }

    public void Init(string a_chara_id, System.Action a_skipcallback)
    {
        // m_IsLoading stays true until the character load callback finishes.
        m_IsLoading = true;
        m_AnimationCnt = 0;

        m_IsNextPoseStarted = false;

        // The previous figure is unhooked from FinishAnim and returned before a new one is
        // requested.
        if (m_SpineGameObject != null)
        {
            if (m_SkeletonAnim != null && m_SkeletonAnim.state != null)
            {
                m_SkeletonAnim.state.Complete -= FinishAnim;
            }
            if(MiniCharaManagerCtrl.Instance != null)
            {
                MiniCharaManagerCtrl.Instance.Return(m_SpineGameObject);
            }
            m_SpineGameObject = null;
        }

        // Skipping becomes possible again only once the next pose starts.
        m_IsSkippable = false;

        m_SkipButton.SetOnPointerClickCallback(a_skipcallback);

        ResourceUtil.LoadMiniChara(
            a_chara_id,
            delegate (GameObject obj)
            {
                Vector3 offsetPos = Vector3.zero;
                offsetPos.y = OutGameUtility.GetMiniCharaOffsetY(a_chara_id, MINI_CHARA_SIZE);

                m_SpineGameObject = obj;
                m_SpineGameObject.transform.SetParent(m_CharaParent, false);
                m_SpineGameObject.transform.localScale = new Vector3(MINI_CHARA_SIZE, MINI_CHARA_SIZE, 1.0f);
                m_SpineGameObject.transform.localPosition = offsetPos;
                // The UI layer with the FrontUI sorting layer and a fixed order keeps the figure
                // drawn among UI elements.
                m_SpineGameObject.layer = LayerMask.NameToLayer("UI");
                var meshRenderer = m_SpineGameObject.GetComponent<MeshRenderer>();
                meshRenderer.sortingLayerName = "FrontUI";
                meshRenderer.sortingOrder = OutGameConst.RequestStartEndRendition_CharaSortOrder;

                m_SkeletonAnim = obj.GetComponent<SkeletonAnimation>();
                m_SkeletonAnim.enabled = true;

                //StartサインPoseを完了させないといけないので
                //強制的に次のPoseを待機状態にしておく
                StandPose();

                // Loading ends only after the stand pose is set, so callers polling IsLoading see
                // a posed figure.
                m_IsLoading = false;
            }
        );
    }
    
    void OnDestroy()
    {
        //マスターデータから作成することはないので、
        //ここでMaterialの削除は行わない

        if (m_SpineGameObject != null)
        {
            if (m_SkeletonAnim != null && m_SkeletonAnim.state != null)
            {
                m_SkeletonAnim.state.Complete -= FinishAnim;
            }
            if (MiniCharaManagerCtrl.Instance != null)
            {
                MiniCharaManagerCtrl.Instance.Return(m_SpineGameObject);
            }
            m_SpineGameObject = null;
        }

        // Sprite references are cleared on each assigned image before the array slots are nulled.
        for (int i = 0; i < m_Images.Length; i++)
        {
            if (m_Images[i] != null)
            {
                m_Images[i].sprite = null;
                m_Images[i] = null;
            }
        }
    }
    void Update()
    {
        // The open trigger waits for a settled CloseLoop state.
        if(m_OpenRq == true && IsClose() == true)
        {
            Open();
            m_OpenRq = false;
        }
        if (m_IsOpen)
        {
            //次のモーションに移行する
            if(false == m_IsNextPoseStarted && m_NextPoseStartSec <= m_AnimationCnt)
            {
                if(m_Mode == MODE_START)
                {
                    SetStartPose();
                }
                else
                {
                    SetClearPose();
                }
            }
            m_AnimationCnt += Time.smoothDeltaTime;
        }
    }

    //OPEN-CLOSE
    //OPEN
    public void OpenRq(int mode)
    {
        //オープン完了前にクローズしないように対策
        m_OpenRq = true;
        // Sets the open request even for an invalid mode, which then opens with the previous mode.
        if (mode == MODE_START || mode == MODE_END)
        {
            m_Mode = mode;
        }
    }
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0)) return false;
        // Any settled state other than CloseLoop counts as open.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop") == false) return true;
        return false;
    }
    public void Open()
    {
        if(m_Mode == MODE_START)
        {
            m_Animator.SetTrigger("StartOpen");
        }
        else
        {
            m_Animator.SetTrigger("EndOpen");
        }
        m_IsOpen = true;
    }
    //CLOSE
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0)) return false;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
        {
            // As a side effect, reaching CloseLoop clears m_IsOpen, which stops the pose timer in
            // Update.
            m_IsOpen = false;
            return true;
        }
        return false;
    }

    public void ForceClose()
    {
        // Only sets the trigger. m_IsOpen clears later, when IsClose sees CloseLoop.
        m_Animator.SetTrigger("ForceClose");
    }

    //アニメーション
    /// <summary>
    /// 待機POSEへ
    /// </summary>
    private void StandPose()
    {
        if (m_SkeletonAnim == null || m_SkeletonAnim.state == null) return;
        // Plays once on track 0, and the next pose replaces it when the timer expires.
        m_SkeletonAnim.state.SetAnimation(0, "stand", false);
    }
    /// <summary>
    /// スタート用POSEへ
    /// </summary>
    private void SetStartPose()
    {
        if (m_SkeletonAnim == null || m_SkeletonAnim.state == null) return;
        m_SkeletonAnim.state.SetAnimation(0, "skill_magic", false);
        // Sound is scheduled by coroutine, so it plays SE_DELAY_TIME after the pose starts even if
        // the pose changes.
        StartCoroutine( PlayWalkingSE() );
        
        m_IsNextPoseStarted = true;

        //スキップできるようにする
        m_IsSkippable = true;
    }

    IEnumerator PlayWalkingSE()
    {
        yield return new WaitForSeconds(SE_DELAY_TIME);
        SA.m_SoundManagerCtrl.PlaySE(OutGameConst.requestWalkingSE,1f,1f);
        yield break;
    }

    /// <summary>
    /// クリア用POSEへ
    /// </summary>
    private void SetClearPose()
    {
        if (m_SkeletonAnim == null || m_SkeletonAnim.state == null) return;
        // GetClearPoseName can change m_ClearAnimIndex through ref. The index is kept between runs
        // and is not reset by Init.
        string clearPoseName = MiniCharaClearPoseCtrl.GetClearPoseName(m_SkeletonAnim, ref m_ClearAnimIndex);
        m_SkeletonAnim.state.SetAnimation(0, clearPoseName, false);
        // The handler is removed before it is added, so repeated clear runs on the
        // same figure keep a single handler.
        m_SkeletonAnim.state.Complete -= FinishAnim;
        m_SkeletonAnim.state.Complete += FinishAnim;

        m_IsNextPoseStarted = true;

        //スキップできるようにする
        m_IsSkippable = true;
    }

    /// <summary>
    /// Pose終了時
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="loopcount"></param>
    private void FinishAnim(Spine.AnimationState state, int trackIndex, int loopcount)
    {
        if (m_SkeletonAnim == null || m_SkeletonAnim.state == null) return;
        int oldIndex = m_ClearAnimIndex;
        string clearPoseName = MiniCharaClearPoseCtrl.GetClearPoseName(m_SkeletonAnim, ref m_ClearAnimIndex);
        // An unchanged index means there is no further pose, so that pose loops. Otherwise the
        // next pose plays once, and its completion calls this handler again.
        if (oldIndex == m_ClearAnimIndex)
        {
            m_SkeletonAnim.state.SetAnimation(0, clearPoseName, true);
        }
        else
        {
            m_SkeletonAnim.state.SetAnimation(0, clearPoseName, false);
        }
    }
}
