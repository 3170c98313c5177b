// Stand-in for Nancy (a small module host on HttpListener): named values (route captures, query string) read as dynamic members or by index.
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Nancy
{
    public class DynamicDictionary : DynamicObject
    {
        private readonly Dictionary<string, object> _valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A missing name gives a value without content, never null.</summary>
        public dynamic this[string nome]
        {
            get => new DynamicDictionaryValue(_valores.TryGetValue(nome, out var valor) ? valor : null);
            set => _valores[nome] = value is DynamicDictionaryValue valorDinamico ? valorDinamico.Value : value;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }
    }
}
