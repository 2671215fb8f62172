/*
 * Reads one integer from a JSON response, under the property name given at construction. A null
 * stream leaves Value at 0; otherwise the stream is parsed into a JSON token and ReadFromJson
 * pulls the named value.
 */
using System.IO;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
    public class IntegerData : Services.JsonResponseData
    {
	    protected string TokenName { get; set; }

	    public int Value { get; private set; }

	    public IntegerData(string tokenName)
	    {
		    TokenName = tokenName;
	    }

	    public override void ReadFromStream(Stream stream)
	    {
		    if (stream != null)
		    {
				JToken integerResponse = JsonHelper.CreateJsonObject(stream);
			    ReadFromJson(integerResponse);
		    }
	    }

	    public override void ReadFromJson(JToken token)
	    {
		    Value = TokenValueAsInt(token, TokenName);
	    }
    }
}
