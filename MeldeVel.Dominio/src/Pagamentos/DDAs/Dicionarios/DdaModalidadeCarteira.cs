/*
 * Maps each portfolio modality code from 1 to 5 to its description, and returns a new dictionary
 * on each call; 0 and any other value have no entry.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    public static class DdaModalidadeCarteira
    {
        public static Dictionary<short, string> GetDdaModalidadeCarteira()
        {
            return new Dictionary<short, string>
                   {
                       {01,"Cobrança Simples"},
                       {02,"Cobrança Vinculada"},
                       {03,"Cobrança Caucionada" },
                       {04,"Cobrança Descontada"},
                       {05,"Cobrança Vendor"},
                   };
        }
    }
}
