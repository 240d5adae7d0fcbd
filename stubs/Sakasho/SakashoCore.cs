// Stand-in for the Sakasho platform SDK (sign-in, payment, push, ads, support site): the error type,
// the initializer and ad hooks, the call handle and the frame pump that delivers results.
// The SDK's services are not rebuilt: results are made on this machine and handed back on a later
// frame, as the SDK does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class SakashoError
{
	public int ResponseCode { get; private set; }
	public string ErrorCode { get; private set; }
	public string ErrorDetailJSON { get; private set; }

	public SakashoError(int responseCode, string errorCode, string errorDetailJSON)
	{
		ResponseCode = responseCode;
		ErrorCode = errorCode;
		ErrorDetailJSON = errorDetailJSON;
	}
}

public static class SakashoInitializer
{
	// Nothing in the game initializes the SDK, so it never reports initialized.
	public static bool IsInitialized() { return false; }
}

public static class SakashoAd
{
	// No ad service here: the resume event goes nowhere.
	public static void SendResumeEvent(string message) { }
}

namespace SakashoAPI
{
	public delegate void SakashoSuccessCallback(string json);
	public delegate void SakashoErrorCallback(SakashoError error);

	/// <summary>Handle of one request in flight.</summary>
	public class SakashoAPICallContext
	{
		internal SakashoAPICallContext() { }
	}

	/// <summary>Runs each result one frame after its request, on a hidden object that outlives scenes.</summary>
	internal class SakashoPump : MonoBehaviour
	{
		private static SakashoPump s_Instance;

		internal static SakashoAPICallContext Ok(SakashoSuccessCallback ok, Dictionary<string, object> body)
		{
			string json = JsonSerializer.Serialize(body);
			return Post(() => { if (ok != null) ok(json); });
		}

		internal static SakashoAPICallContext Fail(SakashoErrorCallback ng, int responseCode, string errorCode)
		{
			var error = new SakashoError(responseCode, errorCode, JsonSerializer.Serialize(new Dictionary<string, object> { { "code", errorCode } }));
			return Post(() => { if (ng != null) ng(error); });
		}

		private static SakashoAPICallContext Post(Action deliver)
		{
			if (s_Instance == null)
			{
				var go = new GameObject("SakashoPump");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<SakashoPump>();
			}
			s_Instance.StartCoroutine(Deliver(deliver));
			return new SakashoAPICallContext();
		}

		private static IEnumerator Deliver(Action deliver)
		{
			yield return null;
			deliver();
		}
	}
}
