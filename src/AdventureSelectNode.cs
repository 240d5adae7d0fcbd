/*
 * Drives one choice button, which shrinks and tints its image while pressed and restores its look
 * on release or click. On click it forwards the index it was given to a stored callback. Awake
 * records the image's starting colour so that release can return to it. SetInteractive turns all
 * three pointer handlers off or on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class AdventureSelectNode : MonoBehaviour
                                  ,IPointerClickHandler
                                  ,IPointerDownHandler 
                                  ,IPointerUpHandler
{
    [ SerializeField ]
    public  int	         _iCaseNo;
    [ SerializeField ]
    public  Text         _txtName;

    [ SerializeField ]
    private RectTransform    m_RectTransform;
    [ SerializeField ]
    private Image            m_Image;
    
    private Action<int>      m_OnPointerClickCallback = null;
    private int              m_OnPointerClickNumber;
    private bool             m_Interactive;

    [SerializeField]
    private Color            m_DownColor = new Color(220f/255f,220f/255f,220f/255f,1f);
    private Color            m_OrgColor  = new Color(1f,1f,1f,1f);
    private Vector3          m_NormalScale = new Vector3(1f,1f,1f);
    /// <summary>
    /// A pressed button shrinks to 95% of its normal size.
    /// </summary>
    private Vector3          m_DownScale = new Vector3(0.95f,0.95f,0.95f);


    private void OnDestroy()
    {
        if (m_Image != null)
        {
            m_Image.sprite = null;
        }
    }

    private void Awake()
    {
        // The restore colour is copied here so that it matches the tint the image was authored
        // with rather than plain white.
        m_OrgColor.r = m_Image.color.r;
        m_OrgColor.g = m_Image.color.g;
        m_OrgColor.b = m_Image.color.b;
        m_OrgColor.a = m_Image.color.a;
        m_Interactive = true;

    }

    public void SetOnPointerClickCallback(Action<int> a_OnPointerClickCallback,int iSelectNo)
    {
        m_OnPointerClickCallback = a_OnPointerClickCallback;
        
        m_OnPointerClickNumber = iSelectNo;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Interactive == false) return;

        // The look is reset before the callback runs, because the selection controller's callback
        // destroys this node.
        m_RectTransform.localScale = m_NormalScale;
        m_Image.color = m_OrgColor;
        
        if(null != m_OnPointerClickCallback)           
            m_OnPointerClickCallback( m_OnPointerClickNumber );
    }
  
    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_Interactive == false) return;

        m_RectTransform.localScale = m_DownScale;
        m_Image.color = m_DownColor;
        
    }
  
    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_Interactive == false) return;
        
        m_RectTransform.localScale = m_NormalScale;
        m_Image.color = m_OrgColor;
    }
    
    public void SetImageSprite(Sprite newSpt)
    {
        m_Image.sprite = null;
        // sprite設定
        m_Image.sprite = newSpt;
    }

    public void SetInteractive(bool value)
    {
        m_Interactive = value;
    }



}
