// Stand-in replacement for the SimpleJSON library, written for this project.
// It is not the original library: it is a small JSON parser that offers only
// what the game's scripts under src/ use (JSON.Parse, the string and int
// indexers, Value, AsInt, AsFloat, AsArray, Count, foreach over arrays,
// ToString, the conversions to string/int/float/long and == / != with
// strings and null). A missing key or index gives a null-like node, so that
// node["x"] == null is true, its Value is "", AsInt is 0 and AsArray is empty.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Parses JSON text into a read-only tree. JSON.Parse hands the text to a JSONParser, which
    /// reads it once from start to end with a single position, builds JSONObject, JSONArray,
    /// JSONString, JSONNumber, JSONBool and JSONNull nodes, and throws FormatException carrying
    /// that position on bad input. Callers then read the tree through the JSONNode members, and the
    /// implicit conversions and == map null-like nodes to null, 0 or "". Nodes cannot be changed
    /// once built: only the parser adds to objects and arrays.
    /// </summary>
    public static class JSON
    {
        // Returns null for a null, empty or blank text; throws FormatException
        // for text that is not valid JSON.
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                return null;
            }
            return new JSONParser(aJSON).ParseDocument();
        }
    }

    public abstract class JSONNode
    {
        /// <summary>
        /// Both indexers here only have a getter. In the SimpleJSON library they can also be set,
        /// so game code that writes into a node will not compile against this stub.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONNull(true); }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONNull(true); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual string Value
        {
            get { return ""; }
        }

        public virtual JSONArray AsArray
        {
            get { return null; }
        }

        public int AsInt
        {
            get { return (int)ToDouble(); }
        }

        public float AsFloat
        {
            get { return (float)ToDouble(); }
        }

        // True for a JSON null and for a missing key or index.
        internal virtual bool IsNullLike
        {
            get { return false; }
        }

        internal abstract void WriteTo(StringBuilder sb);

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private double ToDouble()
        {
            double result;
            if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0.0;
        }

        private long ToLong()
        {
            long result;
            if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return (long)ToDouble();
        }

        private static bool IsNull(object o)
        {
            if (ReferenceEquals(o, null))
            {
                return true;
            }
            JSONNode node = o as JSONNode;
            return !ReferenceEquals(node, null) && node.IsNullLike;
        }

        public static implicit operator string(JSONNode d)
        {
            return IsNull(d) ? null : d.Value;
        }

        public static implicit operator int(JSONNode d)
        {
            return IsNull(d) ? 0 : d.AsInt;
        }

        public static implicit operator float(JSONNode d)
        {
            return IsNull(d) ? 0f : d.AsFloat;
        }

        public static implicit operator long(JSONNode d)
        {
            return IsNull(d) ? 0L : d.ToLong();
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= items.Count)
                {
                    return new JSONNull(true);
                }
                return items[aIndex];
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override JSONArray AsArray
        {
            get { return this; }
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        internal void Add(JSONNode item)
        {
            items.Add(item);
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                items[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    /// <summary>
    /// This class is internal here, while the library's JSONObject is public. It does not override
    /// the int indexer, so node[0] on an object gives a missing node. The library's JSONObject
    /// returns the value at that position instead.
    /// </summary>
    internal sealed class JSONObject : JSONNode
    {
        private readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();
        private readonly List<string> keys = new List<string>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (aKey != null && values.TryGetValue(aKey, out node))
                {
                    return node;
                }
                return new JSONNull(true);
            }
        }

        public override int Count
        {
            get { return keys.Count; }
        }

        // A repeated key keeps its first place and takes the last value.
        internal void Add(string key, JSONNode item)
        {
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = item;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                WriteString(sb, keys[i]);
                sb.Append(':');
                values[keys[i]].WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    internal sealed class JSONString : JSONNode
    {
        private readonly string data;

        public JSONString(string data)
        {
            this.data = data;
        }

        public override string Value
        {
            get { return data; }
        }

        public override bool Equals(object obj)
        {
            if (obj is string)
            {
                return data == (string)obj;
            }
            JSONString other = obj as JSONString;
            return !ReferenceEquals(other, null) && data == other.data;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, data);
        }
    }

    // Keeps the number's text as it was written, so nothing is lost until a
    // caller asks for an int, float or long.
    internal sealed class JSONNumber : JSONNode
    {
        /// <summary>
        /// The library's JSONNumber stores a double, so there Value and ToString give the number
        /// re-formatted: 1.50 comes back as 1.5. This one gives back the text exactly as written.
        /// </summary>
        private readonly string text;

        public JSONNumber(string text)
        {
            this.text = text;
        }

        public override string Value
        {
            get { return text; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(text);
        }
    }

    internal sealed class JSONBool : JSONNode
    {
        private readonly bool data;

        public JSONBool(bool data)
        {
            this.data = data;
        }

        public override string Value
        {
            get { return data ? "true" : "false"; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }

    // A JSON null, or (missing == true) what an absent key or index gives.
    internal sealed class JSONNull : JSONNode
    {
        private readonly bool missing;

        public JSONNull(bool missing)
        {
            this.missing = missing;
        }

        public override string Value
        {
            get { return missing ? "" : "null"; }
        }

        public override JSONArray AsArray
        {
            get { return missing ? new JSONArray() : null; }
        }

        internal override bool IsNullLike
        {
            get { return true; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }

    internal sealed class JSONParser
    {
        private readonly string text;
        private int pos;

        public JSONParser(string text)
        {
            this.text = text;
        }

        public JSONNode ParseDocument()
        {
            if (pos < text.Length && text[pos] == '\uFEFF')
            {
                pos++;
            }
            SkipWhitespace();
            if (pos >= text.Length)
            {
                return null;
            }
            JSONNode result = ParseValue();
            SkipWhitespace();
            if (pos < text.Length)
            {
                throw Error("unexpected text after the value");
            }
            return result;
        }

        private JSONNode ParseValue()
        {
            SkipWhitespace();
            if (pos >= text.Length)
            {
                throw Error("unexpected end of text");
            }
            char c = text[pos];
            switch (c)
            {
                case '{': return ParseObject();
                case '[': return ParseArray();
                case '"': return new JSONString(ParseString());
                case 't': ExpectWord("true"); return new JSONBool(true);
                case 'f': ExpectWord("false"); return new JSONBool(false);
                case 'n': ExpectWord("null"); return new JSONNull(false);
            }
            if (c == '-' || (c >= '0' && c <= '9'))
            {
                return ParseNumber();
            }
            throw Error("unexpected character '" + c + "'");
        }

        private JSONObject ParseObject()
        {
            JSONObject obj = new JSONObject();
            pos++;
            SkipWhitespace();
            if (Peek() == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipWhitespace();
                if (Peek() != '"')
                {
                    throw Error("expected a quoted key");
                }
                string key = ParseString();
                SkipWhitespace();
                Expect(':');
                obj.Add(key, ParseValue());
                SkipWhitespace();
                if (Peek() == ',')
                {
                    pos++;
                    continue;
                }
                Expect('}');
                return obj;
            }
        }

        private JSONArray ParseArray()
        {
            JSONArray array = new JSONArray();
            pos++;
            SkipWhitespace();
            if (Peek() == ']')
            {
                pos++;
                return array;
            }
            while (true)
            {
                array.Add(ParseValue());
                SkipWhitespace();
                if (Peek() == ',')
                {
                    pos++;
                    continue;
                }
                Expect(']');
                return array;
            }
        }

        private string ParseString()
        {
            pos++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length)
                {
                    throw Error("unterminated string");
                }
                char c = text[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                {
                    throw Error("unterminated string");
                }
                char e = text[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > text.Length
                            || !int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out code))
                        {
                            throw Error("bad \\u escape");
                        }
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        throw Error("bad escape '\\" + e + "'");
                }
            }
        }

        // -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
        private JSONNumber ParseNumber()
        {
            int start = pos;
            if (Peek() == '-')
            {
                pos++;
            }
            if (Peek() == '0')
            {
                pos++;
            }
            else if (!SkipDigits())
            {
                throw Error("bad number");
            }
            if (Peek() == '.')
            {
                pos++;
                if (!SkipDigits())
                {
                    throw Error("bad number");
                }
            }
            if (Peek() == 'e' || Peek() == 'E')
            {
                pos++;
                if (Peek() == '+' || Peek() == '-')
                {
                    pos++;
                }
                if (!SkipDigits())
                {
                    throw Error("bad number");
                }
            }
            return new JSONNumber(text.Substring(start, pos - start));
        }

        private bool SkipDigits()
        {
            int start = pos;
            while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
            {
                pos++;
            }
            return pos > start;
        }

        private void ExpectWord(string word)
        {
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
            {
                throw Error("unexpected word");
            }
            pos += word.Length;
        }

        private void Expect(char c)
        {
            if (Peek() != c)
            {
                throw Error("expected '" + c + "'");
            }
            pos++;
        }

        private char Peek()
        {
            return pos < text.Length ? text[pos] : '\0';
        }

        private void SkipWhitespace()
        {
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c != ' ' && c != '\t' && c != '\n' && c != '\r')
                {
                    break;
                }
                pos++;
            }
        }

        private FormatException Error(string message)
        {
            return new FormatException("JSON Parse: " + message + " at position " + pos);
        }
    }
}
