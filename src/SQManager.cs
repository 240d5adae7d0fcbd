/*
 * Maps each SQ value to a scene name and moves the game between scenes. Every Load method stores a
 * completion callback and calls ChangeSQ. For non-additive loads, ChangeSQ updates the current and
 * previous scenes, may send MY_PAGE to LOGIN_BONUS instead, and then resets touch and pool state.
 * The scene is then loaded by name, either directly or through CoLoadSceneAsync. That coroutine
 * cleans up for single-mode loads, waits for asset bundle work, loads, runs the callback and frees
 * memory. ReturnTitle, LoadForce and ReLoadForBattleRetry first call ResetBeforeChangeScene, which
 * also cancels any load coroutine still running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//
// Sceneの管理クラス
//
public class SQManager : MonoBehaviour {
	/// <summary>
	/// Every SQ value except NONE has an entry, so looking up NONE here throws a
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary< SQ, string > m_SQ_List	= new Dictionary< SQ, string >
	(){
		{ SQ.INTRO,			"SQ_Intro"			},
		{ SQ.LOGO,			"SQ_Logo"			},
		{ SQ.GAME_START,	"SQ_GameStart"		},
		{ SQ.DATA_LOAD,		"SQ_DataLoad"		},
		{ SQ.LOGIN_BONUS,	"SQ_LoginBonus"		},
		{ SQ.MY_PAGE,		"SQ_MyPage"			},
		{ SQ.QUEST_PAGE,	"SQ_QuestPage"		},
		{ SQ.BATTLE,		"SQ_Battle"			},
		{ SQ.COOP,			"SQ_Coop"			},
		{ SQ.QUEST_RESULT,	"SQ_QuestResult"	},
		{ SQ.REQUEST,		"SQ_Request"		},
		{ SQ.ACCESSORY,		"SQ_Accessory"		},
		{ SQ.PRESENT_BOX,	"SQ_PresentBox"		},
		{ SQ.PARTY,			"SQ_Party"			},
		{ SQ.GACHA,			"SQ_Gacha"			},
		{ SQ.GACHA_RENDITION,"SQ_GachaRendition"},
		{ SQ.SHOP,			"SQ_Shop"			},
		{ SQ.SHOP_DIALOG,	"SQ_ShopDialog"		},
		{ SQ.FOLLOW,		"SQ_Follow"			},
		{ SQ.ITEM_BOX,		"SQ_ItemBox"		},
		{ SQ.SETTING,		"SQ_Setting"		},
		{ SQ.USER_INFO,		"SQ_UserInfo"		},
		{ SQ.NOTICE,		"SQ_Notice"			},
		{ SQ.DAILY_MISSION,	"SQ_DailyMission"	},
		{ SQ.SCENARIO_MISSION,	"SQ_ScenarioMission"},
		{ SQ.CHARACTER_LIST,	"SQ_CharacterList"},
		{ SQ.CHARACTER_INFO,	"SQ_CharacterInfo"	},
		{ SQ.CHARACTER_BURNISH,	"SQ_CharacterBurnish"},
		{ SQ.ARCHIVE,		"SQ_Archive"		},
		{ SQ.ADVENTURE,		"SQ_Adventure"		},
		{ SQ.ACT_POINT_RECOVER,	"SQ_ActPointRecover"},
		{ SQ.TAKEOVER,		"SQ_Takeover"},
		{ SQ.NEW_PLAYER,	"SQ_NewPlayer"		},
		{ SQ.DEBUG_EMOTE,	"SQ_Debug_Emote"	},
		{ SQ.EMPTY,			"Empty"				}
	};

	/// <summary>
	/// Changed only by non-additive loads; LoadPreAsync uses it as its target.
	/// </summary>
	private SQ		m_PreviousSQ;
	private SQ		m_CurrentSQ;
	/// <summary>
	/// A single slot, so a new load request replaces the callback of one that has not finished yet.
	/// </summary>
	private System.Action m_CallbackFinished;
	private string	m_CurrentSQMode = string.Empty;
	/// <summary>
	/// Raised only by LoadAsyncAdditive and lowered by Unload, never below zero.
	/// </summary>
	public int		m_AdditiveSceneCount;

	// ===========================================================
	// Public Functions

	private void Awake()
	{
		m_PreviousSQ = SQ.NONE;
		m_CurrentSQ = SQ.NONE;
		SA.m_SQManager = this;
	}

	// ===========================================================
	// Private Functions

	// シーンを切り替える処理
	private void ChangeSQ( SQ sq, bool isAdditive )
	{
		//加算ロード以外
		if( isAdditive == false )
		{
			// Additive loads skip this block, so the base scene stays current and previous.
			m_PreviousSQ = m_CurrentSQ;
			m_CurrentSQ = sq;

			// Crittercism Breadcrumb
			string scene = string.Format( "SQ:{0}", sq.ToString() );
			// Records the requested scene, before any login-bonus redirect below.
			Crittercism.LeaveBreadcrumb( scene );
			if( MiniCharaManagerCtrl.Instance != null )
			{
				MiniCharaManagerCtrl.Instance.OnChangeSQ();
			}

			// イベント優先処理
			if (m_PreviousSQ != SQ.LOGIN_BONUS)
			{
				if( m_CurrentSQ == SQ.MY_PAGE )
				{
					if ( OutGameUtility.IsNeedDailyLoginAPI() )
					{
						// ログインボーナスへ遷移させます
						m_PreviousSQ = m_CurrentSQ;
						m_CurrentSQ = SQ.LOGIN_BONUS;
					}
				}
			}
		}

		// マルチタッチの有効状態
		bool multiTouch_flg = m_CurrentSQ == SQ.BATTLE;
		OutGameUtility.EnabledMultiTouch( multiTouch_flg );

		// シーン切替時、ユニティをあきらめて毎フレーム全プールの削除チェックを行います
		SA.poolDictionaryCtrl.CountDownPoolItems( multiTouch_flg );
		// 非同期でアイテムをロード
		if ( SA.m_ItemIconPoolCtrl != null ) SA.m_ItemIconPoolCtrl.Init( multiTouch_flg );
	}

	// シーン切り替え（同期）
	public void Load( SQ sq, System.Action callbackFinished = null )
	{
		m_CallbackFinished = callbackFinished;
		ChangeSQ( sq, false );
		// Loads m_CurrentSQ rather than sq so that the login-bonus redirect takes effect.
		SceneManager.LoadScene( this.m_SQ_List[ this.m_CurrentSQ ] );
	}

	// シーンを加算で切り替え（同期）
	public void LoadAdditive( SQ sq, System.Action callbackFinished = null )
	{
		m_CallbackFinished = callbackFinished;
		ChangeSQ( sq, true );

		SceneManager.LoadScene( this.m_SQ_List[ sq ], LoadSceneMode.Additive );
	}

	// シーン切り替え（非同期）
	// すべてのシーンつなぎはこのメソッドを使用
	public void LoadAsync( SQ sq, System.Action callbackFinished = null )
	{
		m_CallbackFinished = callbackFinished;
		ChangeSQ( sq, false );

		// Runs on this component, so ResetBeforeChangeScene's StopAllCoroutines can cancel it.
		this.StartCoroutine(
			this.CoLoadSceneAsync(
				this.m_CurrentSQ,
				LoadSceneMode.Single
			)
		);
	}

	// 一つ前のシーンへ遷移（非同期）
	public void LoadPreAsync( System.Action callbackFinished = null )
	{
		m_CallbackFinished = callbackFinished;
		// Swaps current and previous. For example, previous GACHA and current SHOP become previous
		// SHOP and current GACHA, so calling this twice moves back and forth between them.
		ChangeSQ( m_PreviousSQ, false );

		this.StartCoroutine(
			this.CoLoadSceneAsync(
				this.m_CurrentSQ,
				LoadSceneMode.Single
			)
		);
	}

	// シーンを加算で切り替え（非同期）
	public void LoadAsyncAdditive( SQ sq, System.Action callbackFinished = null )
	{
		m_CallbackFinished = callbackFinished;
		m_AdditiveSceneCount++;
		ChangeSQ( sq, true );

		this.StartCoroutine(
			this.CoLoadSceneAsync(
				sq,
				LoadSceneMode.Additive
			)
		);
	}

	// シーンアンロード
	public void Unload( SQ sq )
	{
		SceneManager.UnloadScene( this.m_SQ_List[ sq ] );
		if( this.m_AdditiveSceneCount > 0 ) this.m_AdditiveSceneCount--;
	}

	// 同じ種類のシーンかどうか（複数）
	public bool IsSameScene( SQ[] designatedScenes )
	{
		// Linear scan; an empty array returns false.
		for( int i = 0; i < designatedScenes.Length; ++i )
		{
			if( this.m_CurrentSQ == designatedScenes[ i ] ) return true;
		}

		return false;
	}

	// 同じ種類のシーンかどうか（単体）
	public bool IsSameScene( SQ designatedScene )
	{
		return this.m_CurrentSQ == designatedScene;
	}

	public SQ GetCurrentSQ()
	{
		return this.m_CurrentSQ;
	}

	/// <summary>
	/// Startup and login scenes return false and leave downloads running. Every other scene stops
	/// all asset bundle work and returns true, so the caller waits for the queue to drain.
	/// </summary>
	private bool IsAssetbundleLoadStop( SQ sq )
	{
		if( sq == SQ.INTRO )				return false;
		if( sq == SQ.LOGO )					return false;
		if( sq == SQ.GAME_START )			return false;
		if( sq == SQ.DATA_LOAD )			return false;
		if( sq == SQ.NEW_PLAYER )			return false;
		if( sq == SQ.LOGIN_BONUS )			return false;

		SA.m_AssetBundleManager.AllStop();
		return true;
	}

	private System.Collections.IEnumerator CoLoadSceneAsync( SQ sq, LoadSceneMode mode )
	{
		// Only single-mode loads detach the header, return the previous scene's icons and reset
		// the time scale; additive overlays keep them.
		if ( mode == LoadSceneMode.Single )
		{
			// ヘッダーの親子付けを解除する
			SA.m_HeaderCtrl.ResetParent();

			// アイテムアイコンの返却
			SA.m_ItemIconPoolCtrl.ReturnAll( m_PreviousSQ );

			// タイムスケールの初期化
			Time.timeScale = 1.0f;

			if( IsAssetbundleLoadStop( sq ) == true )
			{
				while( SA.m_AssetBundleManager.IsRunningQueue() == true )
				{
					// Yields once per frame until the queue is empty.
					yield return true;
				}
			}
		}

		// Yielding the AsyncOperation resumes this coroutine only after the scene has finished
		// loading.
		yield return SceneManager.LoadSceneAsync(
			this.m_SQ_List[ sq ],
			mode
		);

		// シーン切り替わり後に実行したい処理をコールバックで行います.
		if ( m_CallbackFinished != null ) m_CallbackFinished();

		// シーン切り替わりの間に不要なメモリを解放しておきます.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// When the loading view is already open, the move to the title happens at once; otherwise it
	/// happens after OpenRq finishes opening the view.
	/// </summary>
	public void ReturnTitle()
	{
		ResetBeforeChangeScene();

		if (SA.m_ChangeViewLoadingCtrl.IsOpen())
		{
			_returnToTitle();
			return;
		}

		SA.m_ChangeViewLoadingCtrl.OpenRq(() =>
		{
			_returnToTitle();
			return;
		});
	}

	private void _returnToTitle()
	{
		SA.m_SQManager.LoadAsync(SQManager.SQ.GAME_START);
		SA.m_Adx2Manager.StopLoad();
		SA.m_SoundManagerCtrl.UnloadAtLoadError();
		SA.m_AssetBundleManager.mfResetStatusAtFirst();
		SA.m_PhotonNetworkCtrl.Disconnect();
		SA.m_CommonCanvasCtrl.SetFade2DOut();
	}

	public void LoadForce(SQManager.SQ sq)
	{
		ResetBeforeChangeScene();

		if (SA.m_ChangeViewLoadingCtrl.IsOpen())
		{
			SA.m_CommonCanvasCtrl.SetFade2DOut();
			SA.m_SQManager.LoadAsync(sq);
			return;
		}

		SA.m_ChangeViewLoadingCtrl.OpenRq(delegate()
		{
			SA.m_CommonCanvasCtrl.SetFade2DOut();
			SA.m_SQManager.LoadAsync(sq);
			return;
		});
	}

	/// <summary>
	/// Stopping coroutines cancels a pending load and its callback. Closing dialogs and menus, the
	/// touch mask and back-key handlers keeps stale UI and input from carrying over into the next
	/// scene.
	/// </summary>
	private void ResetBeforeChangeScene()
	{
		StopAllCoroutines();
		SA.m_CommonDialogCtrl.CloseRq();
		SA.m_APILoadingCtrl.CloseRq();
		SA.m_TipLoadingCtrl.CloseRq();
		SA.m_CommonMenuCtrl.SetCallbackClose(null);
		SA.m_CommonMenuCtrl.CloseRq();
		SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
		SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
	}

	public void SetCurrentSQMode(string mode)
	{
	}

	public string GetCurrentSQMode()
	{
		return m_CurrentSQMode;
	}

	/// <summary>
	/// バトルのリトライを押されたら使用してください。これを使用する前に共通でやらなければならない事を行い、再ロードを行います。
	/// </summary>
	public void ReLoadForBattleRetry()
	{
		ResetBeforeChangeScene();
		// Uses the synchronous Load, and BATTLE is never redirected by ChangeSQ.
		SA.m_SQManager.Load( SQManager.SQ.BATTLE );
	}



	// ===========================================================
	// Use Enumerator

	public enum SQ
	{
		/// <summary>
		/// Initial value of both the current and previous scene; it has no scene name.
		/// </summary>
		NONE = 0,
		INTRO,
		LOGO,
		GAME_START,
		DATA_LOAD,
		LOGIN_BONUS,

		MY_PAGE,
		QUEST_PAGE,
		BATTLE,
		COOP,
		QUEST_RESULT,
		REQUEST,
		
		ACCESSORY,
		PRESENT_BOX,
		PARTY,
		GACHA,
		GACHA_RENDITION,
		SHOP,
		SHOP_DIALOG,
		FOLLOW,

		ITEM_BOX,
		SETTING,
		USER_INFO,
		NOTICE,
		DAILY_MISSION,
		SCENARIO_MISSION,
		CHARACTER_INFO,
		CHARACTER_BURNISH,
		CHARACTER_LIST,
		ADVENTURE,
		ACT_POINT_RECOVER,
		TAKEOVER,
		NEW_PLAYER,
		ARCHIVE,

		DEBUG_EMOTE,
		
		EMPTY
	}
}
