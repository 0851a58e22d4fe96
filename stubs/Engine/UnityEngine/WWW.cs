// Stand-in for UnityEngine.WWW (Unity engine is not available here). The request runs in the
// constructor, so it is done before the caller's next frame: http(s) URLs through HttpClient
// (GET, or POST when there is post data), file:// URLs and plain paths from the file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		AssetBundle bundle;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
					Fetch(postData, headers);
				else
					ReadFile(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
			}
			catch (OperationCanceledException) { error = "Request timeout"; }
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var h in headers)
				{
					if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						req.Content.Headers.Remove(h.Key);
						req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			using (HttpResponseMessage res = http.Send(req))
			{
				var ms = new MemoryStream();
				res.Content.ReadAsStream().CopyTo(ms);
				bytes = ms.ToArray();
				if (!res.IsSuccessStatusCode)
					error = (int)res.StatusCode + " " + (res.ReasonPhrase ?? res.StatusCode.ToString());
			}
		}

		void ReadFile(string path)
		{
			if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			bytes = File.ReadAllBytes(path);
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		// Null on success; otherwise the connection error, or the HTTP status such as "404 Not Found".
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		public string text
		{
			get
			{
				if (bytes == null) return "";
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// A new texture on each call, as Unity does, sized from the image when it is a PNG.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D();
				t.LoadImage(bytes);
				return t;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null && bytes != null) bundle = AssetBundle.LoadFromMemory(bytes);
				return bundle;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose() { bytes = null; }
	}
}
