// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// the valid values of a user field being edited; like the DI API's collection it starts with one
// empty line, which the first value fills.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ValidValuesMDEmMemoria : ValidValuesMD
    {
        private readonly List<string[]> _linhas = new List<string[]> { new[] { "", "" } };
        private int _linhaAtual;

        public string Value
        {
            get => _linhas[_linhaAtual][0];
            set => _linhas[_linhaAtual][0] = value;
        }

        public string Description
        {
            get => _linhas[_linhaAtual][1];
            set => _linhas[_linhaAtual][1] = value;
        }

        public int Count => _linhas.Count;

        public void Add()
        {
            _linhas.Add(new[] { "", "" });
            _linhaAtual = _linhas.Count - 1;
        }

        public void SetCurrentLine(int LineNum)
        {
            if (LineNum < 0 || LineNum >= _linhas.Count)
                throw new System.ArgumentOutOfRangeException(nameof(LineNum));
            _linhaAtual = LineNum;
        }

        internal void Carregar(List<KeyValuePair<string, string>> valores)
        {
            _linhas.Clear();
            foreach (var valor in valores)
                _linhas.Add(new[] { valor.Key, valor.Value });
            if (_linhas.Count == 0)
                _linhas.Add(new[] { "", "" });
            _linhaAtual = 0;
        }

        internal List<KeyValuePair<string, string>> Valores()
        {
            var valores = new List<KeyValuePair<string, string>>();
            foreach (var linha in _linhas)
                if (!string.IsNullOrEmpty(linha[0]))
                    valores.Add(new KeyValuePair<string, string>(linha[0], linha[1]));
            return valores;
        }
    }
}
