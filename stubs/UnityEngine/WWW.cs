// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, a real HTTP request whose text or
// error is ready when isDone turns true.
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

		public WWW(string url, WWWForm form)
		{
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
		public bool isDone { get { return m_task.IsCompleted; } }
	}
}
