// Stand-in for the "JSONObject for Unity" library (kept here as Valvivel.JSON.JSONObject): a JSON tree that parses and prints JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Valvivel.JSON
{
    /// <summary>
    /// One JSON value. Objects keep their member names in keys and the values at the same index in
    /// list; arrays keep their items in list. str holds the unescaped text of a string (null for
    /// every other type), n the value of a number. new JSONObject() is null until the first
    /// AddField/SetField (then an object) or Add (then an array). Text that is not JSON parses as a
    /// null value instead of throwing.
    /// </summary>
    public class JSONObject
    {
        /// <summary>
        /// This stub has no BAKED kind, which the library adds for values that hold already printed
        /// JSON text.
        /// </summary>
        public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

        public Type type = Type.NULL;
        public string str;
        public double n;
        public bool b;
        public List<string> keys = new List<string>();
        public List<JSONObject> list = new List<JSONObject>();
        string numberText; // a parsed number's own literal, printed back unchanged

        public JSONObject() { }

        /// <summary>
        /// In this stub maxDepth, storeExcessLevels and strict are ignored, so text always parses
        /// to full depth under one set of rules; the library uses them to cap nesting, keep the
        /// deeper levels unparsed and reject non-strict JSON.
        /// </summary>
        public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
        {
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                int pos = 0;
                JSONObject value = ParseValue(text, ref pos);
                SkipSpace(text, ref pos);
                if (pos != text.Length) throw new FormatException();
                CopyFrom(value);
            }
            catch (FormatException) { Clear(); }
            catch (IndexOutOfRangeException) { Clear(); }
            catch (ArgumentOutOfRangeException) { Clear(); }
        }

        public JSONObject(Dictionary<string, string> dic)
        {
            type = Type.OBJECT;
            foreach (KeyValuePair<string, string> pair in dic) AddField(pair.Key, pair.Value);
        }

        public int Count { get { return list.Count; } }
        public bool IsString { get { return type == Type.STRING; } }
        public bool IsNull { get { return type == Type.NULL; } }
        public bool isContainer { get { return type == Type.OBJECT || type == Type.ARRAY; } }

        public JSONObject this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
        public JSONObject this[string name] { get { return GetField(name); } }

        /// <summary>The library lets `if (json.GetField("x"))` test for presence.</summary>
        public static implicit operator bool(JSONObject o) { return o != null; }

        public JSONObject GetField(string name)
        {
            int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
            return i < 0 ? null : list[i];
        }

        public bool HasField(string name) { return type == Type.OBJECT && keys.IndexOf(name) >= 0; }

        public void AddField(string name, string value) { AddField(name, StringValue(value)); }

        public void AddField(string name, JSONObject value)
        {
            Become(Type.OBJECT);
            keys.Add(name);
            list.Add(value ?? new JSONObject());
        }

        public void SetField(string name, string value) { SetField(name, StringValue(value)); }

        public void SetField(string name, JSONObject value)
        {
            int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
            if (i < 0) AddField(name, value);
            else list[i] = value ?? new JSONObject();
        }

        public void RemoveField(string name)
        {
            int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
            if (i < 0) return;
            keys.RemoveAt(i);
            list.RemoveAt(i);
        }

        public void Add(string value) { Add(StringValue(value)); }

        public void Add(JSONObject value)
        {
            Become(Type.ARRAY);
            list.Add(value ?? new JSONObject());
        }

        public void Clear()
        {
            type = Type.NULL;
            str = null;
            n = 0;
            b = false;
            numberText = null;
            keys.Clear();
            list.Clear();
        }

        /// <summary>The scalar members of an object as strings (nested objects, arrays and nulls are
        /// left out); null when this is not an object.</summary>
        public Dictionary<string, string> ToDictionary()
        {
            if (type != Type.OBJECT) return null;
            Dictionary<string, string> result = new Dictionary<string, string>();
            for (int i = 0; i < keys.Count; i++)
            {
                JSONObject v = list[i];
                if (v.type == Type.STRING) result[keys[i]] = v.str;
                else if (v.type == Type.NUMBER || v.type == Type.BOOL) result[keys[i]] = v.ToString();
            }
            return result;
        }

        /// <summary>Compact JSON text; a string prints quoted and escaped.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        void Write(StringBuilder sb)
        {
            switch (type)
            {
                case Type.STRING: WriteString(sb, str); break;
                case Type.NUMBER: sb.Append(numberText ?? n.ToString("R", CultureInfo.InvariantCulture)); break;
                case Type.BOOL: sb.Append(b ? "true" : "false"); break;
                case Type.ARRAY:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        list[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case Type.OBJECT:
                    sb.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        WriteString(sb, keys[i]);
                        sb.Append(':');
                        list[i].Write(sb);
                    }
                    sb.Append('}');
                    break;
                default: sb.Append("null"); break;
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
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
                        // Control characters and surrogate halves are escaped, so any .NET string
                        // (even a lone surrogate) survives a write as UTF-8 and a parse.
                        if (c < ' ' || char.IsSurrogate(c)) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        static JSONObject StringValue(string s)
        {
            JSONObject o = new JSONObject();
            if (s != null)
            {
                o.type = Type.STRING;
                o.str = s;
            }
            return o;
        }

        // Turns a null value into an empty object/array; another kind of value is replaced.
        void Become(Type container)
        {
            if (type == container) return;
            Clear();
            type = container;
        }

        void CopyFrom(JSONObject o)
        {
            type = o.type;
            str = o.str;
            n = o.n;
            b = o.b;
            numberText = o.numberText;
            keys = o.keys;
            list = o.list;
        }

        static void SkipSpace(string t, ref int pos)
        {
            while (pos < t.Length && (t[pos] == ' ' || t[pos] == '\t' || t[pos] == '\n' || t[pos] == '\r' || t[pos] == '\uFEFF')) pos++;
        }

        static JSONObject ParseValue(string t, ref int pos)
        {
            SkipSpace(t, ref pos);
            JSONObject o = new JSONObject();
            char c = t[pos];
            if (c == '{')
            {
                o.type = Type.OBJECT;
                pos++;
                SkipSpace(t, ref pos);
                if (t[pos] == '}') { pos++; return o; }
                while (true)
                {
                    SkipSpace(t, ref pos);
                    if (t[pos] != '"') throw new FormatException();
                    o.keys.Add(ParseString(t, ref pos));
                    SkipSpace(t, ref pos);
                    if (t[pos++] != ':') throw new FormatException();
                    o.list.Add(ParseValue(t, ref pos));
                    SkipSpace(t, ref pos);
                    c = t[pos++];
                    if (c == '}') return o;
                    if (c != ',') throw new FormatException();
                }
            }
            if (c == '[')
            {
                o.type = Type.ARRAY;
                pos++;
                SkipSpace(t, ref pos);
                if (t[pos] == ']') { pos++; return o; }
                while (true)
                {
                    o.list.Add(ParseValue(t, ref pos));
                    SkipSpace(t, ref pos);
                    c = t[pos++];
                    if (c == ']') return o;
                    if (c != ',') throw new FormatException();
                }
            }
            if (c == '"')
            {
                o.type = Type.STRING;
                o.str = ParseString(t, ref pos);
                return o;
            }
            if (Word(t, ref pos, "true")) { o.type = Type.BOOL; o.b = true; return o; }
            if (Word(t, ref pos, "false")) { o.type = Type.BOOL; return o; }
            if (Word(t, ref pos, "null")) return o;

            int start = pos;
            while (pos < t.Length && "+-.0123456789eE".IndexOf(t[pos]) >= 0) pos++;
            string literal = t.Substring(start, pos - start);
            if (literal.Length == 0 || !double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out o.n))
                throw new FormatException();
            o.type = Type.NUMBER;
            o.numberText = literal;
            return o;
        }

        static bool Word(string t, ref int pos, string word)
        {
            if (string.CompareOrdinal(t, pos, word, 0, word.Length) != 0) return false;
            pos += word.Length;
            return true;
        }

        static string ParseString(string t, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            pos++; // opening quote
            while (true)
            {
                char c = t[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                c = t[pos++];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(t.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(c); break; // \" \\ \/
                }
            }
        }
    }
}
