// Engine stand-in: an HTTP POST started at once through the SDK's HTTP client (which honours http_proxy).
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		private static HttpClient client = new HttpClient();
		private volatile bool done;
		private string errorText;

		public WWW(string url, WWWForm form) : this(url, form.data) {
		}

		// Posts the bytes as application/x-www-form-urlencoded.
		public WWW(string url, byte[] postData) {
			ByteArrayContent content = new ByteArrayContent(postData);
			content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			try {
				client.PostAsync(url, content).ContinueWith(new Action<Task<HttpResponseMessage>>(Finish));
			}
			catch(Exception e) {
				errorText = e.Message;
				done = true;
			}
		}

		private void Finish(Task<HttpResponseMessage> task) {
			try {
				// Only the status code decides the outcome. The response body is never read,
				// unlike Unity's WWW, whose text and bytes carry it.
				HttpResponseMessage response = task.Result;
				if(!response.IsSuccessStatusCode) { errorText = (int)response.StatusCode + " " + response.ReasonPhrase; }
			}
			catch(Exception e) {
				errorText = e.GetBaseException().Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		// null when the request succeeded.
		public string error { get { return done ? errorText : null; } }
	}

	// Form fields, url-encoded.
	public class WWWForm {
		private StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value) {
			if(fields.Length > 0) { fields.Append('&'); }
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}
}
