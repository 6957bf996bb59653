// Stand-in for the MiniJSON plug-in: JSON text to Hashtable, ArrayList, double, string, bool and null
// and back. Parsing is handed on to System.Text.Json. Own code written from the game's calls.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Converts JSON text to Hashtable, ArrayList, double, string, bool and null through
/// System.Text.Json, and writes such values back. Any other primitive or decimal is written as a
/// double, and any remaining object is written as the JSON string of its ToString.
/// </summary>
public static class MiniJSON
{
    /// <summary>Returns null for empty or malformed text.</summary>
    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new OrderedHashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    /// <summary>Enumerates its entries in the order the text gave them, so every run sees the same order.</summary>
    class OrderedHashtable : Hashtable
    {
        readonly ArrayList m_keys = new ArrayList();
        public override void Add(object key, object value) { base.Add(key, value); m_keys.Add(key); }
        public override object this[object key]
        {
            get { return base[key]; }
            set { if (!ContainsKey(key)) m_keys.Add(key); base[key] = value; }
        }
        public override void Remove(object key) { base.Remove(key); m_keys.Remove(key); }
        public override void Clear() { base.Clear(); m_keys.Clear(); }
        public override ICollection Keys { get { return (ArrayList)m_keys.Clone(); } }
        public override ICollection Values { get { ArrayList values = new ArrayList(); foreach (object key in m_keys) values.Add(base[key]); return values; } }
        public override IDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(this, (ArrayList)m_keys.Clone());
        }

        class Enumerator : IDictionaryEnumerator
        {
            readonly Hashtable m_table; readonly ArrayList m_keys; int m_index = -1;
            public Enumerator(Hashtable table, ArrayList keys) { m_table = table; m_keys = keys; }
            public DictionaryEntry Entry { get { return new DictionaryEntry(m_keys[m_index], m_table[m_keys[m_index]]); } }
            public object Key { get { return m_keys[m_index]; } }
            public object Value { get { return m_table[m_keys[m_index]]; } }
            public object Current { get { return Entry; } }
            public bool MoveNext() { return ++m_index < m_keys.Count; }
            public void Reset() { m_index = -1; }
        }
    }

    public static string jsonEncode(object json)
    {
        StringBuilder builder = new StringBuilder();
        Encode(json, builder);
        return builder.ToString();
    }

    static void Encode(object value, StringBuilder b)
    {
        if (value == null) { b.Append("null"); return; }
        if (value is string s) { b.Append(JsonSerializer.Serialize(s)); return; }
        if (value is bool flag) { b.Append(flag ? "true" : "false"); return; }
        if (value is IDictionary dict)
        {
            b.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dict)
            {
                if (!first) b.Append(',');
                first = false;
                Encode(entry.Key.ToString(), b);
                b.Append(':');
                Encode(entry.Value, b);
            }
            b.Append('}');
            return;
        }
        if (value is IList list)
        {
            b.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) b.Append(',');
                Encode(list[i], b);
            }
            b.Append(']');
            return;
        }
        if ((value.GetType().IsPrimitive && !(value is char)) || value is decimal)
        {
            b.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
            return;
        }
        Encode(value.ToString(), b);
    }
}
