// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the card
// vouchers a deposit credits (its group Credits), one line each Add.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class CreditLinesNaSessao : CreditLines
    {
        private readonly List<Dictionary<string, object>> _linhas;

        internal CreditLinesNaSessao(List<Dictionary<string, object>> linhas)
        {
            _linhas = linhas;
        }

        public CreditLine Add() => new CreditLineNaSessao(LinhaDoSap.Nova(_linhas));
    }
}
