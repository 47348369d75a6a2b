/*
 * Runs a one-thread HTTP listener on a free loopback port. The constructor starts it, and Serve
 * answers requests one at a time, recording each content type and body in matching order until
 * Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// A small HTTP server on 127.0.0.1 for the tests: it keeps each request's content type and body and
// answers with what the test's responder returns.
public sealed class LoopbackServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Func<string, string, string> responder;
	/// <summary>
	/// Both lists are filled together under the bodies lock, so index i in each belongs to the same
	/// request.
	/// </summary>
	public readonly List<string> bodies = new List<string>();
	public readonly List<string> contentTypes = new List<string>();
	public readonly string url;

	public LoopbackServer(Func<string, string, string> responder)
	{
		this.responder = responder;
		url = "http://127.0.0.1:" + FreePort() + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static int FreePort()
	{
		// Port 0 lets the system choose a free port; the socket is stopped again so the caller can
		// bind that port.
		var socket = new TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		int port = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		return port;
	}

	void Serve()
	{
		// GetContext blocks until a request arrives; once Dispose closes the listener it throws,
		// and the catches below let the thread end quietly.
		try
		{
			while (listener.IsListening)
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string contentType = context.Request.ContentType;
				lock (bodies)
				{
					bodies.Add(body);
					contentTypes.Add(contentType);
				}
				byte[] reply = Encoding.UTF8.GetBytes(responder(contentType, body));
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
		}
		catch (HttpListenerException) { }
		catch (ObjectDisposedException) { }
	}

	public void Dispose()
	{
		listener.Close();
	}
}
