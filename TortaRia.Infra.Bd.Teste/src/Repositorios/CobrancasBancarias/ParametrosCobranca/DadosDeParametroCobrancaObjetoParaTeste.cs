/*
 * Builds rows that pair a parameter ID with an object code, as dictionaries for repository tests;
 * ObterParametrosObjetoParaTeste returns three fixed rows made by ObterParametroObjeto.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ParametrosCobranca;

public static class DadosDeParametroCobrancaObjetoParaTeste
{
    public static Dictionary<string, object> ObterParametroObjeto(
        int parametroId = 101,
        int objetoCodigo = 13)
    {
        return new Dictionary<string, object>
        {
            ["ParameterID"] = parametroId,
            ["ObjectCode"] = objetoCodigo
        };
    }

    public static List<Dictionary<string, object>> ObterParametrosObjetoParaTeste()
    {
        // ID 101 appears twice, with codes 13 and 14, so a lookup by parameter ID can return two
        // rows for 101 and one for 102.
        return
        [
            ObterParametroObjeto(101, 13),
            ObterParametroObjeto(101, 14),
            ObterParametroObjeto(102, 18)
        ];
    }
}
