// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// business objects added in the sessions of a company (per server and company database) during the
// process: a copy of each under its type and key, and the last key numbered for each type. SAP
// would write them into the company's tables; the stand-in keeps them here only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ObjetosDaSessao
    {
        private static readonly ConcurrentDictionary<string, ObjetosDaSessao> PorEmpresa = new ConcurrentDictionary<string, ObjetosDaSessao>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, int> _ultimasChaves = new Dictionary<string, int>();
        private readonly Dictionary<string, ValoresDoObjeto> _objetos = new Dictionary<string, ValoresDoObjeto>(StringComparer.OrdinalIgnoreCase);

        internal static ObjetosDaSessao Da(Company company) => PorEmpresa.GetOrAdd($"{company.Server}|{company.CompanyDB}", _ => new ObjetosDaSessao());

        internal int NovaChave(string tipo)
        {
            lock (this)
            {
                _ultimasChaves.TryGetValue(tipo, out var ultima);
                return _ultimasChaves[tipo] = ultima + 1;
            }
        }

        internal void Guardar(string tipo, string chave, ValoresDoObjeto valores)
        {
            lock (this)
                _objetos[tipo + "|" + chave] = valores.Copia();
        }

        internal ValoresDoObjeto Obter(string tipo, string chave)
        {
            lock (this)
                return _objetos.TryGetValue(tipo + "|" + chave, out var valores) ? valores.Copia() : null;
        }

        internal bool Remover(string tipo, string chave)
        {
            lock (this)
                return _objetos.Remove(tipo + "|" + chave);
        }
    }

    /// <summary>
    /// The values of an object's header and of its line groups, each line its values, by the DI
    /// API's names.
    /// </summary>
    internal class ValoresDoObjeto
    {
        internal Dictionary<string, object> Cabecalho = NovaLinha();

        internal Dictionary<string, List<Dictionary<string, object>>> Grupos = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The object's key is that of its rows in the company's tables.
        /// </summary>
        internal bool NaEmpresa;

        internal static Dictionary<string, object> NovaLinha() => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ValoresDoObjeto Copia()
        {
            var copia = new ValoresDoObjeto { Cabecalho = new Dictionary<string, object>(Cabecalho, StringComparer.OrdinalIgnoreCase), NaEmpresa = NaEmpresa };
            foreach (var grupo in Grupos)
                copia.Grupos[grupo.Key] = grupo.Value.ConvertAll(linha => new Dictionary<string, object>(linha, StringComparer.OrdinalIgnoreCase));
            return copia;
        }
    }
}
