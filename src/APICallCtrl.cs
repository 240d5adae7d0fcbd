using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MiniJSON;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One API request (the component of Resources/API/APICallCtrlPrefab that APIProxy instantiates per call): posts the
/// parameters as a JSON body to the endpoint and hands the reply's text back. No reply (no connection, timeout) hands back
/// an empty string, which APIProxy treats as a lost connection. The object removes itself once it has answered.
/// </summary>
public class APICallCtrl : MonoBehaviour
{
	/// <summary>Seconds before a request without an answer is given up.</summary>
	public int m_timeout = 30;

	private string m_apiName = string.Empty;
	private string m_url = string.Empty;
	private BaseDebug m_BaseDebug = new BaseDebug();

	public void Init(string apiName, string url)
	{
		m_apiName = apiName;
		m_url = url;
	}

	public void Call(Dictionary<string, object> param, Action<string> callback)
	{
		StartCoroutine(Post(Json.Serialize(param), callback));
	}

	private IEnumerator Post(string body, Action<string> callback)
	{
		UnityWebRequest request = new UnityWebRequest(m_url, UnityWebRequest.kHttpVerbPOST);
		request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
		request.downloadHandler = new DownloadHandlerBuffer();
		request.SetRequestHeader("Content-Type", "application/json");
		request.timeout = m_timeout;
		yield return request.SendWebRequest();

		string response = string.Empty;
		if (request.isNetworkError)
		{
			m_BaseDebug.LogWarning("APICallCtrl " + m_apiName + " : " + request.error);
		}
		else
		{
			// An error page is handed over as it is: APIProxy reads its text.
			response = request.downloadHandler.text ?? string.Empty;
		}
		request.Dispose();

		Destroy(gameObject);
		callback(response);
	}
}
