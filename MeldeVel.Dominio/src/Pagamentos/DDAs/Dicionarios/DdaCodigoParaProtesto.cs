/*
 * Maps each protest instruction code to its description, and returns a new dictionary on each
 * call.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    public static class DdaCodigoParaProtesto
    {
        /// <summary>
        /// Keys 6 and 7 are absent, so only codes 1 to 5, 8 and 9 resolve through the indexer.
        /// </summary>
        public static Dictionary<short, string> GetDdaCodigoParaProtesto()
        {
            return new Dictionary<short, string>
                   {
                       {1, "Protestar Dias Corridos"},
                       {2, "Protestar Dias Úteis"},
                       {3, "Não Protestar"},
                       {4, "Protestar Fim Falimentar - Dias Úteis"},
                       {5, "Protestar Fim Falimentar - Dias Corridos"},
                       {8, "Negativação sem Protesto"},
                       {9, "Cancelamento Protesto Automático"},
                   };
        }
    }
}
