// Plain stand-in for the Java plug-in net.tortatro.AndroidComms.JSAsyncRequestController that
// JSWebClient reaches through AndroidJavaObject: it posts the multipart body it is given to the URL
// for real (the boundary is the body's first line), and hands back finished requests by ID.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace net.tortatro.AndroidComms
{
	public class JSAsyncRequestController
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Dictionary<int, Task<string>> requests = new Dictionary<int, Task<string>>();
		private int nextRequestID = 0;

		public int SendRequest(string url, string postBody)
		{
			string boundary = postBody.Substring(2, postBody.IndexOf('\r') - 2);
			var content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(postBody));
			content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data; boundary=" + boundary);
			requests[nextRequestID] = Post(url, content);
			return nextRequestID++;
		}

		private static async Task<string> Post(string url, HttpContent content)
		{
			try
			{
				using (var response = await client.PostAsync(url, content))
					return await response.Content.ReadAsStringAsync();
			}
			catch (HttpRequestException e)
			{
				return e.Message;
			}
		}

		// The first finished request, or -1 while none is.
		public int Poll()
		{
			foreach (var request in requests)
				if (request.Value.IsCompleted)
					return request.Key;
			return -1;
		}

		// Each result is read once.
		public string GetRequestContents(int requestID)
		{
			string contents = requests[requestID].Result;
			requests.Remove(requestID);
			return contents;
		}
	}
}
