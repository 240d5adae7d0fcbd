/*
 * Static helpers for the overseas client: Unity logging with a coloured prefix (plus a variant
 * that logs only once per key), the fixed server define, session reset, and building a key string
 * from a digit-encoded key and a passcode. GetOverseasServerDefine supplies the name that
 * DorneRix.serverList lookups use and the value TorvoLia.UseSakasyo checks.
 */
using System;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace JalbeBex
{
	public class AllaLin
	{
		private static string LOG_COLOR = "<color=lime>X.D.Oversea==></color>";
		private static Dictionary<string, bool> alreadyLogged = new Dictionary<string, bool>();

		public static void LF(string format, params object[] args)
		{
			UnityEngine.Debug.LogFormat(LOG_COLOR + format, args);
		}

		/// <summary>
		/// Logs only the first call for each key, and the static dictionary keeps keys for the life
		/// of the process, so later calls with the same key stay silent even when their arguments
		/// differ.
		/// </summary>
		public static void LF1(string key, string format, params object[] args)
		{
			if (!alreadyLogged.ContainsKey(key)) {
				LF(format, args);
				alreadyLogged.Add(key, true);
			}
		}

		public static void LEF(string format,params object[] args)
		{
			UnityEngine.Debug.LogErrorFormat(LOG_COLOR + format, args);
		}



		public static void LE_SAKASYO()
		{
			if (!TorvoLia.Me().UseSakasyo()) {
				LEF("sakasho called");
			}
		}


		/// <summary>
		/// Always returns TW; its ToString() is the key that GetCDNUrl and SetServerDefine look up
		/// in DorneRix.serverList.
		/// </summary>
		public static OverseasServerDefineType GetOverseasServerDefine()
		{
			return OverseasServerDefineType.TW;
		}
		public static void SaveOverseasServerDefine(OverseasServerDefineType type)
		{
			PlayerPrefs.SetString ("OverseasServerDefine", type.ToString ());
			PlayerPrefs.Save ();
		}

		public static void ResetStatus(){
			SVO.user_id = 0;
			SVO.session = string.Empty;
			AuthProxy.m_CreateUUID.Reset ();
			SVO.sakasho_player_token = string.Empty;
		}


		// 加密、解密
		public static bool IsNormalChara(int dcml)
		{
			// Accepts only ASCII digits (48–57), uppercase letters (65–90) and lowercase letters
			// (97–122); every other code returns false.
			if (47 < dcml && dcml < 58) {
				// 0 ~ 9;
				return true;
			}
			if (64 < dcml && dcml < 91) {
				// A ~ Z
				return true;
			}
			if (96 < dcml && dcml < 123) {
				// a ~ z
				return true;
			}
			return false;
		}
			
		public static string CreateAESKey(string cryptKey, string Passcode)
		{
			string result = string.Empty;
			byte[] passcodeArray = System.Text.Encoding.ASCII.GetBytes(Passcode);

			// Each three-digit group of cryptKey becomes one byte, so "072101" gives {72, 101}.
			// Characters left over past a multiple of three are ignored, and a group above 255
			// makes Byte.Parse throw.
			byte[] tempArray = new byte[cryptKey.Length / 3];

			// 阵列密钥
			for (int i = 0; i < cryptKey.Length / 3; i ++) {
				tempArray[i] = System.Byte.Parse(cryptKey.Substring(i * 3, 3));
			}

			// 密钥
			int passIndex = 0;
			for (int i = 0; i < tempArray.Length; i ++) {
				// ">"加密密钥计数器
				if (passIndex < passcodeArray.Length) {
					// passIndex cycles through 1..passcode length, so with a three-byte passcode
					// the key bytes are paired with passcode bytes 0, 1, 2, 0, 1 and so on.
					passIndex = passIndex + 1;
				} else {
					passIndex = 1;
				}

				// 密钥+加密密钥
				var keyNum = tempArray[i];
				// The returned key is built from these XORed bytes; for example, a parsed byte of
				// 72 paired with passcode byte 65 ('A') becomes 9.
				tempArray[i] = (byte)(tempArray[i] ^ passcodeArray[passIndex - 1]);
				int tempAry = tempArray[i];
				if (!IsNormalChara((int)tempAry)) {
					var oldKey = keyNum;
					var aesKey = passcodeArray[passIndex - 1];
					AllaLin.LF("出现了特殊字符 {0}, {1}", oldKey, aesKey);
					for (int spKey = 10; spKey <= 255; spKey ++) {
						byte spByteTemp = System.Convert.ToByte(spKey);
						byte ageByteTemp = (byte)(spByteTemp ^ passcodeArray[passIndex - 1]);
						var ageInt = ageByteTemp;
						if (IsNormalChara((int)ageInt)) {
							tempAry = spKey;
							AllaLin.LF("key中 {0} 修改为 {1}", oldKey, spKey);
							break;
						}
						else
						{
							if (spKey > 255) {
								AllaLin.LF("失败了");
								break;
							}
						}
					}
					result += tempAry.ToString ("D3");
				} else {
					var hg = keyNum;

					result += hg.ToString ("D3");
				}
			}
			AllaLin.LF("已生成 key, 长度 {0}", result.Length);

			string key = System.Text.Encoding.ASCII.GetString (tempArray);

			AllaLin.LF("服务器使用的 key 长度 = {0}", key.Length);
			return key;
		}

		public static string AddLangToUrl(string url){
			return string.Format("{0}&lang={1}", url, DorneRix.LANG_SETTINGS);
		}

		// Purchase

		public static int purchaseSyncRetried = 0;
	}
}
