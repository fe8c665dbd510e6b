// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET/POST through HttpClient, or a file:// read, finished on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string err;
		byte[] body = new byte[0];

		public WWW(string url) : this(url, null) { }

		// With postData the request is a POST, as in Unity.
		public WWW(string url, byte[] postData)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) { err = "No Internet"; done = true; return; }
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) body = File.ReadAllBytes(new Uri(url).LocalPath);
					else
					{
						using HttpResponseMessage r = postData == null ? await client.GetAsync(url) : await client.PostAsync(url, new ByteArrayContent(postData));
						body = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e.Message; }
				done = true;
			});
		}

		public override bool keepWaiting => !done;
		public string error => done ? err : null;
		public byte[] bytes => done ? body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public string data => text;

		// A new texture each call, as in Unity.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);
	}
}
