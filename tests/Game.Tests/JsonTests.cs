/*
 * Decodes JSON into Hashtable, ArrayList, double, bool and null values, and checks that encoding
 * then decoding keeps them. Malformed text must decode to null.
 */
using System.Collections;
using Bridaro.Communications.Http;
using Xunit;

public class JsonTests
{
	[Fact]
	public void NestedObjectsAndArraysRoundTrip()
	{
		string text = "{\"name\":\"a \\\"b\\\"\\n\",\"turns\":[1,2.5,-3e2],\"over\":false,\"meta\":{\"list\":[],\"none\":null}}";
		var decoded = (Hashtable)JSON.JsonDecode(text);

		Assert.Equal("a \"b\"\n", decoded["name"]);
		// Every number decodes as a double, so -3e2 becomes -300.0.
		Assert.Equal(new ArrayList { 1.0, 2.5, -300.0 }, (ArrayList)decoded["turns"]);
		Assert.Equal(false, decoded["over"]);
		var meta = (Hashtable)decoded["meta"];
		Assert.Empty((ArrayList)meta["list"]);
		Assert.True(meta.ContainsKey("none"));
		Assert.Null(meta["none"]);

		var again = (Hashtable)JSON.JsonDecode(JSON.JsonEncode(decoded));
		Assert.Equal(decoded["name"], again["name"]);
		Assert.Equal((ArrayList)decoded["turns"], (ArrayList)again["turns"]);
		Assert.Equal(false, again["over"]);
	}

	/// <summary>
	/// The cases are an unclosed object, a trailing comma, an unquoted key, an unterminated string
	/// and text after the value.
	/// </summary>
	[Theory]
	[InlineData("{\"a\":1")]
	[InlineData("[1,2,]")]
	[InlineData("{a:1}")]
	[InlineData("\"open")]
	[InlineData("[1] 2")]
	public void MalformedTextGivesNull(string text)
	{
		Assert.Null(JSON.JsonDecode(text));
	}
}
