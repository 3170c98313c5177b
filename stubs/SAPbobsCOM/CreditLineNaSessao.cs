// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one card
// voucher that a deposit credits.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class CreditLineNaSessao : LinhaDoSap, CreditLine
    {
        internal CreditLineNaSessao(Dictionary<string, object> valores) : base(valores)
        {
        }

        public int AbsId { get => Ler<int>(); set => Gravar(value); }
    }
}
