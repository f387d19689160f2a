// Stand-in for LitJson's JsonMapper: parses JSON text into JsonData with System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JsonData(doc.RootElement.Clone());
            }
        }
    }
}
