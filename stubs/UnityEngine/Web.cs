// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over real HTTP (HttpClient). Every URL
// goes to the base address in UNITY_WWW_BASE (path and query kept); nothing is sent to a host that is
// not this machine ("network disabled"). A request starts in the constructor and runs in the background;
// it is seen done (isDone) from the next frame of the FrameLoop on, which waits a second for it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWW {
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
		internal static readonly List<WWW> pending = new List<WWW>();
		readonly Task<KeyValuePair<string, byte[]>> task;

		public bool isDone { get; private set; }
		public string error { get; private set; }
		byte[] bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) : this(url, null, null) {}
		public WWW(string url, WWWForm form) : this(url, form.data, "application/x-www-form-urlencoded") {}
		WWW(string url, byte[] postData, string contentType) {
			task = Send(url, postData, contentType);
			pending.Add(this);
		}

		static Task<KeyValuePair<string, byte[]>> Send(string url, byte[] postData, string contentType) {
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri target) || (target.Scheme != "http" && target.Scheme != "https"))
				return Task.FromResult(new KeyValuePair<string, byte[]>("malformed URL", new byte[0]));
			string redirect = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
			if (!string.IsNullOrEmpty(redirect) && Uri.TryCreate(redirect, UriKind.Absolute, out Uri b))
				target = new Uri(b.GetLeftPart(UriPartial.Authority) + b.AbsolutePath.TrimEnd('/') + target.PathAndQuery);
			if (!target.IsLoopback)
				return Task.FromResult(new KeyValuePair<string, byte[]>("network disabled", new byte[0]));
			return Task.Run(async () => {
				try {
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
					if (postData != null) {
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
					}
					HttpResponseMessage res = await http.SendAsync(req);
					byte[] body = await res.Content.ReadAsByteArrayAsync();
					return new KeyValuePair<string, byte[]>(res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase, body);
				}
				catch (Exception e) { return new KeyValuePair<string, byte[]>(e.Message, new byte[0]); }
			});
		}
		// A request gets up to a second to answer on the frame after it was sent (runs stay repeatable);
		// one still unanswered then gets a tenth of a second on each later frame.
		internal static void CompletePending() {
			foreach (WWW w in pending.ToArray()) {
				if (!w.task.Wait(w.waited ? 100 : 1000)) { w.waited = true; continue; }
				KeyValuePair<string, byte[]> r = w.task.Result;
				w.error = r.Key;
				w.bytes = r.Value;
				w.isDone = true;
				pending.Remove(w);
			}
		}
		bool waited;

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public sealed class WWWForm {
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}
}
