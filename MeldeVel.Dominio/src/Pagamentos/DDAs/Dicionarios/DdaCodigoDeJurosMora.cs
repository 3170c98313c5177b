/*
 * Maps each late-interest code to its description, where 0 means not informed and 5 means exempt.
 * Keys 0 through 5 have no gaps, and each call returns a new dictionary.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    public static class DdaCodigoDeJurosMora
    {
        public static Dictionary<short, string> GetDdaCodigoDeJurosMora()
        {
            return new Dictionary<short, string>
                   {
                       {0, "Não Informado"},
                       {1, "Valor ao Dia"},
                       {2, "Percentual ao Dia"},
                       {3, "Percentual ao Mês"},
                       {4, "Percentual ao Ano"},
                       {5, "Isento"}
                   };
        }
    }
}
