// Stand-in for SimpleJson's JsonArray: a JSON array as a list of values, whose ToString()
// gives its JSON text (written by Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SimpleJson
{
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
