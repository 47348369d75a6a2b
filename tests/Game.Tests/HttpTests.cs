/*
 * Drives the HTTP layer against a LoopbackServer on 127.0.0.1. It covers the queued
 * HttpController, which posts multipart requests and decodes JSON replies or reports failures, and
 * the two IJSWebClient kinds that WebClientFactory picks by EngineHost.isEditor. Controller tests
 * call ServiceController over and over inside WaitFor. Web client tests submit, poll until their
 * id comes back, then read the contents once.
 */
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Bridaro.Communications.Http;
using UnityEngine;
using Xunit;

public class HttpTests
{
	/// <summary>
	/// Polls every 10 ms for up to 10 seconds, then evaluates the condition once more, so a
	/// condition that turns true right at the deadline still passes.
	/// </summary>
	static bool WaitFor(System.Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 10000)
			Thread.Sleep(10);
		return condition();
	}

	[Fact]
	public void HttpControllerPostsQueuedJsonRequestAndHandsOnTheDecodedReply()
	{
		using (var server = new LoopbackServer((type, body) => "{\"games\":[{\"id\":7,\"open\":true}],\"user\":\"ann\"}"))
		{
			var controller = new HttpController();
			object results = null;
			var request = new JsonHttpPostRequest { Url = server.url + "MultiplayerGames" };
			request.PostParameters.Add("gameId", "42");
			request.RequestFinishedCallback = (sender, data) => results = data;
			controller.QueueRequest(new JsonHttpPostRequest { Url = "not a url" });
			controller.QueueRequest(request);
			Assert.ThrowsAny<System.UriFormatException>(() => controller.ServiceController());	// the malformed one leaves the queue

			// Each poll services the queue again, and the finished callback fills results once the
			// reply is decoded.
			Assert.True(WaitFor(() => { controller.ServiceController(); return results != null; }));
			var table = (Hashtable)results;
			Assert.Equal("ann", table["user"]);
			// Numbers decode as doubles, so the id 7 compares as 7.0.
			Assert.Equal(7.0, ((Hashtable)((ArrayList)table["games"])[0])["id"]);
			Assert.Contains("name=\"gameId\"\r\n\r\n42", server.bodies[0]);
			Assert.StartsWith("multipart/form-data; boundary=", server.contentTypes[0]);
			// The boundary is the text after '=' in the content type, and the body must close with
			// the final delimiter "\r\n--" + boundary + "--\r\n".
			Assert.EndsWith("\r\n--" + server.contentTypes[0].Split('=')[1] + "--\r\n", server.bodies[0]);
		}
	}

	[Fact]
	public void HttpControllerReportsFailureWhenNoServerListensAndFreesTheSlot()
	{
		var controller = new HttpController();
		// FreePort's port had a listener only for a moment and was closed again, so every post to
		// it fails.
		string deadUrl = "http://127.0.0.1:" + LoopbackServer.FreePort() + "/";
		int failures = 0;
		for (int i = 0; i < 6; i++)
		{
			var request = new JsonHttpPostRequest { Url = deadUrl };
			// Interlocked keeps the count exact whichever thread runs the callback.
			request.RequestFailedCallback = (sender, data) => Interlocked.Increment(ref failures);
			controller.QueueRequest(request);
		}
		// Six requests through five active slots: the sixth starts only once a failed one freed its slot.
		Assert.True(WaitFor(() => { controller.ServiceController(); return failures == 6; }));
	}

	[Fact]
	public void EditorWebClientSplitsTheMultipartBodyIntoFormFieldsAndReadsEachResultOnce()
	{
		EngineHost.Reset();
		EngineHost.isEditor = true;
		using (var server = new LoopbackServer((type, body) => "echo " + body))
		{
			IJSWebClient client = WebClientFactory.GetWebClient();
			Assert.IsType<EditorWebClient>(client);
			const string boundary = "BE3D987A-D509-42C6-849D-E5E0A7CED605";
			string postBody = "--" + boundary + "\r\n"
				+ "Content-Disposition: form-data; name=\"uid\"\r\n\r\nann\r\n--" + boundary + "\r\n"
				+ "Content-Disposition: form-data; name=\"gameId\"\r\n\r\n42\r\n--" + boundary + "\r\n";

			// The echo reply carries back what the server received, so the uid=ann and gameId=42
			// checks show the editor client sent the multipart parts as separate form fields.
			int id = client.SubmitHttpRequest(server.url + "SetGame", postBody);
			Assert.True(WaitFor(() => client.PollHttpRequest() == id));
			string contents = client.GetHttpRequestContents(id);

			Assert.StartsWith("echo ", contents);
			Assert.Contains("uid=ann", contents);
			Assert.Contains("gameId=42", contents);
			// Once read, a result is gone: polling finds nothing (-1), and reading the same id
			// again throws.
			Assert.Equal(-1, client.PollHttpRequest());
			Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => client.GetHttpRequestContents(id));
		}
	}

	[Fact]
	public void JSWebClientSubmitsPollsAndReadsThroughTheJavaController()
	{
		EngineHost.Reset();
		EngineHost.isEditor = false;
		// The reply is the JSON only if the raw multipart field reaches the server unchanged;
		// otherwise the server answers "bad".
		using (var server = new LoopbackServer((type, body) => body.Contains("name=\"uid\"\r\n\r\nann") ? "{\"ok\":true}" : "bad"))
		{
			IJSWebClient client = WebClientFactory.GetWebClient();
			Assert.IsType<JSWebClient>(client);
			string postBody = "--B1\r\nContent-Disposition: form-data; name=\"uid\"\r\n\r\nann\r\n--B1\r\n";

			int id = client.SubmitHttpRequest(server.url + "Login", postBody);
			Assert.True(WaitFor(() => client.PollHttpRequest() == id));

			Assert.Equal("{\"ok\":true}", client.GetHttpRequestContents(id));
			Assert.StartsWith("multipart/form-data; boundary=B1", server.contentTypes[0]);
			Assert.Equal(-1, client.PollHttpRequest());
		}
	}
}
