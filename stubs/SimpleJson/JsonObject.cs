// Stand-in for SimpleJson's JsonObject: a JSON object as a dictionary of names and values,
// whose ToString() gives its JSON text (written by Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
