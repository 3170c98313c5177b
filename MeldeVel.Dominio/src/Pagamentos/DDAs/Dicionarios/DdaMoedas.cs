using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    /// <summary>
    /// TPMOEDA
    /// Tipo de Moeda
    /// 00 - Não Informada
    /// 02 - Dólar Americano Comercial (Venda)
    /// 03 - Dólar Americano Turismo (Venda)
    /// 04 - ITRD
    /// 05 - IDTR
    /// 06 - UFIR Diária
    /// 07 - UFIR Mensal
    /// 08 - FAJ-TR
    /// 09 - Real
    /// 10 - TR
    /// 11 - IGPM
    /// 12 - CDI
    /// 13 - Percentual do CDI
    /// 14 - Euro
    /// </summary>
    public static class DdaMoedas
    {
        /// <summary>
        /// Code 1 is absent: 0 means not informed and the currencies run from 2 to 14. Keys match
        /// the list in the summary above.
        /// </summary>
        public static Dictionary<short, string> GetDdaMoedas()
        {
            return new Dictionary<short, string>
                   {
                        {0, "Não Informada" }
                       ,{02,"Dólar Americano Comercial (Venda)"}
                       ,{03,"Dólar Americano Turismo (Venda)"}
                       ,{04,"ITRD"}
                       ,{05,"IDTR"}
                       ,{06,"UFIR Diária"}
                       ,{07,"UFIR Mensal"}
                       ,{08,"FAJ-TR"}
                       ,{09,"Real"}
                       ,{10,"TR"}
                       ,{11,"IGPM"}
                       ,{12,"CDI"}
                       ,{13,"Percentual do CDI"}
                       ,{14,"Euro"}
                   };
        }
    }
}
