// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a
// Recordset whose DoQuery runs the query on the company's database (BancoDaEmpresa) and hands the
// rows back one at a time through Fields, MoveNext and EoF. A failing query sets the company's last
// error and throws, as the DI API's DoQuery does.
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class RecordsetNoBanco : Recordset, Fields
    {
        private readonly Company _company;
        private List<string> _colunas = new List<string>();
        private List<object[]> _linhas = new List<object[]>();
        private int _linhaAtual;

        internal RecordsetNoBanco(Company company)
        {
            _company = company;
        }

        public bool EoF => _linhaAtual >= _linhas.Count;

        public Fields Fields => this;

        public int Count => _colunas.Count;

        public void DoQuery(string queryStr)
        {
            try
            {
                (_colunas, _linhas) = BancoDaEmpresa.Consultar(_company, queryStr);
                _linhaAtual = 0;
                _company.Fail(0, "");
            }
            catch (Exception e)
            {
                _company.Fail(-1, e.Message);
                throw;
            }
        }

        public void MoveNext() => _linhaAtual++;

        public Field Item(object index)
        {
            var coluna = index is string nome ? _colunas.FindIndex(c => string.Equals(c, nome, StringComparison.OrdinalIgnoreCase)) : Convert.ToInt32(index);
            if (coluna < 0 || coluna >= _colunas.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"Campo {index} não existe na consulta.");
            return new CampoDoSap(_colunas[coluna], () => EoF ? null : _linhas[_linhaAtual][coluna],
                valor => throw new NotSupportedException("Os campos de uma consulta são somente leitura."));
        }
    }
}
