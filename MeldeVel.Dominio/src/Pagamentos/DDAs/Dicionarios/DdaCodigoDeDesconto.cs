/*
 * Maps each discount type code to its description, and builds a fresh dictionary on every call, so
 * a caller may change its copy without affecting others.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    /// <summary>
    /// CODDESCTO
    /// Código do tipo de Desconto.
    /// </summary>
    public static class DdaCodigoDeDesconto
    {
        /// <summary>
        /// Keys run from 1 to 7 with no entry for 0, so indexing with an unset code of 0 throws
        /// KeyNotFoundException; use TryGetValue when the code may be absent.
        /// </summary>
        public static Dictionary<short, string> GetDdaCodigoDeDesconto()
        {
            return new Dictionary<short, string>
                   {
                       {1, "Valor Fixo Até a Data Informada"},
                       {2, "Percentual Até a Data Informada"},
                       {3, "Valor por Antecipação Dia Corrido"},
                       {4, "Valor por Antecipação Dia Útil"},
                       {5, "Percentual Sobre o Valor Nominal Dia Corrido"},
                       {6, "Percentual Sobre o Valor Nominal Dia Útil"},
                       {7, "Cancelamento de Desconto"}
                   };
        }
    }
}
