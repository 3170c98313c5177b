/*
 * Gives two forms of the same contract API parameter: the domain object from ObterParametroApi and
 * a name-to-value dictionary from ObterParametroApiParaTeste. Both share the same defaults, so
 * equal arguments describe the same record.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

public static class DadosDeContratoBancarioDePagamentoParametroApiParaTeste
{
    public static ContratoBancarioDePagamentoParametroApi ObterParametroApi(
        int contratoCodigo = 1,
        string nome = "Parametro",
        string valor = "Valor")
    {
        return new ContratoBancarioDePagamentoParametroApi()
        {
            ContratoCodigo = contratoCodigo,
            Nome = nome,
            Valor = valor
        };
    }
    
    public static Dictionary<string, object?> ObterParametroApiParaTeste(
        int contratoCodigo = 1,
        string nome = "Parametro",
        string valor = "Valor")
    {
        // Keys repeat the property names set above. If a property is renamed, its key here must
        // change too, or the two forms stop matching.
        return new()
        {
            ["ContratoCodigo"] = contratoCodigo,
            ["Nome"] = nome,
            ["Valor"] = valor
        };
    }
}
