/*
 * Parses JSON by recursive descent: every parser reads from one shared index passed by ref,
 * advances it past what it consumed, and on failure clears a shared success flag and returns null.
 * That lets an error deep inside nested arrays or objects stop every enclosing loop. Encoding
 * walks the value recursively into a single StringBuilder and gives up on the first value it
 * cannot write.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Bridaro.Communications.Http
{
  /// <summary>
  /// Decodes JSON text into Hashtable (objects), ArrayList (arrays), string, double, bool or null,
  /// and encodes those back. Malformed text decodes to null.
  /// </summary>
  public static class JSON
  {
    public static object JsonDecode(string json)
    {
      if (json == null)
        return null;
      int index = 0;
      bool success = true;
      object value = ParseValue(json, ref index, ref success);
      SkipWhitespace(json, ref index);
      // Text left over after the first value fails the whole decode. For "1 2", the number stops
      // at index 1, whitespace moves it to 2, and 2 is not the length 3.
      return (success && index == json.Length) ? value : null;
    }

    public static string JsonEncode(object value)
    {
      var builder = new StringBuilder();
      // When any nested value cannot be encoded, the partly built text is dropped and null is
      // returned.
      return EncodeValue(value, builder) ? builder.ToString() : null;
    }

    #region Decoding
    private static void SkipWhitespace(string json, ref int index)
    {
      while (index < json.Length && char.IsWhiteSpace(json[index]))
        index++;
    }

    private static object ParseValue(string json, ref int index, ref bool success)
    {
      SkipWhitespace(json, ref index);
      if (index >= json.Length)
      {
        success = false;
        return null;
      }
      char c = json[index];
      if (c == '{') return ParseObject(json, ref index, ref success);
      if (c == '[') return ParseArray(json, ref index, ref success);
      if (c == '"') return ParseString(json, ref index, ref success);
      if (c == '-' || char.IsDigit(c)) return ParseNumber(json, ref index, ref success);
      // The ordinal compare stops at the end of the text, so a cut-off literal such as "tru" fails
      // instead of matching. A matched true or false comes back as a boxed bool.
      foreach (var literal in new[] { "true", "false", "null" })
      {
        if (string.CompareOrdinal(json, index, literal, 0, literal.Length) == 0)
        {
          index += literal.Length;
          return literal == "null" ? null : (object)(literal == "true");
        }
      }
      success = false;
      return null;
    }

    private static Hashtable ParseObject(string json, ref int index, ref bool success)
    {
      var table = new Hashtable();
      // On entry the index is on the opening brace; ParseArray skips its bracket the same way.
      index++;
      SkipWhitespace(json, ref index);
      if (index < json.Length && json[index] == '}')
      {
        index++;
        return table;
      }
      // A failed nested parse leaves success false, so the loop ends and the object as a whole
      // becomes null.
      while (success)
      {
        SkipWhitespace(json, ref index);
        if (index >= json.Length || json[index] != '"')
          break;
        string key = ParseString(json, ref index, ref success);
        SkipWhitespace(json, ref index);
        if (!success || index >= json.Length || json[index] != ':')
          break;
        index++;
        // With a duplicate key, the later value overwrites the earlier one.
        table[key] = ParseValue(json, ref index, ref success);
        SkipWhitespace(json, ref index);
        // A comma must be followed by another quoted key, so a trailing comma before the closing
        // brace fails.
        if (index < json.Length && json[index] == ',')
        {
          index++;
          continue;
        }
        if (index < json.Length && json[index] == '}')
        {
          index++;
          return table;
        }
        break;
      }
      success = false;
      return null;
    }

    private static ArrayList ParseArray(string json, ref int index, ref bool success)
    {
      var list = new ArrayList();
      index++;
      SkipWhitespace(json, ref index);
      if (index < json.Length && json[index] == ']')
      {
        index++;
        return list;
      }
      while (success)
      {
        list.Add(ParseValue(json, ref index, ref success));
        SkipWhitespace(json, ref index);
        if (index < json.Length && json[index] == ',')
        {
          index++;
          continue;
        }
        if (index < json.Length && json[index] == ']')
        {
          index++;
          return list;
        }
        break;
      }
      success = false;
      return null;
    }

    private static string ParseString(string json, ref int index, ref bool success)
    {
      var builder = new StringBuilder();
      index++;
      while (index < json.Length)
      {
        // The post-increment leaves the index just past each character read. When the closing
        // quote is met, the caller continues after it.
        char c = json[index++];
        if (c == '"')
          return builder.ToString();
        if (c != '\\')
        {
          builder.Append(c);
          continue;
        }
        if (index >= json.Length)
          break;
        c = json[index++];
        switch (c)
        {
          case 'b': builder.Append('\b'); break;
          case 'f': builder.Append('\f'); break;
          case 'n': builder.Append('\n'); break;
          case 'r': builder.Append('\r'); break;
          case 't': builder.Append('\t'); break;
          case 'u':
            int code;
            if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
            {
              success = false;
              return null;
            }
            builder.Append((char)code);
            index += 4;
            break;
          // Any other escaped character, such as a quote, backslash or slash, is kept as itself.
          default: builder.Append(c); break;
        }
      }
      success = false;
      return null;
    }

    private static object ParseNumber(string json, ref int index, ref bool success)
    {
      int start = index;
      // The longest run of number characters is taken, and double.TryParse alone decides whether
      // it is valid. "-1.5e3," takes "-1.5e3", which gives -1500; the invariant culture makes '.'
      // the decimal point.
      while (index < json.Length && "0123456789+-.eE".IndexOf(json[index]) >= 0)
        index++;
      double number;
      if (!double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
      {
        success = false;
        return null;
      }
      return number;
    }
    #endregion

    #region Encoding
    private static bool EncodeValue(object value, StringBuilder builder)
    {
      // The order of tests matters: string and IDictionary are both IEnumerable, so they must be
      // tried before the general sequence case.
      if (value == null)
        builder.Append("null");
      else if (value is string)
        EncodeString((string)value, builder);
      else if (value is bool)
        builder.Append((bool)value ? "true" : "false");
      else if (value is IDictionary)
      {
        builder.Append('{');
        bool first = true;
        foreach (DictionaryEntry entry in (IDictionary)value)
        {
          if (!first) builder.Append(',');
          first = false;
          // Keys are written through ToString, so a non-string key still becomes a JSON string.
          EncodeString(entry.Key.ToString(), builder);
          builder.Append(':');
          if (!EncodeValue(entry.Value, builder)) return false;
        }
        builder.Append('}');
      }
      else if (value is IEnumerable)
      {
        builder.Append('[');
        bool first = true;
        foreach (object item in (IEnumerable)value)
        {
          if (!first) builder.Append(',');
          first = false;
          if (!EncodeValue(item, builder)) return false;
        }
        builder.Append(']');
      }
      else if (value is IConvertible && value.GetType().IsPrimitive)
        builder.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
      else
        return false;
      return true;
    }

    private static void EncodeString(string text, StringBuilder builder)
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
              builder.Append("\\u").Append(((int)c).ToString("x4"));
            else
              builder.Append(c);
            break;
        }
      }
      builder.Append('"');
    }
    #endregion
  }
}
