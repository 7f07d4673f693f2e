// Stand-in for UnityEngine.WWW/WWWForm (real HTTP through HttpClient) and AndroidJavaClass/AndroidJavaObject (the device-id call chain).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// The request runs on a background task; a coroutine yielding it resumes once isDone. Each frame
	// waits for the requests in flight, so an answer never depends on how fast frames run.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<Task> inFlight = new List<Task>();

		internal static void WaitForRequests()
		{
			Task[] tasks;
			lock (inFlight) { tasks = inFlight.ToArray(); inFlight.Clear(); }
			Task.WaitAll(tasks, TimeSpan.FromSeconds(30));
		}
		volatile bool done;
		byte[] data;
		string mError;

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? mError : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task request = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null
						? await client.GetAsync(url)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) mError = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { mError = e.Message; }
				done = true;
			});
			lock (inFlight) inFlight.Add(request);
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		/// <summary>
		/// Dispose does nothing in this stub, so a running request goes on to the end, unlike
		/// Unity, which aborts an ongoing download.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		// Objects along the chain are plain handles; Settings.Secure.getString(resolver, "android_id") is the device id.
		T Answer<T>(string member, object[] args)
		{
			object r = null;
			if (typeof(T) == typeof(AndroidJavaObject)) r = new AndroidJavaObject(className + "." + member);
			else if (member == "getString" && args.Length == 2 && "android_id".Equals(args[1])) r = SystemInfo.deviceUniqueIdentifier;
			return r == null ? default(T) : (T)r;
		}
		public T Get<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		/// <summary>
		/// The void calls do nothing, and every lookup other than an object handle or the
		/// android_id string gives the default value; on a device, Unity runs the Java member
		/// through JNI.
		/// </summary>
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
