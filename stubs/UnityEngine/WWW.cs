// Plain stand-in for the Unity engine: WWW and WWWForm, doing real HTTP with System.Net.Http.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The request starts in the constructor (GET without post data, POST with it) and runs in the background;
	// `yield return www` waits until isDone. An HTTP status >= 400 sets error ("404 Not Found") as Unity.
	public class WWW : IDisposable
	{
		static readonly HttpClient _client = new HttpClient();
		static int _inFlight;
		static readonly AutoResetEvent _finished = new AutoResetEvent(false);
		// Called by EngineHost.RunFrame: while requests are in flight a frame lasts up to `seconds` of real time.
		internal static void WaitForAny(float seconds)
		{
			if (Volatile.Read(ref _inFlight) > 0) _finished.WaitOne(TimeSpan.FromSeconds(seconds));
		}
		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		volatile bool _done;
		byte[] _bytes = new byte[0];
		string _error;
		readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
		readonly string _url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			_url = url;
			var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string k = h.Key.ToString(), v = h.Value == null ? "" : h.Value.ToString();
					if (req.Content != null && k.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						req.Content.Headers.Remove(k);
						req.Content.Headers.TryAddWithoutValidation(k, v);
					}
					else req.Headers.TryAddWithoutValidation(k, v);
				}
			Interlocked.Increment(ref _inFlight);
			Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage resp = await _client.SendAsync(req, _cancel.Token).ConfigureAwait(false))
				{
					_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					_responseHeaders["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (var h in resp.Headers) _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in resp.Content.Headers) _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if ((int)resp.StatusCode >= 400) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e is OperationCanceledException ? "Aborted" : e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally { _done = true; Interlocked.Decrement(ref _inFlight); _finished.Set(); }
		}

		public string url { get { return _url; } }
		public bool isDone { get { return _done; } }
		/// <summary>
		/// progress and uploadProgress jump straight from 0 to 1 when the request ends in this
		/// stub, unlike Unity, which reports partial progress while data is being transferred.
		/// </summary>
		public float progress { get { return _done ? 1f : 0f; } }
		public float uploadProgress { get { return _done ? 1f : 0f; } }
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!_done) return "";
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}
		public string data { get { return text; } }
		public Dictionary<string, string> responseHeaders { get { return _done ? _responseHeaders : new Dictionary<string, string>(); } }
		public void Dispose() { if (!_done) _cancel.Cancel(); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	// Only AddField strings: url-encoded "a=1&b=2" (application/x-www-form-urlencoded);
	// with AddBinaryData: multipart/form-data, as Unity.
	public class WWWForm
	{
		class Field { public string name, fileName, mime; public byte[] data; }
		readonly List<Field> _fields = new List<Field>();
		bool _multipart;
		readonly string _boundary;

		public WWWForm()
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			var rng = new System.Random();
			var b = new StringBuilder();
			for (int i = 0; i < 40; i++) b.Append(chars[rng.Next(chars.Length)]);
			_boundary = b.ToString();
		}

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { _fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? "") }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			_multipart = true;
			_fields.Add(new Field { name = fieldName, data = contents, fileName = fileName ?? fieldName + ".dat", mime = mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers
		{
			get
			{
				var h = new Hashtable();
				h["Content-Type"] = _multipart ? "multipart/form-data; boundary=\"" + _boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				if (!_multipart)
				{
					for (int i = 0; i < _fields.Count; i++)
					{
						string s = (i > 0 ? "&" : "") + WebUtility.UrlEncode(_fields[i].name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(_fields[i].data));
						byte[] b = Encoding.UTF8.GetBytes(s);
						ms.Write(b, 0, b.Length);
					}
					return ms.ToArray();
				}
				foreach (Field f in _fields)
				{
					string head = "--" + _boundary + "\r\n" + (f.fileName == null
						? "Content-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.name + "\"\r\n\r\n"
						: "Content-Type: " + f.mime + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
					byte[] hb = Encoding.UTF8.GetBytes(head);
					ms.Write(hb, 0, hb.Length);
					ms.Write(f.data, 0, f.data.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + _boundary + "--\r\n");
				ms.Write(end, 0, end.Length);
				return ms.ToArray();
			}
		}
	}
}
