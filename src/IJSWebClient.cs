/*
 * HTTP client contract in which an int request ID links submitting, polling and reading a
 * response's contents.
 */
using UnityEngine;

public interface IJSWebClient
{
	int SubmitHttpRequest(string method, string fuckingJniWillNotConvertDotNetHashtableIntoJavaHashtableSoHereIsAStupidFuckingPostBodyWithRetardedFuckingGuidBoundariesHAVEANICEFUCKINGDAY);
	int PollHttpRequest();
	string GetHttpRequestContents(int requestID);
}
