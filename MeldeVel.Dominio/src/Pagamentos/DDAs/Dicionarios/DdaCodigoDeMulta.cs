/*
 * Maps each fine code to its description: 0 is undefined, 1 a fixed amount and 2 a percentage.
 * Each call returns a new dictionary.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    public static class DdaCodigoDeMulta
    {
        public static Dictionary<short, string> GetDdaCodigoDeMulta()
        {
            return new Dictionary<short, string>
                   {
                       {0, "Não Definido "},
                       {1, "Valor Fixo "},
                       {2, "Percentual "}
                   };
        }
    }
}
