// Stand-in for LitJson's JsonData: a parsed JSON value read by key or index, on System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonElement m_Element;

        internal JsonData(JsonElement element)
        {
            m_Element = element;
        }

        // A missing key throws KeyNotFoundException, as in LitJson.
        public JsonData this[string key]
        {
            get { return new JsonData(m_Element.GetProperty(key)); }
        }

        public JsonData this[int index]
        {
            get { return new JsonData(m_Element[index]); }
        }

        // Strings give their text; numbers, booleans, objects and arrays their JSON text.
        public override string ToString()
        {
            if (m_Element.ValueKind == JsonValueKind.String)
            {
                return m_Element.GetString();
            }
            return m_Element.GetRawText();
        }
    }
}
