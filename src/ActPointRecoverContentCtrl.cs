/*
 * Fills one scroll row for an item and keeps its stock display current. Init reads the item's name
 * and description from the item master. It hides the icon image, shows the loading image, and gets
 * a pooled icon controller that it keeps across later Init calls. It initializes that controller
 * with an icon type picked from the master's icon_type and wires the row button to hand the row
 * and its item id back to the caller. UpdateStock, which needs the item set by Init, dims the row
 * and disables its button when the owned count is zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PU[r[ZXgbNp Content
/// </summary>
public class ActPointRecoverContentCtrl:MonoBehaviour
{
	#region InspectorFields

	[SerializeField]
	private Image m_ImageIcon			= null;				// PACR

	[SerializeField]
	private Image m_ImageLoadIcon		= null;				// C[SACR

	[SerializeField]
	private Text m_TextItemName			= null;				// ACefL[g[

	[SerializeField]
	private Text m_TextItemDescription	= null;				// ACERg[

	[SerializeField]
	private Text m_TextItemOwnParam		= null;				// ACRe[

	[SerializeField]
	private Text m_TextItemOwnValue		= null;				// ACRe[

	[SerializeField]
	private ButtonCtrl m_ButtonContent		= null;			// eZbgiDIRj

	[SerializeField]
	private GameObject m_ObjectDisable		= null;			// Newi0oCSpoC[j

	/// <summary>
	/// Parent transform under which the pooled icon is requested, both in Init and in
	/// SwitchItemIconActive.
	/// </summary>
	[SerializeField]
	private Transform	m_PoolIconParentTransform	= null;	// vCAC}pIuWFNg

	#endregion

	#region lvZۗ

	/// <summary>
	/// Held across Init calls, so a recycled row reinitializes the same pooled icon instead of
	/// requesting another.
	/// </summary>
	private cItemIconController				m_PoolIconCtrl			= null;		// vCACR\[X
	/// <summary>
	/// Set by Init; the button click passes this row and the item id through it.
	/// </summary>
	private Action<ActPointRecoverContentCtrl, string>	m_CallbackContent		= null;		// eZbgR[obN
	private ItemVO							m_ItemVo				= null;		// ACf[^

	#endregion


	/// <summary>
	/// Drops the sprite reference from the icon image when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if( m_ImageIcon != null )
		{// eNX`JOif
			m_ImageIcon.sprite	= null;
		}
	}


	/// <summary>
	/// m
	/// </summary>
	public void Init( ItemVO itemVo, Action<ActPointRecoverContentCtrl, string > callbackContent )
	{
		m_ItemVo			= itemVo;
		m_CallbackContent	= callbackContent;

		// eLXg
		m_TextItemName.text			= item_mast_Proxy.GetItemMasterFromID( m_ItemVo.item_id ).name;		// ACefL[g[
		m_TextItemDescription.text	= item_mast_Proxy.GetItemMasterFromID( m_ItemVo.item_id ).description;	// ACERg[

		// AC
		m_ImageIcon.gameObject.SetActive( false );

		// [hCON
		m_ImageLoadIcon.gameObject.SetActive( true );

		// ACO
		{
			// Defaults to 3 when icon_type matches none of the four constants below; for example,
			// a background item gets 6 and a consumable gets 7.
			int		iconType	= 3;

			item_mast_VO	itemMasterVo	= item_mast_Proxy.GetItemMasterFromID( m_ItemVo.item_id );

			if( itemMasterVo.icon_type == OutGameConst.item_icon_costume )
			{
				iconType	= 5;
			}
			else if( itemMasterVo.icon_type == OutGameConst.item_icon_bg )
			{
				iconType	= 6;
			}
			else if( itemMasterVo.icon_type == OutGameConst.item_icon_gift )
			{
				iconType	= 4;
			}
			else if( itemMasterVo.icon_type == OutGameConst.item_icon_consume )
			{
				iconType	= 7;
			}
			
			// Only the first Init requests from the pool; a null result leaves the icon
			// uninitialized and unscaled. When loading finishes, the icon is shown through
			// SwitchItemIconActive(true).
			if( m_PoolIconCtrl == null )
			{
				m_PoolIconCtrl	= SA.m_ItemIconPoolCtrl.Request( m_PoolIconParentTransform );
				
				if( m_PoolIconCtrl != null )
				{
					m_PoolIconCtrl.Initialize( iconType, m_ItemVo.item_id, () => { SwitchItemIconActive( true ); } );
				}
			}
			else
			{// \[X͊ɎtĂ
				m_PoolIconCtrl.Initialize( iconType, m_ItemVo.item_id, () => { SwitchItemIconActive( true ); } );
			}

			// Skipped when the pool request returned null.
			if( m_PoolIconCtrl != null )
			{
				// Scale is set again on every Init, including reused icons.
				m_PoolIconCtrl.transform.localScale	= Vector3.one * 0.7f;
			}
		}

		// eݒ
		m_ButtonContent.SetOnPointerClickCallback( () => { m_CallbackContent( this, m_ItemVo.item_id ); }, null);

		// Runs after the button is wired so that the zero-stock state also disables a recycled
		// row's button.
		UpdateStock();
	}

	// ACON\ύX
	public void SwitchItemIconActive( bool active )
	{
		// Requests a controller lazily if this is called before Init has obtained one.
		if( m_PoolIconCtrl == null )
		{// L[v
			m_PoolIconCtrl	= SA.m_ItemIconPoolCtrl.Request( m_PoolIconParentTransform );
		}
		
		m_PoolIconCtrl.SwitchItemIconActive( active );
	}


	/// <summary>
	/// fX`[ViXV
	/// </summary>
	public void UpdateStock()
	{
		m_TextItemOwnParam.text	= text_mast_Proxy.Get_string( "ACT_RECOVER_DIALOG_OWN_TEXT" );
		m_TextItemOwnValue.text	= m_ItemVo.cnt.ToString();
		m_TextItemOwnValue.color = Color.white;

		// A count of zero marks the row unavailable: red count text, the disable overlay shown,
		// the button component off, and the icon set to its disabled color.
		bool	selected	= m_ItemVo.cnt != 0;

		if( !selected )
		{
			m_TextItemOwnValue.color = Color.red;
		}

		m_ObjectDisable.SetActive( !selected );	// Desabled
		m_ButtonContent.enabled	= selected;	// {^
		if( m_PoolIconCtrl != null )
		{
			m_PoolIconCtrl.SetDisabledColor( !selected );
		}
	}

}
