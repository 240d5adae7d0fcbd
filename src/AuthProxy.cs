/*
 * Handles device registration and session setup. CreateUUID_Call and GetActivateDevice obtain a
 * uuid, session and salt and persist them through OutGameUtility.SaveUUIDAndSalt.
 * CreateSession_Call proves the stored uuid with a hash of uuid plus salt and stores the salt the
 * server returns, and UpdateSakashoToken_Call sends the current token. Each method uses its own
 * public static BaseProxy and takes no caller callback. Completion shows only through that proxy's
 * m_callback_task_finish, which both the success and the error lambdas set. Results go into shared
 * SVO fields and PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Proxyクラス
/// </summary>
public class AuthProxy {

	#region UUID取得API
	/// <summary>
	/// push_token is sent empty here, while GetActivateDevice sends SVO.pushNortificationToken.
	/// </summary>
	public static BaseProxy m_CreateUUID = new BaseProxy();
	public static void CreateUUID_Call(){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("os_version",SystemInfo.operatingSystem);
		param.Add ("model", SystemInfo.deviceModel);
		param.Add ("sakasho_player_token", SVO.sakasho_player_token);
		param.Add ("user_id", SVO.user_id);
		param.Add ("push_token", string.Empty);
		param.Add ("device_info", SystemInfo.deviceType);

		m_CreateUUID.Call("CreateUUID", param, response=>{
			// In dummy mode nothing is stored, yet the finish flag is still raised, so the
			// existing SVO values stay in place.
			if( SVO.IsDummyProxy ){
			}
			else{
				SVO.uuid = DictionaryUtil.GetString( response, "uuid" );
				SVO.session = DictionaryUtil.GetString( response, "session" );
				SVO.session_expire = DictionaryUtil.GetLong( response, "session_expire" );
				SVO.user_id = DictionaryUtil.GetInt( response, "user_id" );
				SVO.salt = DictionaryUtil.GetString( response, "salt" );
				// Runs only after all five SVO fields are set, so it persists the values just
				// received.
				OutGameUtility.SaveUUIDAndSalt();
			}
			m_CreateUUID.m_callback_task_finish = true;
		},response=>{
			m_CreateUUID.m_callback_task_finish = true;
		});;
	}
	#endregion

	#region セッション取得API
	public static BaseProxy m_CreateSession = new BaseProxy();
	public static void CreateSession_Call(){
		Dictionary<string, object> param = new Dictionary<string, object>();
		string uuid = string.Empty;
		string salt = string.Empty;
		// Each server type reads its uuid and salt from its own PlayerPrefs key pair, and any type
		// not listed uses plain "uuid" and "salt". The salt key chosen per type must match the
		// switch in the success lambda below, which writes the new salt back.
		switch( SVO.server_define_type )
		{
			case ServerDefineType.Stage2:
				uuid = PlayerPrefs.GetString("uuid2");
				salt = PlayerPrefs.GetString("salt2");
				break;
			case ServerDefineType.Stage3:
				uuid = PlayerPrefs.GetString("uuid3");
				salt = PlayerPrefs.GetString("salt3");
				break;
			case ServerDefineType.Dev3:
				uuid = PlayerPrefs.GetString("uuidDev3");
				salt = PlayerPrefs.GetString("saltDev3");
				break;
			case ServerDefineType.Dev4:
				uuid = PlayerPrefs.GetString("uuidDev4");
				salt = PlayerPrefs.GetString("saltDev4");
				break;
			case ServerDefineType.Stage4:
				uuid = PlayerPrefs.GetString("uuid4");
				salt = PlayerPrefs.GetString("salt4");
				break;
			case ServerDefineType.Stage5:
				uuid = PlayerPrefs.GetString("uuid5");
				salt = PlayerPrefs.GetString("salt5");
				break;
			case ServerDefineType.Stage6:
				uuid = PlayerPrefs.GetString("uuid6");
				salt = PlayerPrefs.GetString("salt6");
				break;
			case ServerDefineType.Stage7:
				uuid = PlayerPrefs.GetString("uuid7");
				salt = PlayerPrefs.GetString("salt7");
				break;
			case ServerDefineType.Stage8:
				uuid = PlayerPrefs.GetString("uuid8");
				salt = PlayerPrefs.GetString("salt8");
				break;
			case ServerDefineType.Stage9:
				uuid = PlayerPrefs.GetString("uuid9");
				salt = PlayerPrefs.GetString("salt9");
				break;
			case ServerDefineType.Stage10:
				uuid = PlayerPrefs.GetString("uuid10");
				salt = PlayerPrefs.GetString("salt10");
				break;
			case ServerDefineType.Asia:
				uuid = PlayerPrefs.GetString("uuidAsia");
				salt = PlayerPrefs.GetString("saltAsia");
				break;
			default:
				uuid = PlayerPrefs.GetString("uuid");
				salt = PlayerPrefs.GetString("salt");
				break;
		}
		param.Add ("uuid", uuid);
		// cs is the MD5 of uuid and salt joined with no separator, as lowercase hex; the salt
		// itself is not sent.
		param.Add ("cs", GetHash(uuid + salt));
		param.Add ("force_create", false);
		param.Add ("push_token", string.Empty);
		param.Add("os_version",SystemInfo.operatingSystem);
		param.Add ("sakasho_player_token", SVO.sakasho_player_token);
		m_CreateSession.Call("CreateSession", param, response=>{
			if( SVO.IsDummyProxy ){
			}
			else{
				SVO.session = DictionaryUtil.GetString( response, "session" );
				SVO.session_expire = DictionaryUtil.GetLong( response, "session_expire" );
				SVO.user_id = DictionaryUtil.GetInt( response, "user_id" );
				// Only the salt is rewritten, reusing the local variable, and the stored uuid
				// stays. The next session hash therefore combines the old uuid with this new salt,
				// and PlayerPrefs.Save writes it out.
				salt = DictionaryUtil.GetString( response, "salt" );
				switch( SVO.server_define_type )
				{
					case ServerDefineType.Stage2:
						PlayerPrefs.SetString("salt2", salt );
						break;
					case ServerDefineType.Stage3:
						PlayerPrefs.SetString("salt3", salt );
						break;
					case ServerDefineType.Dev3:
						PlayerPrefs.SetString("saltDev3", salt );
						break;
					case ServerDefineType.Dev4:
						PlayerPrefs.SetString("saltDev4", salt );
						break;
					case ServerDefineType.Stage4:
						PlayerPrefs.SetString("salt4", salt );
						break;
					case ServerDefineType.Stage5:
						PlayerPrefs.SetString("salt5", salt );
						break;
					case ServerDefineType.Stage6:
						PlayerPrefs.SetString("salt6", salt );
						break;
					case ServerDefineType.Stage7:
						PlayerPrefs.SetString("salt7", salt );
						break;
					case ServerDefineType.Stage8:
						PlayerPrefs.SetString("salt8", salt );
						break;
					case ServerDefineType.Stage9:
						PlayerPrefs.SetString("salt9", salt );
						break;
					case ServerDefineType.Stage10:
						PlayerPrefs.SetString("salt10", salt );
						break;
					case ServerDefineType.Asia:
						PlayerPrefs.SetString("saltAsia", salt );
						break;
					default:
						PlayerPrefs.SetString("salt", salt );
						break;
				}
				PlayerPrefs.Save();
			}
			m_CreateSession.m_callback_task_finish = true;
		},response=>{
			m_CreateSession.m_callback_task_finish = true;
		});;
	}
	#endregion


	#region 坂粧トークン更新API
	public static BaseProxy m_UpdateSakashoToken = new BaseProxy();
	public static void UpdateSakashoToken_Call(){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("sakasho_player_token", SVO.sakasho_player_token);
		// Nothing in the response is read here; both outcomes only raise the finish flag.
		m_UpdateSakashoToken.Call("UpdateSakashoToken", param, response=>{
			if( SVO.IsDummyProxy ){
			}
			m_UpdateSakashoToken.m_callback_task_finish = true;
		},response=>{
			m_UpdateSakashoToken.m_callback_task_finish = true;
		});;
	}
	#endregion
	/// <summary>
	/// MD5 yields 16 bytes. BitConverter gives text like "0A-FF-...", which becomes "0aff..." after
	/// lowercasing and removing the dashes, 32 characters in all.
	/// </summary>
	static private string GetHash( string src )
	{
		string ret = "";
		var md5 = MD5.Create();
		var bs = md5.ComputeHash(Encoding.UTF8.GetBytes(src));

		md5.Clear();
	
		ret = BitConverter.ToString(bs).ToLower().Replace("-", "");
		return ret;
	}

	/// <summary>
	/// デバイスアクティベーション取得
	/// </summary>
	public static void GetActivateDevice()
	{
		// The token goes under "sakasho_token" here, not "sakasho_player_token" as in the other
		// calls.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("sakasho_token", SVO.sakasho_player_token);
		param.Add("device_info", SystemInfo.deviceType);
		param.Add("push_token", SVO.pushNortificationToken);
		param.Add("model", SystemInfo.deviceModel);
		param.Add("os_version", SystemInfo.operatingSystem);

		m_ActivateDevice.Call("ActivateDevice", param, response=>{
			// Unlike CreateUUID_Call, this check has no effect: the SVO fields are overwritten
			// from the response and saved in either mode.
			if( SVO.IsDummyProxy ){
			}

			SVO.uuid = DictionaryUtil.GetString( response, "uuid" );
			SVO.session = DictionaryUtil.GetString( response, "session" );
			SVO.session_expire = DictionaryUtil.GetLong( response, "session_expire" );
			SVO.user_id = DictionaryUtil.GetInt( response, "user_id" );
			SVO.salt = DictionaryUtil.GetString( response, "salt" );
			Debug.Log("SVO.uuid:"+SVO.uuid);
			OutGameUtility.SaveUUIDAndSalt();
			m_ActivateDevice.m_callback_task_finish = true;
		},response=>{
			m_ActivateDevice.m_callback_task_finish = true;
		});;
	}

	/// <summary>
	/// Declared after its user, but as a static field initializer it exists before any call can
	/// reach GetActivateDevice.
	/// </summary>
	public static BaseProxy m_ActivateDevice = new BaseProxy();
}
