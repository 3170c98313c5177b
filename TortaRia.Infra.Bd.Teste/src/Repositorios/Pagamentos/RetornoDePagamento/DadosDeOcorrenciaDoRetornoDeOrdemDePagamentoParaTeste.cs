/*
 * Supplies one payment-order return occurrence fixture in two shapes: an
 * OcorrenciaDoRetornoDeOrdemDePagamento entity and a string-keyed dictionary holding the same
 * values under the property names. Only the parent return id and the status vary, and in both
 * shapes the status enum is stored as its int value. Data takes DateTime.Today when the method is
 * called, so two fixtures built on either side of midnight carry different dates.
 */
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento;

/// <summary>
/// Each call returns a new object, so a test can change one fixture without affecting another.
/// </summary>
public static class DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste
{
    /// <summary>
    /// retornoPagamentoId fills RetornoPagamento_Id, so pass the id of the return the occurrence
    /// should belong to; status reaches Status through an int cast. Every other field is a
    /// constant, e.g. ValorPago and ValorLancamento are both 100m, with every discount, interest
    /// and fee field at zero.
    /// </summary>
    public static OcorrenciaDoRetornoDeOrdemDePagamento ObterOcorrencia(
        int retornoPagamentoId = 1,
        StatusDoRetornoDeOrdemDePagamento status = StatusDoRetornoDeOrdemDePagamento.Aberto) =>
        new()
        {
            Ocorrencia = "Ocorrência de teste",
            Status = (int)status,
            Situacao = 0,
            Data = DateTime.Today,
            Pago = false,
            Documento = "DOC-001",
            Desconto = 0m,
            Juros = 0m,
            Multa = 0m,
            OutrasTaxas = 0m,
            ValorPago = 100m,
            TaxaBancaria = 0m,
            ValorLancamento = 100m,
            JurosDeDesconto = 0m,
            IofDeDesconto = 0,
            TipoDePagamento = "1",
            TipoDePagamentoAnterior = "1",
            DescricaoDaOcorrencia = "Descrição da ocorrência",
            RetornoPagamento_Id = retornoPagamentoId,
            Boleto = 1,
            Manual = false,
            ParcelaFechada = false,
            Nome = "Parceiro Teste",
            SerialDaNf = 1,
            TipoDoDocumento = "NF",
            ParcelasAgrupadas = 1,
            Agencia = 6789,
            CodigoCedente = 1,
            Carteira = "1",
            ContaBancaria = 1,
            Identificado = true,
            AutenticacaoDoPagamento = "AUT-001",
            ParceiroCodigo = "F0001",
            ParceiroNome = "Parceiro Teste",
            NossoNumero = "123456",
            FormaDePagamento = 1,
            Observacao = "Observação de teste",
            NumeroDoBoleto = 1,
            TecId = 1,
            ContratoOrigem = 1,
            ContratoDestino = 1,
            NrTransferencia = "NR-001",
            CodigoDaFilial = 1,
            CodigoContasAPagar = 1,
            LogDoProcessamento = "Log de teste",
            Validado = false,
            LancamentoAgrupadoId = 0
        };

    /// <summary>
    /// Mirrors ObterOcorrencia entry for entry, and the boxed values keep their C# types: the money
    /// fields are decimal literals (0m, 100m), IofDeDesconto is an int and FormaDePagamento is cast
    /// to short. Equals against these values matches only when the other side has the same type,
    /// e.g. a boxed short 1 does not equal a boxed int 1.
    /// </summary>
    public static Dictionary<string, object> ObterOcorrenciaParaTeste(
        int retornoPagamentoId = 1,
        StatusDoRetornoDeOrdemDePagamento status = StatusDoRetornoDeOrdemDePagamento.Aberto) =>
        new()
        {
            { "Ocorrencia", "Ocorrência de teste" },
            { "Status", (int)status },
            { "Situacao", 0 },
            { "Data", DateTime.Today },
            { "Pago", false },
            { "Documento", "DOC-001" },
            { "Desconto", 0m },
            { "Juros", 0m },
            { "Multa", 0m },
            { "OutrasTaxas", 0m },
            { "ValorPago", 100m },
            { "TaxaBancaria", 0m },
            { "ValorLancamento", 100m },
            { "JurosDeDesconto", 0m },
            { "IofDeDesconto", 0 },
            { "TipoDePagamento", "1" },
            { "TipoDePagamentoAnterior", "1" },
            { "DescricaoDaOcorrencia", "Descrição da ocorrência" },
            { "RetornoPagamento_Id", retornoPagamentoId },
            { "Boleto", 1 },
            { "Manual", false },
            { "ParcelaFechada", false },
            { "Nome", "Parceiro Teste" },
            { "SerialDaNf", 1 },
            { "TipoDoDocumento", "NF" },
            { "ParcelasAgrupadas", 1 },
            { "Agencia", 6789 },
            { "CodigoCedente", 1 },
            { "Carteira", "1" },
            { "ContaBancaria", 1 },
            { "Identificado", true },
            { "AutenticacaoDoPagamento", "AUT-001" },
            { "ParceiroCodigo", "F0001" },
            { "ParceiroNome", "Parceiro Teste" },
            { "NossoNumero", "123456" },
            { "FormaDePagamento", (short)1 },
            { "Observacao", "Observação de teste" },
            { "NumeroDoBoleto", 1 },
            { "TecId", 1 },
            { "ContratoOrigem", 1 },
            { "ContratoDestino", 1 },
            { "NrTransferencia", "NR-001" },
            { "CodigoDaFilial", 1 },
            { "CodigoContasAPagar", 1 },
            { "LogDoProcessamento", "Log de teste" },
            { "Validado", false },
            { "LancamentoAgrupadoId", 0 }
        };
}
