// Stand-in for LitJson (the JSON library the game shipped as LitJson.dll): the
// streaming JsonWriter over a StringBuilder and the token-by-token JsonReader over a
// string, as Global.sj/sjplus/sjread use them. Reading is done by System.Text.Json.
using System;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public enum JsonToken
    {
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }

    // Writes compact JSON, as LitJson does: {"name":"value",...}.
    // Like LitJson it escapes every character outside printable ASCII as \uXXXX.
    public class JsonWriter
    {
        private readonly StringBuilder sb;
        private bool needComma;

        public JsonWriter(StringBuilder sb)
        {
            this.sb = sb;
        }

        public void WriteObjectStart()
        {
            PutSeparator();
            sb.Append('{');
            needComma = false;
        }

        public void WriteObjectEnd()
        {
            sb.Append('}');
            needComma = true;
        }

        public void WritePropertyName(string propertyName)
        {
            PutSeparator();
            PutString(propertyName);
            sb.Append(':');
            needComma = false;
        }

        public void Write(string str)
        {
            PutSeparator();
            if (str == null) sb.Append("null");
            else PutString(str);
            needComma = true;
        }

        private void PutSeparator()
        {
            if (needComma) sb.Append(',');
        }

        private void PutString(string str)
        {
            sb.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c >= ' ' && c <= '~') sb.Append(c);
                        else sb.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                        break;
                }
            }
            sb.Append('"');
        }
    }

    // Reads one JSON text token by token. Token says what was read; Value holds the
    // property name, the string, the number (int, long or double) or the bool, else null.
    // Read returns false at the end of the text; bad JSON throws System.Text.Json.JsonException.
    public class JsonReader
    {
        private readonly byte[] data;
        private int consumed;
        private JsonReaderState state;
        private bool ended;

        public JsonToken Token { get; private set; }

        public object Value { get; private set; }

        public JsonReader(string json_text)
        {
            data = Encoding.UTF8.GetBytes(json_text);
            state = new JsonReaderState(new JsonReaderOptions { CommentHandling = JsonCommentHandling.Skip, AllowMultipleValues = true });
        }

        public bool Read()
        {
            Token = JsonToken.None;
            Value = null;
            if (ended) return false;
            var reader = new Utf8JsonReader(new ReadOnlySpan<byte>(data, consumed, data.Length - consumed), true, state);
            if (!reader.Read())
            {
                ended = true;
                return false;
            }
            consumed += (int)reader.BytesConsumed;
            state = reader.CurrentState;
            switch (reader.TokenType)
            {
                case JsonTokenType.StartObject: Token = JsonToken.ObjectStart; break;
                case JsonTokenType.EndObject: Token = JsonToken.ObjectEnd; break;
                case JsonTokenType.StartArray: Token = JsonToken.ArrayStart; break;
                case JsonTokenType.EndArray: Token = JsonToken.ArrayEnd; break;
                case JsonTokenType.PropertyName: Token = JsonToken.PropertyName; Value = reader.GetString(); break;
                case JsonTokenType.String: Token = JsonToken.String; Value = reader.GetString(); break;
                case JsonTokenType.True: Token = JsonToken.Boolean; Value = true; break;
                case JsonTokenType.False: Token = JsonToken.Boolean; Value = false; break;
                case JsonTokenType.Null: Token = JsonToken.Null; break;
                case JsonTokenType.Number:
                    if (reader.TryGetInt32(out int i)) { Token = JsonToken.Int; Value = i; }
                    else if (reader.TryGetInt64(out long l)) { Token = JsonToken.Long; Value = l; }
                    else { Token = JsonToken.Double; Value = reader.GetDouble(); }
                    break;
            }
            return true;
        }
    }
}
