/*
 * Produces installment rows for renegotiations, each as a dictionary keyed by column name. The
 * factory exposes every column as an optional parameter. The list helper returns two sparse rows
 * and one row with every column filled.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

public static class DadosDeRenegociacaoParcelaParaTeste
{
    /// <summary>
    /// Only the renegotiation id, NF serial, installment value, the two dates and the partner code
    /// have non-empty defaults. Every other number defaults to zero and every other string to null,
    /// so a caller that sets just those fields gets a minimal row.
    /// </summary>
    public static Dictionary<string, object> ObterRenegociacaoParcela(
        int renegociacaoId = 1,
        int serialDaNf = 1001,
        decimal valorParcela = 100,
        DateTime? dataDocumento = null,
        DateTime? dataVencimento = null,
        string codigoParceiro = "C001",
        int tipoDocumento = 0,
        int documentoId = 0,
        int parcelaId = 0,
        decimal valorTaxa = 0,
        decimal valorMulta = 0,
        decimal valorJuros = 0,
        decimal valorDesconto = 0,
        decimal percentualTaxa = 0,
        decimal percentualMulta = 0,
        decimal percentualJuros = 0,
        decimal percentualDesconto = 0,
        string formaDePagamento = null,
        int empresaId = 0,
        int contratoId = 0,
        string nossoNumero = null,
        int codigoVendedor = 0,
        string moedaCodigo = null,
        string beneficiarioFinalNome = null,
        int filialId = 0,
        string nomeParceiro = null,
        int quantidadeDiasAtraso = 0,
        decimal valorTotal = 0,
        decimal valorTotalParcela = 0,
        decimal valorImpostoRetido = 0,
        string linhaDigitavel = null)
    {
        return new Dictionary<string, object>
        {
            ["RenegociacaoId"] = renegociacaoId,
            ["SerialDaNf"] = serialDaNf,
            ["ValorParcela"] = valorParcela,
            ["DataDocumento"] = dataDocumento ?? new DateTime(2026, 1, 1),
            ["DataVencimento"] = dataVencimento ?? new DateTime(2026, 2, 1),
            ["CodigoParceiro"] = codigoParceiro,
            ["TipoDocumento"] = tipoDocumento,
            ["DocumentoId"] = documentoId,
            ["ParcelaId"] = parcelaId,
            ["ValorTaxa"] = valorTaxa,
            ["ValorMulta"] = valorMulta,
            ["ValorJuros"] = valorJuros,
            ["ValorDesconto"] = valorDesconto,
            ["PercentualTaxa"] = percentualTaxa,
            ["PercentualMulta"] = percentualMulta,
            ["PercentualJuros"] = percentualJuros,
            ["PercentualDesconto"] = percentualDesconto,
            ["FormaDePagamento"] = formaDePagamento,
            ["EmpresaId"] = empresaId,
            ["ContratoId"] = contratoId,
            ["NossoNumero"] = nossoNumero,
            ["CodigoVendedor"] = codigoVendedor,
            ["MoedaCodigo"] = moedaCodigo,
            ["BeneficiarioFinalNome"] = beneficiarioFinalNome,
            ["FilialId"] = filialId,
            ["NomeParceiro"] = nomeParceiro,
            ["QuantidadeDiasAtraso"] = quantidadeDiasAtraso,
            ["ValorTotal"] = valorTotal,
            ["ValorTotalParcela"] = valorTotalParcela,
            ["ValorImpostoRetido"] = valorImpostoRetido,
            ["LinhaDigitavel"] = linhaDigitavel
        };
    }

    public static List<Dictionary<string, object>> ObterParcelasParaTeste()
    {
        // The first two rows both point to renegotiation 1, with values 100 and 200, so a query by
        // that id should return two installments. The third row belongs to renegotiation 2.
        return
        [
            ObterRenegociacaoParcela(
                renegociacaoId: 1,
                serialDaNf: 1001,
                valorParcela: 100,
                dataDocumento: new DateTime(2026, 1, 1),
                dataVencimento: new DateTime(2026, 2, 1),
                codigoParceiro: "C001"),
            ObterRenegociacaoParcela(
                renegociacaoId: 1,
                serialDaNf: 1002,
                valorParcela: 200,
                dataDocumento: new DateTime(2026, 1, 2),
                dataVencimento: new DateTime(2026, 2, 2),
                codigoParceiro: "C001"),
            ObterRenegociacaoParcela(
                renegociacaoId: 2,
                serialDaNf: 2001,
                valorParcela: 300,
                dataDocumento: new DateTime(2026, 1, 3),
                dataVencimento: new DateTime(2026, 2, 3),
                codigoParceiro: "C002",
                tipoDocumento: 2,
                documentoId: 555,
                parcelaId: 1,
                valorTaxa: 7,
                valorMulta: 8,
                valorJuros: 9,
                valorDesconto: 10,
                percentualTaxa: 0.1m,
                percentualMulta: 0.2m,
                percentualJuros: 0.3m,
                percentualDesconto: 0.4m,
                formaDePagamento: "PIX",
                empresaId: 4,
                contratoId: 44,
                nossoNumero: "NN2001",
                codigoVendedor: 7,
                moedaCodigo: "BRL",
                beneficiarioFinalNome: "Beneficiário Final",
                filialId: 3,
                nomeParceiro: "Parceiro Dois",
                quantidadeDiasAtraso: 5,
                valorTotal: 315,
                valorTotalParcela: 320,
                valorImpostoRetido: 6,
                linhaDigitavel: "12345678901234567890123456789012345678901234")
        ];
    }
}
