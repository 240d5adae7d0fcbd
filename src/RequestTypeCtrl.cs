/*
 * Shows one request type as a clickable entry. Make records the type id, points the button at
 * OnClick, and fills the name and description from the first matching SVO.request_types entry. If
 * a texture is given, Make turns it into the image sprite. OnClick passes the stored id to the
 * callback set by SetOnTypeClickCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequestTypeCtrl : MonoBehaviour
{
    [SerializeField]
    public SlideContentCtrl m_SlideCtrl;

    [SerializeField]
    private ButtonCtrl m_TypeButton;

    [SerializeField]
    private Image m_TypeImage;

    [SerializeField]
    private Text m_NameText;

    [SerializeField]
    private Text m_DescText;

    private System.Action<string> m_OnTypeClickCallback;
    
    public string m_TypeId { get; private set; }

	
    /*--------------------------------------------------------------
     *  Private/Protected Method
    --------------------------------------------------------------*/
    /// <summary>
    /// 全てのGameObject,GameObjectにアタッチされたCtrlを破棄する
    /// </summary>
    private void AllDestroyGameObjectAndCtrl()
    {
        //画像がnull参照にならないようにする
        m_TypeImage.sprite = null;
    }
    void OnDestroy()
    {
        AllDestroyGameObjectAndCtrl();
    }

    /*--------------------------------------------------------------
     *  Public Method
    --------------------------------------------------------------*/

    public void Make(int a_Index, string request_type_id, Texture2D typeImage = null)
    {
        this.m_TypeId = request_type_id;
        m_TypeButton.SetOnPointerClickCallback(OnClick);

        RequestTypeVO requestType = null;
        // Uses the first entry with a matching id. If none matches, the name and description keep
        // their previous text.
        for (int i = 0; i < SVO.request_types.Count; i++)
        {
            if(SVO.request_types[i].request_type_id == request_type_id)
            {
                requestType = SVO.request_types[i];
                break;
            }
        }

        if (requestType!=null)
        {
            m_NameText.text = requestType.m_request_type_mast_VO.request_type_name;
            m_DescText.text = requestType.m_request_type_mast_VO.request_type_desc;
        }


        if (typeImage != null)
        {
            // The sprite covers the whole texture with its pivot at the bottom-left corner, and a
            // new Sprite is created on every call.
            Sprite temp = Sprite.Create(typeImage, new Rect(0f, 0f, typeImage.width, typeImage.height), Vector2.zero);
            m_TypeImage.sprite = temp;
            // Resizes the image to the texture's pixel size.
            m_TypeImage.SetNativeSize();
            m_TypeImage.enabled = true;
        }
    }

    public void SetOnTypeClickCallback(System.Action<string> a_OnTypeClickCallback)
    {
        m_OnTypeClickCallback = a_OnTypeClickCallback;
    }

    //-----------------------------------
    //ボタン処理
    public void OnClick()
    {
        // Throws NullReferenceException if SetOnTypeClickCallback was never called.
        m_OnTypeClickCallback(m_TypeId);
    }
}
