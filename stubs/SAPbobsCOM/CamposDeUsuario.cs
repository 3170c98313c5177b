// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// user fields (U_...) of a business object's header or of its current line, read and written in that
// header's or line's values; Item by name gives the field (also one not set yet), by number the n-th
// one set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class CamposDeUsuario : UserFields, Fields
    {
        private readonly Func<Dictionary<string, object>> _valores;

        internal CamposDeUsuario(Func<Dictionary<string, object>> valores)
        {
            _valores = valores;
        }

        public Fields Fields => this;

        public int Count => Nomes().Count;

        public Field Item(object index)
        {
            var nome = index as string ?? Nomes()[Convert.ToInt32(index)];
            return new CampoDoSap(nome, () => _valores().TryGetValue(nome, out var valor) ? valor : null, valor => _valores()[nome] = valor);
        }

        private List<string> Nomes() => _valores().Keys.Where(nome => nome.StartsWith("U_", StringComparison.OrdinalIgnoreCase)).ToList();
    }
}
