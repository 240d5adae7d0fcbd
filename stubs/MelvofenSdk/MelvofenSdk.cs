// Stand-in for the publisher's platform SDK bridge (MelvofenSdk, formerly TxwySdk): sign-in, store
// products, payment, user centre, bug report and push switch. The services are not rebuilt: sign-in
// answers with an account and session made on this machine; payment answers unpaid (only a test may
// set PaidForTest); the store lists no prices; the SDK's own pages show nothing.
// Results come back on a later frame through OnSignIn / OnPayWithProductID, as the SDK sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JalbeBex
{
	public class MelvofenSdk : MonoBehaviour
	{
		/// <summary>Set only by a test's own call; nothing in the program sets it, so a payment is cancelled.</summary>
		public static bool PaidForTest;

		private static MelvofenSdk s_Me;

		public static MelvofenSdk Me
		{
			get
			{
				if (s_Me == null)
				{
					var go = new GameObject("MelvofenSdk");
					DontDestroyOnLoad(go);
					s_Me = go.AddComponent<MelvofenSdk>();
				}
				return s_Me;
			}
		}

		public SignInCallback OnSignIn;
		public PayWithProductIDCallback OnPayWithProductID;
		/// <summary>Store price text by product id, as the store reports it.</summary>
		public Dictionary<string, string> DictProductsDisplay = new Dictionary<string, string>();

		private int m_Uid;
		private string m_Sid;

		public void CsSignIn()
		{
			// The account stays the same for this machine (kept beside the app's data); each sign-in opens a new session.
			string account = System.IO.Path.Combine(Application.persistentDataPath, "MelvofenSdk.account");
			if (m_Uid == 0 && !(System.IO.File.Exists(account) && int.TryParse(System.IO.File.ReadAllText(account), out m_Uid)))
			{
				m_Uid = new System.Random().Next(1, int.MaxValue);
				System.IO.Directory.CreateDirectory(Application.persistentDataPath);
				System.IO.File.WriteAllText(account, m_Uid.ToString());
			}
			m_Sid = Guid.NewGuid().ToString("N");
			string result = "{\"uid\":" + m_Uid + ",\"sid\":\"" + m_Sid + "\"}";
			StartCoroutine(Later(() => { if (OnSignIn != null) OnSignIn(result); }));
		}

		public void CsSignOut()
		{
			m_Sid = null;
		}

		public void CsQueryWithProducts(string productIds)
		{
			// No app store is reached from here, so no price comes back and DictProductsDisplay stays empty.
		}

		public void CsPayWithProductId(string productId, int count, string serverId, string extra, int type)
		{
			string result = PaidForTest
				? "{\"status\":\"success\",\"product_id\":\"" + productId + "\"}"
				: "{\"status\":\"cancel\"}";
			StartCoroutine(Later(() => { if (OnPayWithProductID != null) OnPayWithProductID(result); }));
		}

		public void CsUserCenter(string serverId, string nickname, string buildCode) { }

		public void CsBugReport(string serverId, string nickname, string buildCode) { }

		// No push service here: the switch goes nowhere.
		public void CsFirebaseMessageSwitch(bool on)
		{
		}

		private static IEnumerator Later(Action deliver)
		{
			yield return null;
			deliver();
		}
	}

	/// <summary>The same bridge under its former name.</summary>
	public static class TxwySdk
	{
		public static MelvofenSdk Me { get { return MelvofenSdk.Me; } }
	}

	/// <summary>The sign-in result the SDK sends: account id and session id.</summary>
	public class PassportInfo
	{
		public int uid;
		public string sid;
	}
}
