/*
 * Builds and runs a list of request slots, one per entry in SVO.request_slots. MakeRq empties the
 * list, and Update then moves a state machine forward over later frames. It creates a
 * RequestSlotCharacter per slot and starts mini character loads for occupied slots. It waits for
 * those loads and for the type textures requested by LoadTypeImage, then clones one
 * RequestSlotCtrl per slot and wires it to the stored callbacks. It reaches END once every slot
 * reports loaded. Open and close requests are queued and applied by Update once the Animator
 * settles, while slide contents are prepared as soon as the request is made.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ionic.Zip;

public class RequestSlotListCtrl : MonoBehaviour
{
    /// <summary>
    /// Name of the first layer in a run of consecutive layers. A character shown in slot i goes on
    /// this layer's number plus i, so slot 0 uses this layer and slot 2 the layer two numbers above
    /// it.
    /// </summary>
    private static readonly string SPINE_BASE_LAYER_NAME = "SPCamera00";

    private const float FADE_PER_SEC = 2.0f;
    /// <summary>
    /// The scale is applied to x and y of each loaded character and is also passed when its
    /// vertical offset is computed.
    /// </summary>
    private const float MINI_CHARA_SIZE = 0.6f; //ミニキャラクターサイズ

    //可変情報
    private ContentMakeState       m_State;


    [SerializeField]
    private RectTransform   m_ContentRoot;
    [SerializeField]
    private GameObject      m_RequestSlotObject;
    /// <summary>
    /// One control per slot, in slot order. MakeSlotCtrls fills it and Clear destroys its objects.
    /// </summary>
    private List<RequestSlotCtrl>   m_RequestSlotCtrls = new List<RequestSlotCtrl>();
    /// <summary>
    /// One entry per slot, in slot order, including locked and empty slots whose entry holds no
    /// character. Index i therefore matches slot i when the slot controls are created.
    /// </summary>
    private List<RequestSlotCharacter> m_SlotCharacters = new List<RequestSlotCharacter>();

    private Animator                                m_Animator;
    private bool                                    m_OpenRq;
    private bool                                    m_CloseRq;

    /// <summary>
    /// Delegates are copied into the slots only inside MakeSlotCtrls, so replacing one after a
    /// build does not reach slots that already exist.
    /// </summary>
    private System.Action<int> m_ContentClickCallback;
    private System.Action<long> m_AbortButtonClickCallback;
    private System.Action<long> m_TimeReductionButtonClickCallback;

    /// <summary>
    /// Keys are texture names, but slots look textures up by request_type_id, so each texture's
    /// name must equal its type id. A missing key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Texture2D> m_TypeImages = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Holds only the non-null slide controls of the created slots, so a position in this list can
    /// differ from the slot index.
    /// </summary>
    private List<SlideContentCtrl> m_SlideContents = new List<SlideContentCtrl>();

    /// <summary>
    /// True from LoadTypeImage until one texture per master type has arrived. It starts false, so
    /// without LoadTypeImage the build does not wait for textures.
    /// </summary>
    public bool m_IsLoadingTypeImages { get; private set; }

    //Property

    public bool m_IsCompleteSlide
    {
        // True only when every slide reports finished. An empty list also yields true.
        get
        {
            foreach (SlideContentCtrl i_Content in m_SlideContents)
            {
                if (false == i_Content.IsFInish())
                {
                    return false;
                }
            }

            return true;
        }
    }
    /*--------------------------------------------------------------
     *  Private/Protected Method
    --------------------------------------------------------------*/
    //=================================================
    //
    //	Monobehaviour MessageList
    //
    //=================================================
    //--------------------------------------------------------------
    //  バッファの生成等初回のみ行います///////////////////
    //  １回のみ通ります                                 //
    //--------------------------------------------------------------
    void Awake()
    {
        // Animator whose layer 0 states are checked by IsOpen and IsClose.
        m_Animator = this.GetComponent<Animator>();
    }

    /// <summary>
    /// 全てのGameObject,GameObjectにアタッチされたCtrlを破棄する
    /// </summary>
    private void AllDestroyGameObjectAndCtrl()
    {
        // Clear destroys slot objects and returns characters before the textures and prefab
        // reference are dropped.
        Clear();

        m_TypeImages.Clear();
        // With the prefab gone, any later build would go straight to END without slots.
        m_RequestSlotObject = null;
    }
    void OnDestroy()
    {
        AllDestroyGameObjectAndCtrl();
    }
    /*--------------------------------------------------------------
     *  Public Method
    --------------------------------------------------------------*/
    public void SetSlotClickCallback(System.Action<int> callback)
    {
        m_ContentClickCallback = callback;
    }
    public void SetAbortButtonClickCallback(System.Action<long> callback)
    {
        m_AbortButtonClickCallback = callback;
    }
    public void SetTimeRedctionButtonClickCallback(System.Action<long> callback)
    {
        m_TimeReductionButtonClickCallback = callback;
    }
    //----------------------------------
    //Request情報を削除
    private void Clear()
    {
        // The slide entries are components on the slot objects, so the list is emptied before
        // those objects are destroyed below.
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i] = null;
        }
        m_SlideContents.Clear();
        for (int i = 0; i < m_RequestSlotCtrls.Count; i++)
        {
            // Unity defers Destroy until the end of the current frame.
            Destroy(m_RequestSlotCtrls[i].gameObject);
            m_RequestSlotCtrls[i] = null;
        }
        m_RequestSlotCtrls.Clear();
        for (int i = 0; i < m_SlotCharacters.Count; i++)
        {
            // Returns any loaded character object to MiniCharaManagerCtrl.
            m_SlotCharacters[i].Clear();
            m_SlotCharacters[i] = null;
        }
        m_SlotCharacters.Clear();
        // NONE leaves Update idle until MakeRq sets START.
        m_State = ContentMakeState.NONE;
    }

    public void LoadTypeImage()
    {
        // One load is started per type in the master list, and LoadCompleteCallback counts the
        // results back.
        m_IsLoadingTypeImages = true;
        for (int i = 0; i < request_type_mast_Proxy.m_request_type_mast_VOs.elements.Count; i++)
        {
            ResourceUtil.LoadRequestTypeImageInSlot(request_type_mast_Proxy.m_request_type_mast_VOs.elements[i].request_type_id, LoadCompleteCallback);
        }
    }

    private void LoadCompleteCallback(Texture2D tex)
    {
        // Add throws ArgumentException on a name already present, which happens if LoadTypeImage
        // runs again while the earlier textures are still stored.
        m_TypeImages.Add(tex.name, tex);

        // Completion is judged by count: with 4 types, the flag clears when the fourth texture
        // arrives.
        if (m_TypeImages.Count == request_type_mast_Proxy.m_request_type_mast_VOs.elements.Count)
        {
            m_IsLoadingTypeImages = false;
        }
    }

    //----------------------------------
    //更新メソッド
    void Update()
    {
        //リクエストによるオープン
        if (m_OpenRq && IsClose())
        {
            // The open trigger fires only once the frame rests in FrameOutLoop, so a request made
            // mid-animation waits for later frames.
            Open();
            m_OpenRq = false;
        }

        //リクエストによるクローズ
        if (m_CloseRq && IsOpen())
        {
            Close();
            m_CloseRq = false;
        }

        //----------------------------------
        //ロード状態による処理
        if (m_State == ContentMakeState.START)
        {
            // START lasts one frame, because LoadRequestCharacter sets CHARA_MAKING before
            // returning.
            LoadRequestCharacter();
        }
        else if (m_State == ContentMakeState.CHARA_MAKING)
        {
            //スパインキャラの制作完了を待つ
            for (int i = 0; i < m_SlotCharacters.Count; i++)
            {
                // This return leaves Update entirely, so the remaining checks wait for a later
                // frame. The open and close handling above still runs every frame.
                if (false == m_SlotCharacters[i].IsCompletedLoad())
                {
                    return;
                }
            }

            // Slot creation also needs the type textures, because occupied slots look them up by
            // type id.
            if (false == m_IsLoadingTypeImages)
            {
                //リソースのロードを行う
                LoadContentResource();
            }
        }
        else if (m_State == ContentMakeState.CONTENT_MAKING)
        {
            //ロード完了を待つ
            for (int i = 0; i < m_RequestSlotCtrls.Count; i++)
            {
                // Waits until every created slot reports its own loading done.
                if (false == m_RequestSlotCtrls[i].IsLoadCompleted())
                {
                    return;
                }
            }
            m_State = ContentMakeState.END;
        }
    }

    //----------------------------------
    //リクエスト情報生成制御メソッド
    //---------------------------------
    /// <summary>
    /// リクエストの情報を生成する
    /// 生成結果は非同期の為、生成完了かは別メソッドで行う
    /// </summary>
    public void MakeRq()
    {
        // Clear runs first so a rebuild starts from empty lists. The work itself happens in
        // Update, and callers poll IsMakingContent and IsCompletedMakingContent.
        Clear();

        m_State = ContentMakeState.START;
    }

    //リクエストの情報を生成中か判定
    public bool IsMakingContent()
    {
        return (m_State == ContentMakeState.START || m_State == ContentMakeState.CHARA_MAKING || m_State == ContentMakeState.CONTENT_MAKING);
    }

    //----------------------------------
    //リクエスト情報生成判定メソッド
    //---------------------------------
    //リクエストの情報生成が完了したか判定
    public bool IsCompletedMakingContent()
    {
        // Also true when the build ended early because the slot prefab was missing.
        return (m_State == ContentMakeState.END);
    }

    //--------------------------------------------
    /// <summary>
    /// キャラクターのロードを行う
    /// </summary>
    private void LoadRequestCharacter()
    {
        //すでに作成中 or 作成完了ならば処理をスキップ
        if (m_State == ContentMakeState.CHARA_MAKING || m_State == ContentMakeState.END) return;
        MakeRequestCharacter();
    }
    private void MakeRequestCharacter()
    {
        // Characters are created in slot order, so m_SlotCharacters[i] belongs to slot i when
        // slots are built.
        for (int i = 0; i < SVO.request_slots.Count; i++)
        {
            RequestSlotCharacter chara = new RequestSlotCharacter();
            // The camera index must be set before LoadSpine, which does nothing while the index is
            // negative.
            chara.SetCameraIndex(i);
            if (!(SVO.request_slots[i].status == RequestSlotVO.STATUS_UNRELEASED ||
                SVO.request_slots[i].status == RequestSlotVO.STATUS_EMPTY))
            {
                // Only occupied slots load a character. Locked and empty slots keep an entry that
                // already counts as loaded.
                chara.LoadSpine(SVO.request_slots[i].chara_id);
            }
            m_SlotCharacters.Add(chara);
        }
        
        m_State = ContentMakeState.CHARA_MAKING;
    }

    //--------------------------------------------
    private void LoadContentResource()
    {
        //すでに作成中 or 作成完了の場合は処理をスキップ
        if (m_State == ContentMakeState.CONTENT_MAKING || m_State == ContentMakeState.END)
        {
            return;
        }

        //リソースの読み込みに失敗している場合は終了
        if (m_RequestSlotObject == null)
        {
            // Ends the build with no slots created.
            m_State = ContentMakeState.END;
            return;
        }
        MakeSlotCtrls();
    }
    /// <summary>
    /// スロットの制御ゲームオブジェクト群を生成し初期化を行う
    /// </summary>
    private void MakeSlotCtrls()
    {
        for (int i = 0; i < SVO.request_slots.Count; i++) {
            GameObject slotObj = Instantiate(m_RequestSlotObject);
            //Contentにリンク付け
            slotObj.transform.SetParent(m_ContentRoot, false);

            //スロット制御スクリプト情報
            RequestSlotCtrl slotCtrl = slotObj.GetComponent<RequestSlotCtrl>();

            // Locked and empty slots get the short Init with no image or character. Of these, only
            // empty slots receive the click callback.
            if (SVO.request_slots[i].status == RequestSlotVO.STATUS_UNRELEASED
              || SVO.request_slots[i].status == RequestSlotVO.STATUS_EMPTY)
            {
                slotCtrl.Init(i, SVO.request_slots[i]);
                if (SVO.request_slots[i].status == RequestSlotVO.STATUS_EMPTY)
                {
                    slotCtrl.SetFreeSlotClickCallback(m_ContentClickCallback);
                }
            }
            else
            {
                // Occupied slots need the type texture and the character created at the same index
                // i.
                slotCtrl.Init(i, SVO.request_slots[i], m_TypeImages[SVO.request_slots[i].request_type_id], m_SlotCharacters[i].SpineAnim);
                slotCtrl.SetBusySlotClickCallback(m_ContentClickCallback);
                slotCtrl.SetAbortButtonClickCallback(m_AbortButtonClickCallback);
                slotCtrl.SetTimeRedctionButtonClickCallback(m_TimeReductionButtonClickCallback);
            }
            m_RequestSlotCtrls.Add(slotCtrl);

            //スライドコントロール格納
            SlideContentCtrl slideCtrl = m_RequestSlotCtrls[i].slideCtrl;
            if(slideCtrl != null)
                m_SlideContents.Add(slideCtrl);
        }

        //次状態へ遷移
        m_State = ContentMakeState.CONTENT_MAKING;
    }


    //UI情報更新
    //----------------------------------
    public void UpdateView()
    {
        // Loops over the created controls and reads SVO.request_slots at the same index, so the
        // slot list must hold at least as many entries as at build time.
        for (int i = 0; i < m_RequestSlotCtrls.Count; i++)
        {
            if (SVO.request_slots[i].status == RequestSlotVO.STATUS_UNRELEASED ||
                SVO.request_slots[i].status == RequestSlotVO.STATUS_EMPTY)
            {
                // A slot that became free returns its character. The cleared CharaId then matches
                // no later search.
                m_SlotCharacters[i].Clear();
                m_RequestSlotCtrls[i].UpdateView(SVO.request_slots[i]);
            }
            else
            {
                RequestSlotCharacter chara = new RequestSlotCharacter();
                // Searches every character by chara id, since a character can now sit in a
                // different slot, and the last match wins. If nothing matches, the new empty
                // character is used and passes a null SpineAnim.
                for (int j = 0; j < m_SlotCharacters.Count; j++)
                {
                    if (m_SlotCharacters[j].CharaId == SVO.request_slots[i].chara_id)
                    {
                        chara = m_SlotCharacters[j];
                    }
                }

                // Moves the found character to this slot's layer. For example, slot 2 gets the
                // base layer number plus 2.
                chara.SetCameraIndex(i);
                m_RequestSlotCtrls[i].UpdateView(SVO.request_slots[i], m_TypeImages[SVO.request_slots[i].request_type_id], chara.SpineAnim);
            }
        }
    }

    ///////////////OPEN-CLOSE////////
    //OPEN
    public void OpenRq()
    {
        //オープン完了前にクローズしないように対策
        m_OpenRq = true;
        m_CloseRq = false;
        // Slides are prepared now, while the FrameIn trigger waits in Update for the closed state.
        SlideInSetUp();
    }
    public bool IsOpen()
    {
        // Counts as open only when settled in FrameInLoop. During a transition the frame is
        // neither open nor closed.
        if (m_Animator.IsInTransition(0)) return false;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop")) return true;
        return false;
    }
    public void Open()
    {
        m_Animator.SetTrigger("FrameIn");
        StartSlide();
    }
    //CLOSE
    public void CloseRq()
    {
        //クローズ完了前にオープンしないように対策
        m_OpenRq = false;
        m_CloseRq = true;
        // Slides are prepared for leaving now, while the FrameOut trigger waits in Update for the
        // open state.
        SlideOutSetUp();
    }
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0)) return false;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop")) return true;
        return false;
    }
    public void Close()
    {
        m_Animator.SetTrigger("FrameOut");
        StartSlide();
    }

    //アニメーションの開始
    public void StartSlide()
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i].OnStartSlide();
        }
    }

    //スライド時間を強制的に設定する
    public void SetSlideTime(float a_Time)
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            // Passes the same time to every slide.
            m_SlideContents[i].SetTime(a_Time);
        }
    }

    private void SlideInSetUp()
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            // Each slide receives its position in m_SlideContents, not its slot index.
            m_SlideContents[i].SlideInSetUp(i);
        }
    }

    private void SlideOutSetUp()
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i].SlideOutSetUp(i);
        }
    }

    private enum ContentMakeState
    {
        NONE,
        START,
        CHARA_MAKING,
        CONTENT_MAKING,
        END,
    }

    /// <summary>
    /// Holds one slot's mini character and places it on the layer for its camera index. It starts
    /// with an index of -1 and counts as loaded until LoadSpine begins a load.
    /// </summary>
    private class RequestSlotCharacter
    {
        private GameObject m_SpineObject;
        private SkeletonAnimation m_SpineAnim;
        private int m_CameraIndex = -1;
        /// <summary>
        /// Starts true so that a slot which never loads does not hold up the build.
        /// </summary>
        private bool m_IsCompletedLoad = true;

        // Get,Set
        public SkeletonAnimation SpineAnim { get { return m_SpineAnim; } }
        public string CharaId { get; private set; }

        public void SetCameraIndex(int cameraId)
        {
            m_CameraIndex = cameraId;
            if (m_SpineObject != null)
            {
                // If the object has not arrived yet, the load callback applies the layer from the
                // stored index instead.
                m_SpineObject.layer = LayerMask.NameToLayer(SPINE_BASE_LAYER_NAME) + m_CameraIndex;
            }
        }

        public bool IsCompletedLoad()
        {
            return m_IsCompletedLoad;
        }

        public void LoadSpine(string charaId)
        {
            // With no index set, nothing loads and the entry stays marked as loaded.
            if (m_CameraIndex < 0)
                return;

            m_IsCompletedLoad = false;
            this.CharaId = charaId;

            ResourceUtil.LoadMiniChara(
                CharaId,
                delegate (GameObject obj)
                {
                    Vector3 offsetPos = Vector3.zero;
                    offsetPos.y = OutGameUtility.GetMiniCharaOffsetY(charaId, MINI_CHARA_SIZE);
                    
                    m_SpineObject = obj;
                    m_SpineObject.layer = LayerMask.NameToLayer(SPINE_BASE_LAYER_NAME) + m_CameraIndex;
                    // The object is detached to the scene root, so the local position set below is
                    // effectively a world position.
                    m_SpineObject.transform.SetParent(null, false);
                    m_SpineObject.transform.localScale = new Vector3(MINI_CHARA_SIZE, MINI_CHARA_SIZE, 1.0f);
                    m_SpineObject.transform.localPosition = offsetPos;

                    m_SpineAnim = m_SpineObject.GetComponent<SkeletonAnimation>();
                    m_IsCompletedLoad = true;
                }
            );
        }

        public void Clear()
        {
            // Resetting the index makes LoadSpine do nothing until SetCameraIndex runs again.
            m_CameraIndex = -1;
            CharaId = string.Empty;
            // The object is returned only while the manager exists, but the references are dropped
            // either way.
            if (MiniCharaManagerCtrl.Instance != null)
            {
                MiniCharaManagerCtrl.Instance.Return(m_SpineObject);
            }
            m_SpineObject = null;
            m_SpineAnim = null;
        }
    }
}
