// Stand-in for Jayrock.Json's JsonObject, which no package registry serves. It holds only the
// members the project calls (Add, Contains, the string indexer, ToString as JSON text) and Parse,
// which reads a request's JSON text; the text itself is read and written by Mono's
// System.Web.Script.Serialization.JavaScriptSerializer.
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;

namespace Jayrock.Json
{
    public class JsonObject
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Add(string name, object value)
        {
            values.Add(name, value);
            names.Add(name);
        }

        public bool Contains(string name)
        {
            return values.ContainsKey(name);
        }

        /// <summary>
        /// Null for a name the object does not hold.
        /// </summary>
        public object this[string name]
        {
            get
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
        }

        public static JsonObject Parse(string text)
        {
            return (JsonObject)Import(new JavaScriptSerializer().DeserializeObject(text));
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < names.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(Export(names[i])).Append(':').Append(Export(values[names[i]]));
            }
            return sb.Append('}').ToString();
        }

        internal static object Import(object value)
        {
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
            {
                JsonObject obj = new JsonObject();
                foreach (KeyValuePair<string, object> pair in dictionary)
                    obj.Add(pair.Key, Import(pair.Value));
                return obj;
            }
            object[] items = value as object[];
            if (items != null)
            {
                JsonArray array = new JsonArray();
                foreach (object item in items)
                    array.Add(Import(item));
                return array;
            }
            return value;
        }

        internal static string Export(object value)
        {
            if (value is JsonObject || value is JsonArray)
                return value.ToString();
            return new JavaScriptSerializer().Serialize(value);
        }
    }
}
