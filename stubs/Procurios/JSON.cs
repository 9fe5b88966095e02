// Replacement of the outside JSON encoder that GameAnalytics calls: it hands on to System.Text.Json.
namespace Procurios.Public
{
	public class JSON
	{
		/// Encodes a Hashtable, array, string or number as JSON text; a Hashtable becomes a JSON object.
		public static string JsonEncode(object json)
		{
			return System.Text.Json.JsonSerializer.Serialize(json);
		}
	}
}
