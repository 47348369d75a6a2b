/*
 * Runs HTTP POST requests through Unity's WWW class behind the IJSWebClient interface and tracks
 * each one by an integer ID. SubmitHttpRequest rebuilds WWWForm fields from a multipart text body
 * and starts the request. PollHttpRequest reports a finished ID, and GetHttpRequestContents reads
 * that request's result and drops it. The static dictionary holds every request from submit until
 * read, so each ID that is polled should then be read once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class EditorWebClient : IJSWebClient {

    private EditorWebClient() {}

    private static EditorWebClient _instance = null;

    /// <summary>
    /// Counts up from 0 and is never reset, so each submit within the process gets a new ID.
    /// </summary>
    private static int _nextRequestID = 0;

    /// <summary>
    /// Holds each started request until GetHttpRequestContents removes it; only SubmitHttpRequest
    /// adds entries.
    /// </summary>
    private static Dictionary<int /*request ID*/, WWW> requestCalls
        = new Dictionary<int, WWW>();

    public static IJSWebClient GetInstance() {
        if( null == _instance ) {
            _instance = new EditorWebClient();
        }

        return _instance;
    }

    public int SubmitHttpRequest(string url, string postBody) {
        int theRequestID = _nextRequestID++;

        WWWForm form = new WWWForm();
        // Carriage returns are removed so that lines split on newline alone and the length check
        // below compares against a single trailing character.
        string postBodyNoCarriageReturns = postBody.Replace("\r", string.Empty);

        const string BOUNDARY_BEGIN
            = "--BE3D987A-D509-42C6-849D-E5E0A7CED605";
        // Each pass consumes one part: for a part made of the marker, a line such as name="user",
        // a blank line and the line bob, it adds the field user with the value bob.
        while (postBodyNoCarriageReturns.IndexOf(BOUNDARY_BEGIN) > -1) {
            postBodyNoCarriageReturns
                = postBodyNoCarriageReturns.TrimStart(new char[] {'\n'});
            if (postBodyNoCarriageReturns.Length == BOUNDARY_BEGIN.Length + 1) {
                // The remainder ends with a trailing newline only; ignore it.
                break;
            }

            int startIndexOfMoreOfTheBoundary
                = postBodyNoCarriageReturns.IndexOf(BOUNDARY_BEGIN);
            string lessOfTheBoundary = postBodyNoCarriageReturns
                .Substring(startIndexOfMoreOfTheBoundary + BOUNDARY_BEGIN.Length);
            lessOfTheBoundary = lessOfTheBoundary.TrimStart(new char[] {'\n'});
            StringReader sr = new StringReader(lessOfTheBoundary);
            string nameLine = sr.ReadLine();
            // Takes the text between the first and the last double quote of the line, so a line
            // with one quoted name yields just that name.
            int startIndexOfQuotedDataName
                = nameLine.IndexOf("\"") + 1;
            int lastIndexOfQuotedDatName
                = nameLine.LastIndexOf("\"");
            string dataName = nameLine.Substring(startIndexOfQuotedDataName
                                                 , lastIndexOfQuotedDatName - startIndexOfQuotedDataName);
            // The blank line after the name is skipped; only the next single line is kept as the
            // value.
            sr.ReadLine();
            string dataValue = sr.ReadLine();
            form.AddField(dataName, dataValue);
            sr.Close();
            
            // Focus on the rest of the message body, which occurs after a match of the
            // field subject-line boundary.
            postBodyNoCarriageReturns
                = lessOfTheBoundary.Substring(lessOfTheBoundary.IndexOf(BOUNDARY_BEGIN));
        }

        WWW www = new WWW(url, form);
        // Stored under the new ID so PollHttpRequest can check isDone later; the WWW begins its
        // request when constructed.
        requestCalls[theRequestID] = www;

        return theRequestID;
    }

    public int PollHttpRequest() {
        // Stays -1 when the dictionary is empty or no request has finished. Otherwise the first
        // finished ID in enumeration order is returned, and the same ID keeps being returned until
        // it is read.
        int completedRequestID = -1;

        IEnumerator enumRequestIDs = requestCalls.Keys.GetEnumerator();
        int requestID;
        while (enumRequestIDs.MoveNext()) {
            requestID = (int)enumRequestIDs.Current;
            if (requestCalls[requestID].isDone) {
                completedRequestID = requestID;
                break;
            }
        }

        return completedRequestID;
    }

    public string GetHttpRequestContents(int requestID) {
        // An unknown ID throws KeyNotFoundException. The result falls back from text, to the raw
        // bytes decoded as ASCII, to the error string.
        string sRequestResult = requestCalls[requestID].text;

        // Cf. https://docs.unity3d.com/ScriptReference/WWW-text.html:
        // 
        // If WWW.error is not empty, data may contain the server's error
        // resposne, available as a String, text matches
        // Encoding.Default.GetString(returnedData)

        if (sRequestResult == null
            && requestCalls[requestID].bytes != null) {
            sRequestResult = Encoding.ASCII.GetString(requestCalls[requestID].bytes);
        }

        if (sRequestResult == null) {
            sRequestResult = requestCalls[requestID].error;
        }

        // Removing the entry here means a second read of the same ID throws.
        requestCalls.Remove(requestID);

        return sRequestResult;
    }
}
