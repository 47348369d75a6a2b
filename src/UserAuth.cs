/*
 * Keeps a single instance across scene loads and sends form posts through WWW coroutines.
 * SendEndpointRequest posts to the endpoint address, and EndpointCallback appends the reply to
 * authData and starts SendAuthRequest. AuthCallback appends that reply too. Handle waits for each
 * download, passes the text to the callback only when there is no error, and then disposes the
 * request.
 */
using UnityEngine;
using System.Collections;

public class UserAuth : MonoBehaviour
{
	private const string EndpointRequestURL = "https://www.google.com/accounts/o8/id";
	private const string appID = "YOUR_APP_ID";

	private string authData = "Callbacks:\n";

	static UserAuth _instance = null;

	public static bool authorized
	{
		get { return true; }
	}


	void Awake()
	{
		// A second instance removes only its own component, and the first one stays as _instance.
		if( _instance != null && _instance != this )
		{
			Destroy( this );
			return;
		}

		_instance = this;
		// Applied to the component, this keeps its GameObject across scene loads.
		DontDestroyOnLoad( this );
	}
	
	public static void BeginAuthorization()
	{
	}

	void SendEndpointRequest()
	{
		WWWForm form = new WWWForm();
		form.headers[ "Accept" ] = "application/xrds+xml";
		form.AddField("appID", appID );

		Request(form, EndpointRequestURL, EndpointCallback);
	}

	void SendAuthRequest(string endpoint)
	{
		WWWForm form = new WWWForm();
		form.AddField("appID", appID );

		Request(form, endpoint, AuthCallback);
	}

	void Request(WWWForm form, string URL, Callback callback)
	{	
		StartCoroutine( Handle( new WWW( URL, form ), callback ) );
	}

	public IEnumerator Handle( WWW www, Callback callback ) 
	{
			yield return www;
			// With no callback, the response is only logged. With a callback, an error means
			// nothing is called.
			if( callback != null )
			{
				if( www.error == null )
				{
					callback(www.text);
				}
				// This clears only the coroutine's local copy of the delegate.
				callback = null;
			}
			else
			{				
				Debug.Log( www.text );
			}
			
			www.Dispose();
	}

	void EndpointCallback(string data)
	{
		authData += data + "\n";
		
		string endpoint = string.Empty;
		
		SendAuthRequest(endpoint);
	}

	void AuthCallback(string data)
	{
		authData += data + "\n";
	}

	public delegate void Callback(string data);

	public enum Status
	{
		None,
		EndpointRequest,
		AuthRequest,
		Success,
		Failure
	}
}
