/*
 * Produces renegotiation rows for table inserts in repository tests, each as a dictionary keyed by
 * column name. One factory sets every column from an optional parameter. The list helper calls it
 * three times with named arguments, giving rows that differ wherever queries and comparisons need
 * them to.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

public static class DadosDeRenegociacaoParaTeste
{
    /// <summary>
    /// The two dates are nullable parameters because a DateTime default can't be a compile-time
    /// constant, and a null is replaced by a fixed date below. The comment and control-account
    /// columns default to null, while the remaining totals, counts and ids default to zero.
    /// </summary>
    public static Dictionary<string, object> ObterRenegociacao(
        int filialId = 1,
        int empresaId = 1,
        string codigoParceiro = "C001",
        string nomeParceiro = "Parceiro Um",
        DateTime? data = null,
        DateTime? dataVencimentoProposta = null,
        string formaDePagamento = "BOL",
        decimal valorTotalRenegociado = 100,
        int quantidadeParcela = 1,
        decimal percentualTaxa = 0,
        decimal percentualMulta = 0,
        decimal percentualJuros = 0,
        decimal percentualDesconto = 0,
        string observacao = "Primeira renegociação",
        int statusId = 2,
        int quantidadeAssinaturas = 0,
        int diasIntervaloParcela = 0,
        int codigoVendedor = 0,
        int documentoId = 0,
        decimal valorTotalParcelas = 0,
        decimal valorTotalTaxa = 0,
        decimal valorTotalMulta = 0,
        decimal valorTotalJuros = 0,
        decimal valorTotalDesconto = 0,
        int codigoContaAReceber = 0,
        int reconciliacaoId = 0,
        string comentario = null,
        string contaControle = null,
        string contaControleNome = null)
    {
        return new Dictionary<string, object>
        {
            ["FilialId"] = filialId,
            ["EmpresaId"] = empresaId,
            ["CodigoParceiro"] = codigoParceiro,
            ["NomeParceiro"] = nomeParceiro,
            ["Data"] = data ?? new DateTime(2026, 1, 10),
            ["DataVencimentoProposta"] = dataVencimentoProposta ?? new DateTime(2026, 2, 10),
            ["FormaDePagamento"] = formaDePagamento,
            ["ValorTotalRenegociado"] = valorTotalRenegociado,
            ["QuantidadeParcela"] = quantidadeParcela,
            ["PercentualTaxa"] = percentualTaxa,
            ["PercentualMulta"] = percentualMulta,
            ["PercentualJuros"] = percentualJuros,
            ["PercentualDesconto"] = percentualDesconto,
            ["Observacao"] = observacao,
            ["StatusId"] = statusId,
            ["QuantidadeAssinaturas"] = quantidadeAssinaturas,
            ["DiasIntervaloParcela"] = diasIntervaloParcela,
            ["CodigoVendedor"] = codigoVendedor,
            ["DocumentoId"] = documentoId,
            ["ValorTotalParcelas"] = valorTotalParcelas,
            ["ValorTotalTaxa"] = valorTotalTaxa,
            ["ValorTotalMulta"] = valorTotalMulta,
            ["ValorTotalJuros"] = valorTotalJuros,
            ["ValorTotalDesconto"] = valorTotalDesconto,
            ["CodigoContaAReceber"] = codigoContaAReceber,
            ["ReconciliacaoId"] = reconciliacaoId,
            ["Comentario"] = comentario,
            ["ContaControle"] = contaControle,
            ["ContaControleNome"] = contaControleNome
        };
    }

    public static List<Dictionary<string, object>> ObterRenegociacoesParaTeste()
    {
        // Returns three rows. The first and third share filial 1, empresa 1 and partner C001,
        // while the second uses 2, 2 and C002, so among these rows a lookup by partner C001
        // matches two and a lookup by C002 matches one. Status 2 appears only in the first row and
        // status 3 in the other two.
        return
        [
            ObterRenegociacao(
                filialId: 1,
                empresaId: 1,
                codigoParceiro: "C001",
                nomeParceiro: "Parceiro Um",
                statusId: 2,
                documentoId: 101,
                valorTotalParcelas: 90,
                valorTotalTaxa: 1,
                valorTotalMulta: 2,
                valorTotalJuros: 3,
                valorTotalDesconto: 4,
                codigoContaAReceber: 11,
                reconciliacaoId: 21,
                comentario: "Comentário da primeira renegociação",
                contaControle: "CC001",
                contaControleNome: "Conta Controle Um"),
            ObterRenegociacao(
                filialId: 2,
                empresaId: 2,
                codigoParceiro: "C002",
                nomeParceiro: "Parceiro Dois",
                data: new DateTime(2026, 3, 15),
                dataVencimentoProposta: new DateTime(2026, 4, 15),
                formaDePagamento: "PIX",
                valorTotalRenegociado: 200,
                observacao: "Segunda renegociação",
                statusId: 3,
                documentoId: 102,
                valorTotalParcelas: 190,
                valorTotalTaxa: 5,
                valorTotalMulta: 6,
                valorTotalJuros: 7,
                valorTotalDesconto: 8,
                codigoContaAReceber: 12,
                reconciliacaoId: 22,
                comentario: "Comentário da segunda renegociação",
                contaControle: "CC002",
                contaControleNome: "Conta Controle Dois"),
            ObterRenegociacao(
                filialId: 1,
                empresaId: 1,
                codigoParceiro: "C001",
                nomeParceiro: "Parceiro Um",
                data: new DateTime(2026, 5, 20),
                dataVencimentoProposta: new DateTime(2026, 6, 20),
                formaDePagamento: "PIX",
                valorTotalRenegociado: 300,
                observacao: "Terceira renegociação",
                statusId: 3,
                documentoId: 103,
                valorTotalParcelas: 290,
                valorTotalTaxa: 9,
                valorTotalMulta: 10,
                valorTotalJuros: 11,
                valorTotalDesconto: 12,
                codigoContaAReceber: 13,
                reconciliacaoId: 23,
                comentario: "Comentário da terceira renegociação",
                contaControle: "CC003",
                contaControleNome: "Conta Controle Três")
        ];
    }
}
