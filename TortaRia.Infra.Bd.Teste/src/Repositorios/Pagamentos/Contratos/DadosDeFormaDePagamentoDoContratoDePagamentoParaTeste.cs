/*
 * Gives a contract payment method two ways, as the domain object and as a name-to-value
 * dictionary. Both share defaults of contract 1, form "TED" and means 1, so equal arguments
 * describe the same record.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

public static class DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste
{
    public static FormaDePagamentoDoContratoDePagamento ObterFormaDePagamento(
        int codigoDoContrato = 1,
        string formaDePagamento = "TED",
        int meioDePagamento = 1)
    {
        return new FormaDePagamentoDoContratoDePagamento
        {
            CodigoDoContrato = codigoDoContrato,
            FormaDePagamento = formaDePagamento,
            MeioDePagamento = meioDePagamento,
        };
    }
    
    public static Dictionary<string, object?> ObterFormaDePagamentoParaTeste(
        int codigoDoContrato = 1,
        string formaDePagamento = "TED",
        int meioDePagamento = 1)
    {
        // Keys repeat the property names of the object built above. No Codigo key is set, matching
        // the object, which also leaves Codigo unset.
        return new()
        {
            ["CodigoDoContrato"] = codigoDoContrato,
            ["FormaDePagamento"] = formaDePagamento,
            ["MeioDePagamento"] = meioDePagamento
        };
    }
}
