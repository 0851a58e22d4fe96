using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sends requests to the game server and hands each reply to its callback.
/// </summary>
public class GameServer : MonoBehaviour
{
	public static GameServer current;
	public static string key;

	/// <summary>
	/// The server's base URL, ending with "/"; set by whoever builds the scene.
	/// </summary>
	public string domain;

	// Requests that failed since the last retry: one ErrorDialog stands for all of them, and Retry sends them all again.
	List<RequestData> failed = new List<RequestData>();

	void Awake()
	{
		current = this;
		DontDestroyOnLoad(gameObject);
		if (string.IsNullOrEmpty(key))
			key = PlayerPrefs.GetString("AUTH_KEY");
	}

	/// <summary>
	/// The key is sent with every request, so a new key takes effect with the next one.
	/// </summary>
	public static void ResetSession()
	{
		key = PlayerPrefs.GetString("AUTH_KEY");
	}

	public void Request(string url, Action<RequestData> callback)
	{
		Request(url, "POST", null, callback);
	}

	public void Request(string url, string method, Action<RequestData> callback)
	{
		Request(url, method, null, callback);
	}

	public void Request(string url, string method, Dictionary<string, object> args, Action<RequestData> callback)
	{
		RequestData rd = new RequestData();
		rd.url = url;
		rd.method = method;
		rd.parameters = args;
		rd.callback = callback;
		StartCoroutine(Send(rd));
	}

	IEnumerator Send(RequestData rd)
	{
		WWWForm form = new WWWForm();
		if (rd.parameters != null)
			foreach (KeyValuePair<string, object> p in rd.parameters)
				form.AddField(p.Key, p.Value is Array ? string.Join(",", ((Array)p.Value).Cast<object>()) : Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
		if (!string.IsNullOrEmpty(key))
			form.AddField("key", key);

		rd.www = new WWW(domain + rd.url, form);
		yield return rd.www;

		rd.Result = rd.www.error == null ? new JSON(rd.www.text) : new JSON();
		rd.isSuccess = rd.www.error == null && !rd.Result.fields.ContainsKey("error");
		if (!rd.isSuccess)
		{
			Debug.LogWarning("Request " + rd.url + " failed: " + (rd.www.error ?? rd.www.text));
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("request", rd);
			failed.Add(rd);
			DialogManager.ShowDialog(EDialogType.ErrorDialog, parameters);
			yield break;
		}
		if (rd.callback != null)
			rd.callback(rd);
	}

	public void OnRetry(RequestData request)
	{
		List<RequestData> all = failed;
		failed = new List<RequestData>();
		foreach (RequestData rd in all)
			Request(rd.url, rd.method, rd.parameters, rd.callback);
	}
}
