using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One server request and its reply. url, method, parameters and callback are kept so the same
/// request can be sent again.
/// </summary>
public class RequestData
{
	public string url;
	public string method;
	public Dictionary<string, object> parameters;
	public Action<RequestData> callback;

	public WWW www;
	public JSON Result = new JSON();
	public bool isSuccess;
}
