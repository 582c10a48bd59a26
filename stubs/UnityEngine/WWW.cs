// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, a real HTTP POST. A request for an
// address in redirects goes to the address on this machine that the host set for it. A coroutine
// that yields a WWW resumes on the next frame with its text or error: the engine waits for the
// answer before it runs that frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}
	}

	public class WWW
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		private readonly Task m_task;

		/// <summary>Server address -> the address on this machine that stands in for it.</summary>
		public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

		public WWW(string url, WWWForm form)
		{
			foreach (KeyValuePair<string, string> redirect in redirects)
			{
				if (url.StartsWith(redirect.Key + "/", StringComparison.Ordinal))
					url = redirect.Value + url.Substring(redirect.Key.Length);
			}
			m_task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields));
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.GetBaseException().Message;
					text = "";
				}
			});
		}

		public string text { get; private set; } = "";
		public string error { get; private set; }
		/// <summary>Waits until the answer (or the error) is in.</summary>
		internal void Finish() { m_task.Wait(); }
	}
}
