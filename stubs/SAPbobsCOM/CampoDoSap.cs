// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one
// field, of a query's row (RecordsetNoBanco) or a business object's user fields (CamposDeUsuario),
// read and written through its owner.
using System;

namespace SAPbobsCOM
{
    internal class CampoDoSap : Field
    {
        private readonly Func<object> _ler;
        private readonly Action<object> _gravar;

        internal CampoDoSap(string nome, Func<object> ler, Action<object> gravar)
        {
            Name = nome;
            _ler = ler;
            _gravar = gravar;
        }

        public string Name { get; }

        public object Value
        {
            get => _ler();
            set => _gravar(value);
        }
    }
}
