// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): what the
// single lines that a service's collections hand out on Add share (a deposit's credit, a
// reconciliation's statement and journal lines, ...): their properties read and write the line's
// values, which are a line of the owner's group.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SAPbobsCOM
{
    internal abstract class LinhaDoSap
    {
        private readonly Dictionary<string, object> _valores;

        protected LinhaDoSap(Dictionary<string, object> valores)
        {
            _valores = valores;
        }

        protected T Ler<T>([CallerMemberName] string nome = null) => ObjetoDoSap.Valor<T>(_valores, nome);

        protected void Gravar(object valor, [CallerMemberName] string nome = null) => _valores[nome] = valor;

        /// <summary>
        /// Appends a new line to the group and gives its values.
        /// </summary>
        internal static Dictionary<string, object> Nova(List<Dictionary<string, object>> grupo)
        {
            var linha = ValoresDoObjeto.NovaLinha();
            grupo.Add(linha);
            return linha;
        }
    }
}
