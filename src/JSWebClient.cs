/*
 * Passes the same request-ID protocol to a Java controller object through AndroidJavaObject, and
 * that object assigns the IDs, tracks completion and returns the contents.
 */
using UnityEngine;

public class JSWebClient : IJSWebClient {

    private JSWebClient() {}

    private static JSWebClient _instance;

    static JSWebClient() {}

    private static AndroidJavaObject _jsAsyncRequestController;

    public static IJSWebClient GetInstance() {
        if( null == _instance ) {
            _instance = new JSWebClient();
        }

        return _instance;
    }

    public int SubmitHttpRequest(string url, string postBody) {
        // The controller is created once, on the first submit. Poll and Get use this shared
        // object, so they depend on a submit having run first.
        if (null == _jsAsyncRequestController) {
            _jsAsyncRequestController = new AndroidJavaObject
                ("net.tortatro.AndroidComms.JSAsyncRequestController");
        }

        int requestID = _jsAsyncRequestController.Call<int>("SendRequest", url, postBody);
        return requestID;
    }

    public int PollHttpRequest() {
        int responseID = _jsAsyncRequestController.Call<int>("Poll");

        return responseID;
    }

    public string GetHttpRequestContents(int requestID) {
        string requestResult = _jsAsyncRequestController.Call<string>("GetRequestContents", requestID);
        return requestResult;
    }

}
