using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

/// <summary>
/// JSON text to and from the game's plain values, on Newtonsoft.Json. Parsing gives
/// Dictionary&lt;string, object&gt; for objects, List&lt;object&gt; for arrays, int for whole numbers
/// (long when they do not fit an int), float for numbers with a fraction or exponent, and bool,
/// string or null; text that looks like a date stays a string. A null text gives the default.
/// </summary>
public static class JsonParse
{
    public static string SerializeObject(this object value)
    {
        return JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// T is the plain form above or one of its bases; any other T is filled by Newtonsoft.Json from
    /// the text.
    /// </summary>
    public static T DeserializeObject<T>(string json)
    {
        if (json == null)
        {
            return default(T);
        }
        using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
        {
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            if (!readToken(reader))
            {
                return default(T);
            }
            object value = readValue(reader);
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
        }
        return JsonConvert.DeserializeObject<T>(json);
    }

    private static bool readToken(JsonReader reader)
    {
        while (reader.Read())
        {
            if (reader.TokenType != JsonToken.Comment)
            {
                return true;
            }
        }
        return false;
    }

    private static object readValue(JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                while (readToken(reader) && reader.TokenType != JsonToken.EndObject)
                {
                    string key = (string)reader.Value;
                    readToken(reader);
                    dict[key] = readValue(reader);
                }
                return dict;
            case JsonToken.StartArray:
                List<object> list = new List<object>();
                while (readToken(reader) && reader.TokenType != JsonToken.EndArray)
                {
                    list.Add(readValue(reader));
                }
                return list;
            case JsonToken.Integer:
                if (reader.Value is BigInteger)
                {
                    return (float)(BigInteger)reader.Value;
                }
                long l = Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture);
                if (l >= int.MinValue && l <= int.MaxValue)
                {
                    return (int)l;
                }
                return l;
            case JsonToken.Float:
                return Convert.ToSingle(reader.Value, CultureInfo.InvariantCulture);
            case JsonToken.String:
            case JsonToken.Boolean:
                return reader.Value;
            default:
                return null;
        }
    }
}
