// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// the user tables and user fields of a company, which SAP keeps in the company's own metadata.
// Here they live in memory for the process, one set per server and company database.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class MetadadosDeUsuario
    {
        private static readonly ConcurrentDictionary<string, MetadadosDeUsuario> PorEmpresa = new ConcurrentDictionary<string, MetadadosDeUsuario>(StringComparer.OrdinalIgnoreCase);

        internal readonly Dictionary<string, string> Tabelas = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal readonly List<CampoDeUsuario> Campos = new List<CampoDeUsuario>();

        internal static MetadadosDeUsuario Da(Company company) => PorEmpresa.GetOrAdd($"{company.Server}|{company.CompanyDB}", _ => new MetadadosDeUsuario());

        internal CampoDeUsuario Campo(string tabela, int idDoCampo) =>
            Campos.Find(c => string.Equals(c.Tabela, tabela, StringComparison.OrdinalIgnoreCase) && c.Id == idDoCampo);

        internal CampoDeUsuario Campo(string tabela, string nome) =>
            Campos.Find(c => string.Equals(c.Tabela, tabela, StringComparison.OrdinalIgnoreCase) && string.Equals(c.Nome, nome, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Ids are numbered per table, from 0, as the fields of a table are created.
        /// </summary>
        internal int ProximoId(string tabela)
        {
            var proximo = 0;
            foreach (var campo in Campos)
                if (string.Equals(campo.Tabela, tabela, StringComparison.OrdinalIgnoreCase) && campo.Id >= proximo)
                    proximo = campo.Id + 1;
            return proximo;
        }
    }

    internal class CampoDeUsuario
    {
        internal int Id;
        internal string Tabela;
        internal string Nome;
        internal string Descricao;
        internal BoFieldTypes Tipo;
        internal BoFldSubTypes SubTipo;
        internal int Tamanho;
        internal BoYesNoEnum Obrigatorio;
        internal string TabelaVinculada;
        internal string ValorPadrao;
        internal UDFLinkedSystemObjectTypesEnum ObjetoVinculado;
        internal List<KeyValuePair<string, string>> ValoresValidos = new List<KeyValuePair<string, string>>();
    }
}
