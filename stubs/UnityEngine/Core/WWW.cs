// Stand-in for the Unity engine: UnityEngine.WWW, a real HTTP GET through HttpClient (file:// URLs read the file).
// It runs in the background; isDone turns true when the answer is in, and a coroutine yielding it waits till then.
// error is null on a 2xx answer, else "<status> <reason>" or the failure's message.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				Uri uri = new Uri(m_Url);
				if (uri.IsFile)
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage response = await s_Client.GetAsync(uri))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			finally
			{
				m_Done = true;
			}
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public override bool keepWaiting
		{
			get { return !m_Done; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// A new texture from the downloaded image.
		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				return texture;
			}
		}

		public void Dispose()
		{
		}
	}

	// Fields for a form post; only gathered here (the one caller hands it to a sign-in plug-in that sends nothing).
	public class WWWForm
	{
		readonly MultipartFormDataContent m_Content = new MultipartFormDataContent();

		public void AddField(string fieldName, string value)
		{
			m_Content.Add(new StringContent(value ?? ""), fieldName);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			m_Content.Add(new ByteArrayContent(contents ?? new byte[0]), fieldName, fileName);
		}
	}
}
