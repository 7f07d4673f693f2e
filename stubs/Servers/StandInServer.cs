// Stand-in for the game's server and the cross-promotion server: answers what Protocol and CrossShockManager ask,
// keeps saves, used coupons and click rewards in memory, and records every request in Requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Servers
{
	public class CouponReward
	{
		public string rewardKey;
		public int rewardValue;
		public int rewardAmount;
	}

	public class Coupon
	{
		public string msg;
		public string promoName;
		public List<CouponReward> rewards;
	}

	public class PromotedGame
	{
		public string name;
		public string key;
		public string icon;
		public string desc;
		public string url;
		public int reward;
	}

	public static class StandInServer
	{
		public static List<string> Requests = new List<string>();                      // "METHOD /path" (+ " field=value&..." for a form)
		public static Dictionary<string, string> Saves = new Dictionary<string, string>(); // player id -> jsonData
		public static Dictionary<string, int> Rewards = new Dictionary<string, int>();      // cross-promotion UserKey -> reward not yet cleared
		public static HashSet<string> UsedCoupons = new HashSet<string>();                 // "CODE/id"
		public static Dictionary<string, Coupon> Coupons;
		public static List<PromotedGame> Games;
		public static Func<DateTime> Clock = () => DateTime.Now;                          // what api/time answers

		static HttpListener listener;
		static readonly JsonSerializerOptions json = new JsonSerializerOptions {
			ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true, IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static void Start(int port, string dataDir = null)
		{
			dataDir = dataDir ?? AppContext.BaseDirectory;
			Coupons = JsonSerializer.Deserialize<Dictionary<string, Coupon>>(File.ReadAllText(Path.Combine(dataDir, "coupons.json")), json);
			Games = JsonSerializer.Deserialize<List<PromotedGame>>(File.ReadAllText(Path.Combine(dataDir, "games.json")), json);
			Requests.Clear();
			Saves.Clear();
			Rewards.Clear();
			UsedCoupons.Clear();
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			l.Start();
			listener = l;
			new Thread(() => Serve(l)) { IsBackground = true }.Start();
		}

		public static void Stop()
		{
			if (listener != null) {
				listener.Close();
				listener = null;
			}
		}

		static void Serve(HttpListener l)
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = l.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Answer(context);
				} catch (Exception e) {
					Reply(context, 500, e.Message);
				}
			}
		}

		static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			Dictionary<string, string> form = ReadForm(request);
			string entry = request.HttpMethod + " " + request.Url.AbsolutePath;
			if (form.Count > 0) {
				List<string> pairs = new List<string>();
				foreach (KeyValuePair<string, string> pair in form)
					pairs.Add(pair.Key + "=" + pair.Value);
				entry += " " + string.Join("&", pairs);
			}
			Requests.Add(entry);

			string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
			for (int i = 0; i < path.Length; i++)
				path[i] = WebUtility.UrlDecode(path[i]);

			if (path[0] == "api" && path.Length >= 2) {
				GameServer(context, path, form);
			} else if (path[0] == "Client" && path.Length == 2) {
				CrossPromotion(context, path[1], form);
			} else if (path[0] == "Icon") {
				Reply(context, 200, "", "image/png");
			} else {
				Reply(context, 404, "not found");
			}
		}

		static void GameServer(HttpListenerContext context, string[] path, Dictionary<string, string> form)
		{
			if (path[1] == "version" && path.Length == 2) {
				string version = Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.1.22";
				ReplyJson(context, new { version = version });
			} else if (path[1] == "time" && path.Length == 2) {
				ReplyJson(context, new { time = Clock().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
			} else if (path[1] == "user" && path.Length == 3 && path[2] == "save" && context.Request.HttpMethod == "POST") {
				string id;
				string data;
				if (!form.TryGetValue("id", out id) || !form.TryGetValue("jsonData", out data)) {
					Reply(context, 400, "id and jsonData are needed");
					return;
				}
				Saves[id] = data;
				ReplyJson(context, new { code = "0", msg = "saved", data = "" });
			} else if (path[1] == "user" && path.Length == 3) {
				string data;
				Saves.TryGetValue(path[2], out data);
				ReplyJson(context, new { code = "0", msg = data == null ? "no data" : "", data = data ?? "" });
			} else if (path[1] == "coupon" && path.Length == 4) {
				string code = path[2].ToUpperInvariant();
				Coupon coupon;
				if (!Coupons.TryGetValue(code, out coupon)) {
					ReplyJson(context, new { code = 1, msg = "This coupon code does not exist.", promoName = "", rewards = new List<CouponReward>() });
				} else if (!UsedCoupons.Add(code + "/" + path[3])) {
					ReplyJson(context, new { code = 2, msg = "This coupon has already been used.", promoName = coupon.promoName, rewards = new List<CouponReward>() });
				} else {
					ReplyJson(context, new { code = 0, msg = coupon.msg, promoName = coupon.promoName, rewards = coupon.rewards });
				}
			} else {
				Reply(context, 404, "not found");
			}
		}

		// Answers are text: "1|..." on success, "0|code|message" on failure; a listed game is "name&key&icon&desc".
		static void CrossPromotion(HttpListenerContext context, string page, Dictionary<string, string> form)
		{
			string user;
			form.TryGetValue("UserKey", out user);
			user = user ?? "";
			if (page == "GameStart.aspx") {
				Reply(context, 200, "1|0|OK");
			} else if (page == "GetList.aspx") {
				StringBuilder text = new StringBuilder("1");
				foreach (PromotedGame game in Games)
					text.Append("|" + game.name + "&" + game.key + "&" + game.icon + "&" + game.desc);
				Reply(context, 200, text.ToString());
			} else if (page == "Click.aspx") {
				string key;
				form.TryGetValue("DestAppKey", out key);
				PromotedGame game = Games.Find(g => g.key == key);
				if (game == null) {
					Reply(context, 200, "0|1|unknown game");
					return;
				}
				int pending;
				Rewards.TryGetValue(user, out pending);
				Rewards[user] = pending + game.reward;
				Reply(context, 200, "1|" + game.url);
			} else if (page == "RewardCheck.aspx") {
				int pending;
				Rewards.TryGetValue(user, out pending);
				string clear;
				if (form.TryGetValue("RewardClear", out clear) && clear == "1")
					Rewards.Remove(user);
				Reply(context, 200, "1|" + pending);
			} else {
				Reply(context, 404, "not found");
			}
		}

		// Form fields of a POST, url-encoded or multipart.
		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (!request.HasEntityBody)
				return form;
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			string type = request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
				string boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Split(';')[0].Trim('"');
				foreach (string part in body.Split(boundary)) {
					int nameAt = part.IndexOf("name=", StringComparison.Ordinal);
					int valueAt = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (nameAt < 0 || valueAt < 0)
						continue;
					string name = part.Substring(nameAt + 5).Split(';', '\r')[0].Trim('"');
					string value = part.Substring(valueAt + 4);
					form[name] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
				}
			} else {
				var fields = HttpUtility.ParseQueryString(body);
				foreach (string name in fields.AllKeys)
					if (name != null)
						form[name] = fields[name];
			}
			return form;
		}

		static void ReplyJson(HttpListenerContext context, object value)
		{
			Reply(context, 200, JsonSerializer.Serialize(value, json), "application/json; charset=utf-8");
		}

		static void Reply(HttpListenerContext context, int status, string text, string type = "text/plain; charset=utf-8")
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
