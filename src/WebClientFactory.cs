/// <summary>
/// Returns the editor client inside the Unity editor, otherwise the JSWebClient instance.
/// </summary>
public class WebClientFactory
{
	private WebClientFactory() {}
	
	public static IJSWebClient GetWebClient()
	{
		if (UnityEngine.Application.isEditor == true)
		{
    		return EditorWebClient.GetInstance();
		}
		else
		{
    		return JSWebClient.GetInstance();
		}
	}
}
