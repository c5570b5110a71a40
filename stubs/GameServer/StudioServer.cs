// Stand-in for the studio's servers: the game server (203.0.113.10/cp_v3/cp_gs/index.php: user/, iap/, device/, log/)
// and the receipt verification server (rvs-google, rvs-amazon, rvs-ios). An HttpListener on 127.0.0.1 holding what
// it is sent in memory. Receipt checks answer invalid unless a test called MarkPaid with the receipt or signature.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class StudioServer
	{
		// By Facebook id: the form fields of the user's last user/ins_u (data, xp, level, email, username ...).
		public readonly Dictionary<string, Dictionary<string, string>> Users = new Dictionary<string, Dictionary<string, string>>();
		// Form fields of every post to iap/, iap/ins_iap, iap/credit_transaction and rvs-*, with "path" (e.g. "iap/ins_iap").
		public readonly List<Dictionary<string, string>> Iaps = new List<Dictionary<string, string>>();
		public readonly List<Dictionary<string, string>> DeviceTokens = new List<Dictionary<string, string>>();
		// The MessageBody (JSON) of every error report.
		public readonly List<string> ErrorLog = new List<string>();
		readonly HashSet<string> paid = new HashSet<string>(), used = new HashSet<string>();
		HttpListener listener;

		// Test hook: receipt checks of this receipt (or signature / transaction id) answer valid (once per check path).
		public void MarkPaid(string receiptOrSignature) { lock (this) paid.Add(receiptOrSignature); }

		// Starts listening on a free loopback port; gives the base URL (e.g. "http://127.0.0.1:5123/").
		public string Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
			return url;
		}

		public void Stop() { listener.Close(); }

		void Serve()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch { return; }
				try { Handle(c); } catch (Exception) { } // stopped while answering
			}
		}

		void Handle(HttpListenerContext c)
		{
			var form = new Dictionary<string, string>();
			var fields = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
			foreach (string k in fields) if (k != null) form[k] = fields[k];
			string reply;
			lock (this) reply = Answer(c.Request.Url.AbsolutePath.Trim('/').Split('/'), form);
			if (reply == null) c.Response.StatusCode = 404;
			lock (this)
				if (Hold) held.Add(new KeyValuePair<HttpListenerContext, string>(c, reply));
				else Send(c, reply);
		}

		// Test hook: while Hold is true the server keeps its answers (a server that does not answer); Release sends them.
		public bool Hold;
		readonly List<KeyValuePair<HttpListenerContext, string>> held = new List<KeyValuePair<HttpListenerContext, string>>();

		public void Release()
		{
			lock (this)
			{
				Hold = false;
				foreach (var h in held) Send(h.Key, h.Value);
				held.Clear();
			}
		}

		static void Send(HttpListenerContext c, string reply)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		static string Reply(string error, object data = null)
		{
			return JsonConvert.SerializeObject(new { error, status = error == "" ? "S1" : "S2", data = data ?? new { } });
		}

		// "valid", "duplicate" (checked valid before on this path) or "invalid" (not marked paid).
		string Check(string path, params string[] tokens)
		{
			foreach (string t in tokens)
				if (t != null && paid.Contains(t)) return used.Add(path + "\n" + t) ? "valid" : "duplicate";
			return "invalid";
		}

		string Answer(string[] p, Dictionary<string, string> f)
		{
			string last = p[p.Length - 1];
			if (last.StartsWith("rvs-"))
			{
				// Reply "result,productId": 0 valid, 2 bad receipt, 3 duplicate, 6 bad request JSON.
				f["path"] = last;
				Iaps.Add(f);
				string receipt = f.GetValueOrDefault(last == "rvs-google" ? "purchase_data" : "receipt");
				string pid = f.GetValueOrDefault("product_id");
				if (last == "rvs-google")
					try { pid = (string)JObject.Parse(receipt)["productId"]; } catch { return "6,"; }
				string r = Check(last, receipt, f.GetValueOrDefault("signature"));
				return (r == "valid" ? "0" : r == "duplicate" ? "3" : "2") + "," + pid;
			}
			int i = Array.IndexOf(p, "index.php");
			if (i < 0 || i + 1 >= p.Length) return null;
			string route = p[i + 1] + "/" + (i + 2 < p.Length ? p[i + 2] : "");
			string id = i + 3 < p.Length ? p[i + 3] : null;
			switch (route)
			{
				case "user/get_xp":
				case "user/get_u":
					if (id == null || !Users.ContainsKey(id)) return Reply("E10");
					var u = Users[id];
					return route == "user/get_u" ? Reply("", new { user_data = u.GetValueOrDefault("data") })
						: Reply("", new { u_xp = u.GetValueOrDefault("xp"), u_level = u.GetValueOrDefault("level") });
				case "user/ins_u":
					if (id == null || !f.ContainsKey("data")) return Reply("E3");
					Users[id] = f;
					return Reply("");
				case "iap/":
				case "iap/ins_iap":
				case "iap/credit_transaction":
					f["path"] = route.TrimEnd('/');
					Iaps.Add(f);
					if (route == "iap/") return Reply("");
					if (!f.ContainsKey("receipt")) return Reply("E3");
					if (route == "iap/credit_transaction") return Reply(paid.Contains(f["receipt"]) ? "" : "E12");
					string check = Check(route, f["receipt"], f.GetValueOrDefault("tran_id"));
					return Reply(check == "valid" ? "" : check == "duplicate" ? "E13" : "E12");
				case "device/token":
					DeviceTokens.Add(f);
					return Reply("");
				case "log/error":
					ErrorLog.Add(f.GetValueOrDefault("MessageBody"));
					return Reply("");
			}
			return null;
		}
	}
}
