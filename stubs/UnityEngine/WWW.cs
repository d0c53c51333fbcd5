// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine stand-in): no network. A request goes to the in-process server registered
// for its host in WebHosts (answered at creation) and the WWW becomes done on the next frame; PlayerLoop.Busy counts it while pending.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace UnityEngine
{
	public class WebRequest
	{
		public string Method;
		public Uri Url;
		public Dictionary<string, string> Form;
	}

	public class WebResponse
	{
		public int Status = 200;
		public string Text = "";
		public byte[] Bytes;
	}

	/// In-process servers by host name (case-insensitive).
	public static class WebHosts
	{
		static readonly Dictionary<string, Func<WebRequest, WebResponse>> servers = new Dictionary<string, Func<WebRequest, WebResponse>>(StringComparer.OrdinalIgnoreCase);
		/// Every request sent, in order (tests inspect it).
		public static readonly List<WebRequest> Requests = new List<WebRequest>();
		public static void Register(string host, Func<WebRequest, WebResponse> server) { servers[host] = server; }
		public static void Clear() { servers.Clear(); Requests.Clear(); }
		/// The server's answer, or null when no server serves the host.
		public static WebResponse Send(WebRequest request)
		{
			Requests.Add(request);
			Func<WebRequest, WebResponse> server;
			return servers.TryGetValue(request.Url.Host, out server) ? server(request) : null;
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int startFrame;
		bool done, disposed;
		byte[] body = new byte[0];
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, "GET", null) { }
		public WWW(string url, WWWForm form) : this(url, "POST", form == null ? null : new Dictionary<string, string>(form.fields)) { }

		WWW(string url, string method, Dictionary<string, string> form)
		{
			responseHeaders = new Dictionary<string, string>();
			Uri uri;
			WebResponse r = null;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) error = "<url> malformed";
			else
			{
				try { r = WebHosts.Send(new WebRequest { Method = method, Url = uri, Form = form }); }
				catch (Exception e) { Debug.LogException(e); r = new WebResponse { Status = 500 }; }
				if (r == null) error = "Cannot resolve destination host";
			}
			if (r != null)
			{
				string reason = Regex.Replace(((HttpStatusCode)r.Status).ToString(), "(?<=[a-z])(?=[A-Z])", " ");
				responseHeaders["STATUS"] = "HTTP/1.1 " + r.Status + (reason == r.Status.ToString() ? "" : " " + reason);
				responseHeaders["CONTENT-TYPE"] = r.Bytes != null ? "application/octet-stream" : "text/plain; charset=utf-8";
				body = r.Bytes ?? Encoding.UTF8.GetBytes(r.Text ?? "");
				if (r.Status >= 400) error = responseHeaders["STATUS"].Substring(9);
			}
			else responseHeaders["STATUS"] = "";
			startFrame = Time.frameCount;
			PlayerLoop.Busy++;
			PlayerLoop.OnFrame += Tick;
		}

		void Tick() { if (Time.frameCount > startFrame) Complete(); }
		void Complete()
		{
			if (done) return;
			done = true;
			if (PlayerLoop.Busy > 0) PlayerLoop.Busy--;	// PlayerLoop.Reset may have zeroed it
			PlayerLoop.OnFrame -= Tick;
		}

		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }
		public string text { get { return Encoding.UTF8.GetString(body); } }
		/// A new texture decoded from the body (8x8 when it is not an image, as in Unity).
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(body); return t; } }
		public void Dispose() { if (!disposed) { disposed = true; Complete(); } }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}
}
