/*
 * Queues multipart form POST requests, starts them asynchronously a few at a time, and hands their
 * results back on the caller's thread. Callers add requests with QueueRequest and must call
 * ServiceController repeatedly; each call starts at most one pending request, and only while fewer
 * than five are active, then runs finished callbacks. ProcessRequest chains BeginGetRequestStream,
 * which writes the body from GeneratePostBody, into BeginGetResponse, whose handler parses the
 * reply and moves the request to the finished list. The three lists are shared with background
 * callbacks, so every access takes the same lock.
 */
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System;

namespace Bridaro.Communications.Http
{
  public class HttpController
  {
    /// <summary>
    /// Separates the form parts; values are written unescaped, so no parameter value may contain
    /// this text.
    /// </summary>
    private const string HttpPostBoundary = "3i2ndDfv2rTHiSisAbouNdArYfORhtTPEefj3q2f";
    /// <summary>
    /// Caps requests in flight; the rest wait in the pending list until RequestFinished frees a
    /// slot.
    /// </summary>
    private const int MaximumActiveRequests = 5;

    private List<HttpPostRequest> _pendingRequests = null;
    private List<HttpPostRequest> _activeRequests = null;
    /// <summary>
    /// Single lock object guarding all three lists, which the background HTTP callbacks also touch.
    /// </summary>
    private const string CollectionLock = "fuck .net sometimes... srsly";

    /// <summary>
    /// Successful requests waiting for ServiceController to invoke their finished callback; failed
    /// requests are never added here.
    /// </summary>
    private List<HttpPostRequest> _finishedRequests = null;

    public HttpController()
    {
      _activeRequests = new List<HttpPostRequest>();
      _pendingRequests = new List<HttpPostRequest>();
      _finishedRequests = new List<HttpPostRequest>();
    }

    /// <summary>
    /// Finished callbacks run here on the caller's thread with the lock held; because the lock is
    /// re-entrant, they may call QueueRequest.
    /// </summary>
    public void ServiceController()
    {
      lock (CollectionLock)
      {
        if (_pendingRequests.Count > 0 && _activeRequests.Count < MaximumActiveRequests)
        {
          var nextRequest = _pendingRequests[0];

          Console.Out.WriteLine("Processing Request: {0}", nextRequest.Url);
          foreach (var kvp in nextRequest.PostParameters)
          {
            Console.Out.WriteLine("\t{0}: {1}", kvp.Key, kvp.Value);
          }

          _pendingRequests.Remove(nextRequest);
          // Returns at once after starting the async chain; the request stays in the active list
          // until RequestFinished removes it.
          ProcessRequest(nextRequest);
          _activeRequests.Add(nextRequest);
        }

        // Removal is deferred so the list is not changed while it is being enumerated.
        var removals = new List<HttpPostRequest>();
        foreach (var finishedRequest in _finishedRequests)
        {
          if (finishedRequest.RequestFinishedCallback != null)
            finishedRequest.RequestFinishedCallback.Invoke(finishedRequest, finishedRequest.Results);
          removals.Add(finishedRequest);
        }

        foreach (var removedRequest in removals)
        {
          _finishedRequests.Remove(removedRequest);
        }
      }
    }

    public void QueueRequest(HttpPostRequest request)
    {
      lock(CollectionLock)
      {
        _pendingRequests.Add(request);
      }
    }
 
    #region Private Methods
    /// <summary>
    /// Frees an active slot; reached from both the success and the failure paths.
    /// </summary>
    private void RequestFinished(HttpPostRequest request)
    {
      lock (CollectionLock)
      {
        _activeRequests.Remove(request);
      }
    }

    private void ProcessRequest(HttpPostRequest request)
    {      
      var webRequest = WebRequest.Create(request.Url) as HttpWebRequest;
      if ( webRequest == null )
      {
        throw new Exception("Failed to create httpwebrequest... wtf");
      }

      // setup our response handler for later use
      AsyncCallback responseCallback = (result) =>
        {
          // Runs on a background thread once the server answers; the failure callback fires here,
          // not through ServiceController.
          try
          {
            var response = webRequest.EndGetResponse(result) as HttpWebResponse;
            using (var input = new StreamReader(response.GetResponseStream()))
            {              
              var data = input.ReadToEnd();
              Console.Out.WriteLine("Read: {0}", data);
              request.ProcessResponse(data);
              
              lock(CollectionLock)
              {
                _finishedRequests.Add(request);
              }
            }
          }
          catch (Exception e)
          {
            Console.Out.WriteLine("Exception from server: {0}", e.ToString());
            if (request.RequestFailedCallback != null)
              request.RequestFailedCallback.Invoke(request, null);
          }

          RequestFinished(request);
        };

      // put together the post body
      var postBody = GeneratePostBody(request);

      webRequest.Method = "POST";
      webRequest.ContentType = string.Format("multipart/form-data; boundary={0}", HttpPostBoundary);
      // Byte count of the UTF-8 body, which can exceed the character count.
      webRequest.ContentLength = postBody.Length;

      // Writes the body, then asks for the response; if the write fails, the request ends without
      // a response ever being requested.
      AsyncCallback requestCallback = (result) =>
        {
          try
          {
            using (var requestStream = webRequest.EndGetRequestStream(result))
            {
              requestStream.Write(postBody, 0, postBody.Length);
              requestStream.Flush();
              requestStream.Close();
            }
          }
          catch (Exception)
          {
            Console.Out.WriteLine("Failed to connect to server...");
            if (request.RequestFailedCallback != null)
			{
				request.RequestFailedCallback.Invoke(request, null);
			}
			RequestFinished(request);
			return;
          }

          webRequest.BeginGetResponse(responseCallback, null);
        };

      // Only this call runs on the caller's thread; everything after it happens in the callbacks
      // above.
      webRequest.BeginGetRequestStream(requestCallback, null);
    }

    /// <summary>
    /// With boundary B and one parameter a=1, the loop yields "--B\r\nContent-Disposition:
    /// form-data; name="a"\r\n\r\n1\r\n--B\r\n"; dropping the final CRLF and appending "--\r\n"
    /// ends it as "\r\n--B--\r\n". With no parameters, the body is "--B--\r\n".
    /// </summary>
    private byte[] GeneratePostBody(HttpPostRequest request)
    {
      const string Eol = "\r\n";
      // prepend the eol to the boundary so we don't have to keep passing it around all the time
      var boundary = string.Format("{1}--{0}{1}", HttpPostBoundary, Eol);

      var contentBuilder = new StringBuilder();
      // start with the boundary
      contentBuilder.Append(string.Format("--{0}{1}", HttpPostBoundary, Eol));

      foreach (var keypair in request.PostParameters)
      {
        // Each part carries only this header, then a blank line, then the raw value.
        contentBuilder.Append(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", keypair.Key, Eol));
        contentBuilder.Append(keypair.Value);
        contentBuilder.Append(boundary);
      }

      // turn the last boundary into the closing delimiter
      contentBuilder.Length -= Eol.Length;
      contentBuilder.Append("--" + Eol);

      return System.Text.Encoding.UTF8.GetBytes(contentBuilder.ToString());
    }
    #endregion
  }
}
