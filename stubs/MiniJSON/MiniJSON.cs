// Stand-in for the MiniJSON plug-in: JSON to and from Hashtable/ArrayList (numbers as double), parsed by System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
    // Returns null when the text is not valid JSON, as MiniJSON does.
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return ToValue(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string jsonEncode(object json)
    {
        StringBuilder builder = new StringBuilder();
        WriteValue(builder, json);
        return builder.ToString();
    }

    static object ToValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = ToValue(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToValue(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    static void WriteValue(StringBuilder builder, object value)
    {
        if (value == null)
        {
            builder.Append("null");
        }
        else if (value is string || value is char || value is Enum)
        {
            WriteString(builder, value.ToString());
        }
        else if (value is bool b)
        {
            builder.Append(b ? "true" : "false");
        }
        else if (value is IDictionary dictionary)
        {
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                WriteString(builder, entry.Key.ToString());
                builder.Append(':');
                WriteValue(builder, entry.Value);
            }
            builder.Append('}');
        }
        else if (value is IList list)
        {
            builder.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                WriteValue(builder, list[i]);
            }
            builder.Append(']');
        }
        else if (value is IConvertible convertible && IsNumber(value))
        {
            builder.Append(convertible.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            WriteString(builder, value.ToString());
        }
    }

    static bool IsNumber(object value)
    {
        return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
            || value is long || value is ulong || value is float || value is double || value is decimal;
    }

    static void WriteString(StringBuilder builder, string text)
    {
        builder.Append('"');
        foreach (char c in text)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\b': builder.Append("\\b"); break;
                case '\f': builder.Append("\\f"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        builder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
        builder.Append('"');
    }
}
