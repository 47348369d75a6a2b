/*
 * Describes one POST: the controller sends Url and PostParameters, passes the response text to
 * ProcessResponse, then hands Results to RequestFinishedCallback. The JSON subclass stores
 * whatever JSON.JsonDecode returns.
 */
using System.Collections.Generic;
namespace Bridaro.Communications.Http
{
  public delegate void HttpRequestHandler(HttpPostRequest sender, object data);

  public abstract class HttpPostRequest
  {
    public abstract void ProcessResponse(string data);

    public HttpPostRequest()
    {
      PostParameters = new Dictionary<string, string>();
    }

    public string Url { get; set; }
    public Dictionary<string, string> PostParameters { get; set; }
    /// <summary>
    /// Set only by subclasses in ProcessResponse; stays null until a response is parsed.
    /// </summary>
    public object Results { get; protected set; }

    public HttpRequestHandler RequestFinishedCallback { get; set; }
    public HttpRequestHandler RequestFailedCallback { get; set; }
  }

  public class JsonHttpPostRequest : HttpPostRequest
  {
    public JsonHttpPostRequest()
      : base()
    {
    }

    public override void ProcessResponse(string data)
    {
      Results = JSON.JsonDecode(data);
    }
  }
}
