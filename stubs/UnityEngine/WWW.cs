// Stands in for the Unity engine: WWW, a download by HTTP GET (System.Net.Http) or from a
// file:// address, waited on by a coroutine.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient();

		private readonly Task<byte[]> m_Task;

		private Texture2D m_Texture;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Download(url);
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return m_Task.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>
		/// Why the download failed ("404 Not Found", a network error), or null.
		/// </summary>
		public string error
		{
			get
			{
				if (!m_Task.IsCompleted || m_Task.Status == TaskStatus.RanToCompletion)
				{
					return null;
				}
				Exception e = m_Task.Exception?.GetBaseException();
				return e != null ? e.Message : "Aborted";
			}
		}

		public byte[] bytes
		{
			get { return m_Task.Status == TaskStatus.RanToCompletion ? m_Task.Result : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>
		/// The downloaded image; data that is not one gives the engine's 8x8 texture.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = Texture2D.FromFile(bytes);
				}
				return m_Texture;
			}
		}

		public void Dispose()
		{
		}

		private static async Task<byte[]> Download(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				return await File.ReadAllBytesAsync(new Uri(url).LocalPath);
			}
			using (HttpResponseMessage response = await s_Client.GetAsync(url))
			{
				if (!response.IsSuccessStatusCode)
				{
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				}
				return await response.Content.ReadAsByteArrayAsync();
			}
		}
	}
}
