// Stand-in for Unity's WWW and WWWForm: a real HTTP POST on a background task; `yield return www` waits for the answer
// (the frame waits for it, at most the client's timeout, so runs do not hang on how fast the server answers).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		/// <summary>A file part: the form is then sent as multipart/form-data.</summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (Tuple<string, byte[], string, string> f in files)
			{
				ByteArrayContent b = new ByteArrayContent(f.Item2);
				b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
				m.Add(b, f.Item1, f.Item3);
			}
			return m;
		}
	}

	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly Task mTask;
		private volatile bool mDone;
		private byte[] mBytes = new byte[0];
		private string mError;

		/// <summary>Posts form to url at once; the answer comes on a background task.</summary>
		public WWW(string url, WWWForm form)
		{
			mTask = Task.Run(() => Post(url, form));
		}

		private async Task Post(string url, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage r = await client.PostAsync(url, form.Content()))
				{
					mBytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) mError = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { mError = e.InnerException != null ? e.InnerException.Message : e.Message; }
			mDone = true;
		}

		public override bool keepWaiting { get { mTask.Wait(); return !mDone; } }
		/// <summary>Null when the answer came back OK.</summary>
		public string error { get { return mDone ? mError : null; } }
		public string text { get { return mDone ? System.Text.Encoding.UTF8.GetString(mBytes) : ""; } }
	}
}
