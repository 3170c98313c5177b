/*
 * Builds one payment posting fixture in two shapes: a LancamentoPagamento entity and a dictionary
 * keyed by the same property names with the same fixed values. Only the return code, installment
 * code and payment number vary, so calling both methods with the same arguments yields matching
 * data.
 */
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento;

public static class DadosDeLancamentoPagamentoParaTeste
{
    public static LancamentoPagamento ObterLancamento(
        int codigoRetorno = 1,
        int codigoParcela = 1,
        int numeroPagamento = 1) =>
        new()
        {
            CodigoRetorno = codigoRetorno,
            CodigoParcela = codigoParcela,
            IdLancamentoContabil = 1,
            TipoLancamento = "D",
            NumeroDocumento = 100,
            NumeroPagamento = numeroPagamento,
            NumeroParceiro = "F0001",
            NomeParceiro = "Parceiro Teste",
            CodigoDaFilial = 1,
            Observacao = "Observação de teste",
            CodigoContasPagar = 1
        };

    /// <summary>
    /// Key names must stay identical to the entity's property names, and values equal to those in
    /// ObterLancamento, or the two shapes stop describing the same posting.
    /// </summary>
    public static Dictionary<string, object> ObterLancamentoParaTeste(
        int codigoRetorno = 1,
        int codigoParcela = 1,
        int numeroPagamento = 1) =>
        new()
        {
            { "CodigoRetorno", codigoRetorno },
            { "CodigoParcela", codigoParcela },
            { "IdLancamentoContabil", 1 },
            { "TipoLancamento", "D" },
            { "NumeroDocumento", 100 },
            { "NumeroPagamento", numeroPagamento },
            { "NumeroParceiro", "F0001" },
            { "NomeParceiro", "Parceiro Teste" },
            { "CodigoDaFilial", 1 },
            { "Observacao", "Observação de teste" },
            { "CodigoContasPagar", 1 }
        };
}
