// Stand-in for Jayrock.Json's JsonArray, which no package registry serves: Add, enumeration and
// ToString as JSON text, the members the project calls.
using System.Collections;
using System.Collections.Generic;

namespace Jayrock.Json
{
    public class JsonArray : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public void Add(object value)
        {
            items.Add(value);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (object item in items)
                parts.Add(JsonObject.Export(item));
            return "[" + string.Join(",", parts) + "]";
        }
    }
}
