// Stand-in for the MiniJSON helper (JSON to and from Hashtable/ArrayList), handing the work on to the
// framework's System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    #region Public Methods

    /// <summary>
    /// Objects become Hashtable, arrays ArrayList, numbers double, and true/false/null/strings themselves.
    /// Text that is not JSON gives null.
    /// </summary>
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }

        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Decode(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Writes a Hashtable/IDictionary, IList, string, number, bool or null as JSON, indented when prettyPrint.
    /// Non-ASCII characters are written as \u escapes when escapeUnicode, else as they are.
    /// </summary>
    public static string jsonEncode(object json, bool prettyPrint, bool escapeUnicode)
    {
        JsonWriterOptions options = new JsonWriterOptions
        {
            Indented = prettyPrint,
            Encoder = escapeUnicode ? JavaScriptEncoder.Default : JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                Encode(writer, json);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    #endregion

    #region Private Methods

    private static object Decode(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = Decode(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(Decode(item));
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

    private static void Encode(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string text)
        {
            writer.WriteStringValue(text);
        }
        else if (value is bool flag)
        {
            writer.WriteBooleanValue(flag);
        }
        else if (value is IDictionary dictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in dictionary)
            {
                writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                Encode(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IList list)
        {
            writer.WriteStartArray();
            foreach (object item in list)
            {
                Encode(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is char character)
        {
            writer.WriteStringValue(character.ToString());
        }
        else if (value is IConvertible && !(value is Enum) && IsNumber(value))
        {
            writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
        else
        {
            writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    private static bool IsNumber(object value)
    {
        switch (Type.GetTypeCode(value.GetType()))
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
        }
    }

    #endregion
}
