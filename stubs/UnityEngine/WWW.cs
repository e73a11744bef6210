// Stand-in for Unity's WWW: a real HTTP request (GET, or a multipart POST with a form).
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private volatile bool _isDone;

		public string error;
		public byte[] bytes;

		public WWW(string url, WWWForm form = null)
		{
			Send(url, form);
		}

		private async void Send(string url, WWWForm form)
		{
			try
			{
				var reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.content);
				bytes = await reply.Content.ReadAsByteArrayAsync();
				if(!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch(Exception e)
			{
				error = e.Message;
			}
			_isDone = true;
		}

		public bool isDone
		{
			get { return _isDone; }
		}

		public string text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}
	}
}
