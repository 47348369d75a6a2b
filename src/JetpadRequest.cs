/*
 * Holds one HTTP request's URL, POST parameters, timeout and start time, and sends its outcome to
 * two events. ProcessResponse decodes the JSON reply and raises RequestFinishedCallback, or, when
 * the raw text flags failure, passes the decoded description to ProcessError, which raises
 * RequestFailedCallback. HasTimedOut only reports; CauseTimeout raises the failure event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bridaro.Communications.Http;

public class JetpadRequest
{
	public event JetpadRequestHandler RequestFinishedCallback;
	public event JetpadRequestHandler RequestFailedCallback;
	public string Url { get; set; }
	public Dictionary<string, string> PostParameters { get; set; }
	public object Results { get; protected set; }
	public int Timeout { get; set;}
	public DateTime StartTime { get; set; }
	public int ID { get; set; } //optional to distinguish between similar requests
	/// <summary>
	/// Last path segment of Url, so a URL ending in /Heartbeat gives Heartbeat; it is empty when
	/// Url is empty or ends with a slash.
	/// </summary>
	public string Method
	{
		get 
		{ 
			string method = string.Empty;
			if (!string.IsNullOrEmpty(Url))
				method = Url.Split('/').Last<string>(); 
			return method;
		}
	}

	public JetpadRequest()
	{
		PostParameters = new Dictionary<string, string>();
		Timeout = 10000;
	}

	public void ProcessResponse(string response)
	{
		if (Constants.DEBUG_SPAM && Method != "Heartbeat")
			Debug.Log(String.Format("JetpadRequest.ProcessResponse() Method {1} data = [{0}]", response, Method));
		Results = JSON.JsonDecode(response);
		// The marker is matched in the raw text, so it must appear with exactly this spacing; the
		// decoded result must then be a Hashtable with a description entry.
		if (response.IndexOf("\"request_did_fail\": \"True\"") >= 0)
		{
			Hashtable table = Results as Hashtable;
			ProcessError((string)table["description"]);
		}
		else 
		{
			if (RequestFinishedCallback != null)
				RequestFinishedCallback(this, Results);
		}
	}
	
	public void ProcessError(string error)
	{
		if (Constants.DEBUG_SPAM && Method != "Heartbeat")
			Debug.Log(String.Format("JetpadRequest.ProcessError() method {0} failed, error: {1}", Method, error));
		Results = null;
		if (RequestFailedCallback != null)
			RequestFailedCallback(this, error);
	}

	public bool HasTimedOut()
	{
		// Timeout is in milliseconds and StartTime must be set by the sender; with the default of
		// 10000, a request started 10.5 s ago counts as timed out.
		bool timedOut = (DateTime.Now - StartTime).TotalMilliseconds >= Timeout;
		if (Constants.DEBUG_SPAM && timedOut)
			Debug.Log(String.Format("JetpadRequest.HasTimedOut() soft timeout: {0}", Url));
		return timedOut;
	}
	
	public void CauseTimeout()
	{
		if (Constants.DEBUG_SPAM)
			Debug.Log(String.Format("JetpadRequest.CauseTimeout() method {0} forced to timeout", Method));
		Results = null;
		if (RequestFailedCallback != null)
			RequestFailedCallback(this, "Soft Timeout");
	}
}
