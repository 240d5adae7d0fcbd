/*
 * Shows one gift item from the player's item list as a pooled icon, tappable only while the owned
 * count is above zero. Make must run first, because it caches the item record, borrows the icon
 * and wires the button that the other methods use.
 */
using UnityEngine;
using System;

public class cCharacterGiftIconCtrl : MonoBehaviour
{
	[SerializeField]
	private Transform m_Transform;		// アイコンを格納するTransform
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;	// 所持数が0だった場合のアイコンタップ無効化用のスクリプト
	[SerializeField]
	private GameObject m_MaxCountObject;	// 所持数が99以上の場合にtextに99と表示させるためのオブジェクト

	private cItemIconController m_Icon;	

	public bool m_IsLoadComplete { get; private set; }

	public ItemVO m_ItemVo;	// プレゼントアイテムの情報取得用

	// プレゼントアイテムのID
	private string m_ItemId;


	// 終了時の後始末
	private void OnDestroy()
	{
		if( m_Icon != null && SA.m_ItemIconPoolCtrl != null )
		{
			SA.m_ItemIconPoolCtrl.Return( m_Icon );
			m_Icon = null;
		}
	}

	/// <summary>
	/// プレゼントアイテム選択時のアイコン作成
	/// </summary>
	public void Make( string a_item_id,Action<int,Sprite> a_OnPointerClickCallback )
	{
		m_ItemVo = SVO.item_list.GetItemVoFromId( a_item_id );
		m_ItemId = a_item_id;

		if( m_Icon == null )
		{
			m_Icon = SA.m_ItemIconPoolCtrl.Request( m_Transform );
		}

		// Gift icons always use atlas 4 and rarity N, whatever the item record holds.
		m_Icon.Initialize( 4, m_ItemId, rarity: RarityType.N );

		// 所持数分表示するように
		int itemCount = m_ItemVo == null ? 0 : m_ItemVo.cnt;

		if (itemCount <= 0) {
			// インタラクティブを切る
			m_ButtonCtrl.SetInteractive( false );
			// アイコンの色を変える
			m_Icon.SetDisabledColor( true );
			
		} else {
			// ボタンにコールバックを付ける
			m_ButtonCtrl.SetOnPointerClickCallback(() => { a_OnPointerClickCallback( int.Parse(this.gameObject.name),null); });
			m_ButtonCtrl.SetInteractive( true );
			// アイコンの色を通常の色に
			m_Icon.SetDisabledColor( false );
		}

		// アイテムの所持数によって表示を変える
		SetItemCount( itemCount );

		m_IsLoadComplete = true;
	}


	/// <summary>
	/// アイテムの所持数によって表示を変える
	/// </summary>
	private void SetItemCount( int itemCount )
	{
		m_MaxCountObject.SetActive( false );
		
		m_Icon.SetItemCount( itemCount );
	}
	/// <summary>
	/// アイテムの所持数によって表示を変える
	/// </summary>
	public void UpdateInfomation()
	{
		// アイテムの所持数を最新の状態に更新してから表示を変える
		ItemVO itemVo = SVO.item_list.GetItemVoFromId( m_ItemId );
		// Only the displayed count is refreshed. The cached m_ItemVo and the button state stay as
		// Make left them.
		int itemVO_cnt = itemVo == null ? 0 : itemVo.cnt;

		SetItemCount(itemVO_cnt);
	}

	/// <summary>
	/// 選択
	/// </summary>
	public void Select()
	{
		m_Icon.SetColor( Color.red );
	}

	/// <summary>
	/// 非選択
	/// </summary>
	public void Deselect()
	{
		//0以上かどうか
		if ( m_ItemVo != null && m_ItemVo.cnt > 0 )
		{
			// Restores the normal colour only while the record cached by Make shows a positive
			// count.
			m_Icon.SetColor( Color.white );
		}
		else
		{
			//ボタンを使用不可にして、最初からグレーにする
			DisableSelect();
		}
	}

	/// <summary>
	/// 選択使用不可
	/// </summary>
	public void DisableSelect()
	{
		// Switches off the ButtonCtrl component itself, rather than calling SetInteractive as Make
		// does.
		m_ButtonCtrl.enabled = false;
		m_Icon.SetDisabledColor( true );
	}
}
