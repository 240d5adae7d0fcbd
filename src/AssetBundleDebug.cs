/*!
	\file	AssetBundleDebug.cs
	\brief	AssetBundle動確用定義
*/
using UnityEngine;
using UnityEngine.UI;


/*!
	\class	AssetBundleDebug
	\brief	AssetBundleの状態を表示するデバッグダイアログ
*/
public class AssetBundleDebug : MonoBehaviour
{
	[SerializeField]
	private Text m_TxtQueuesCount;

	[SerializeField]
	private Text m_TxtStatus;

	[SerializeField]
	private Text m_TxtMode;

	[SerializeField]
	private Text m_TxtAbLocalDLCnt;					// ローカルダウンロード済み数(ダウンロード済みユニーク数の確認)

	[SerializeField]
	private Text m_TxtAbHeapLoadedCnt;

	[SerializeField]
	private Text m_TxtCurrentQueueName;

	//ボタン用
	[SerializeField]
	private ButtonCtrl m_ButtonClearData;

	[SerializeField]
	private ButtonCtrl m_ButtonClearPrefes;

	[SerializeField]
	private ButtonCtrl m_ButtonClearCache;
//-------------------------------------------------------------

	void Awake()
	{
		//登録を行うやでー
		SA.m_AssetBundleDebug = this;

		//起動直後はダイアログを表示させない
		CloseRq();
	}
	//ダイアログの開閉
	public void OpenRq()
	{
		//表示させる
		gameObject.SetActive( true );
		
		//ダイアログは0,0に持ってくる
		gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
	}
	/// <summary>
	/// Hides the dialog and re-centres it. Awake calls this, so the dialog starts hidden and its
	/// Update readout does not run until OpenRq activates the object.
	/// </summary>
	public void CloseRq()
	{
		//非表示にする
		gameObject.SetActive( false );
		
		//ダイアログは0,0に持ってくる
		gameObject.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;
	}
	/// <summary>
	/// activeSelf reflects only this object's own flag, not whether a parent is inactive.
	/// </summary>
	public bool IsOpen()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Awake deactivates the object, so Start and these button bindings run only when the dialog is
	/// first opened.
	/// </summary>
	void Start()
	{
		//ボタン系
		m_ButtonClearData.SetOnPointerClickCallback( OnClickClearData );
		m_ButtonClearPrefes.SetOnPointerClickCallback( OnClickClearPrefes );
		m_ButtonClearCache.SetOnPointerClickCallback( OnClickUnLoadCacheAll );
	}


	void Update()
	{
		// do/while(false) runs once per frame and lets the null-manager check break out of the
		// whole refresh.
		do 
		{
			//マネージャーを確認
			if ( null == SA.m_AssetBundleManager )
				break;
			
		//-------------------------------------------------------------
			//キューの数を表示
			if ( null != m_TxtQueuesCount )
				m_TxtQueuesCount.text = SA.m_AssetBundleManager.mfGetQueuesCount().ToString(); 
		//-------------------------------------------------------------
			//ステータス表示
			if( null != m_TxtStatus )
			{
				string _strStatus = string.Empty;
				// The checks run in priority order: a pending asset version update comes first,
				// then standby. Only the busy state refreshes the mode and queue-name texts, so
				// they keep their last values in the other states.
				if (SA.m_AssetBundleManager.mfCheckUpdateAssetVersion())
					_strStatus = "Need Update";
				else if ( SA.m_AssetBundleManager.mfIsStandby() )
					_strStatus = "Standby";
				else{
					_strStatus = "Busy";

					//モード名とキュー名を表示
					if ( null != m_TxtMode )
						m_TxtMode.text = SA.m_AssetBundleManager.Mode.ToString();
				
					if ( null != m_TxtCurrentQueueName )
						m_TxtCurrentQueueName.text = SA.m_AssetBundleManager.CurrentQueueName;
				}

				m_TxtStatus.text = _strStatus;	
			}
		//-------------------------------------------------------------
			//ローカルのダウンロード数(ユニークなファイル名でのダウンロード数)
			if( null != m_TxtAbLocalDLCnt )
				m_TxtAbLocalDLCnt.text = SA.m_AssetBundleManager.mfGetAssetBundleDownloadedCount().ToString() + " / " + SA.m_AssetBundleManager.mfGetAssetBundleInServerCount().ToString();
		//-------------------------------------------------------------
			if( null != m_TxtAbHeapLoadedCnt )
				m_TxtAbHeapLoadedCnt.text = SA.m_AssetBundleManager.mfGetAssetBundleHeapLoadedCount().ToString();
		}while(false);
	}

	public void OnClickClearData()
	{
		SA.m_AssetBundleManager.mfAssetBundleDeleteAll ();
	}
	
	/// <summary>
	/// Clears the local zip list, then the NOW asset list with an empty name argument, then the
	/// downloaded-file list.
	/// </summary>
	public void OnClickClearPrefes()
	{
		SA.m_AssetBundleManager.mfClearAssetBundleZipListJsonToLocal ();
		SA.m_AssetBundleManager.mfClearAssetBundleListJsonToLocal (AssetBundleConst.enUpdateType.NOW, string.Empty);
		SA.m_AssetBundleManager.mfAssetBundleDownlodedListClear ();
	}

	public void OnClickUnLoadCacheAll()
	{
		SA.m_AssetBundleManager.mfCacheUnLoadAll ();
	}
}
