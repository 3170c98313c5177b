/*
 * Builds payment fixtures for repository tests, either as Pagamento objects or as dictionaries of
 * named values. ObterPagamentoDoSap and ObterPagamentoDoSapParaTeste describe the same default
 * payment in those two forms, so a test can compare a loaded object against the values it wrote.
 * ObterPagamentoParaParcelaAberta gets its single installment from ObterParcelaDoPagamento unless
 * the caller passes one. Every date is computed from DateTime.Today on each call, so expected
 * values must also be taken from Today and not fixed.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

/// <summary>
/// Holds no state, and every method builds new instances on each call, so a test can change what it
/// receives without affecting other tests.
/// </summary>
public static class DadosDePagamentoParaTeste
{
    /// <summary>
    /// Returns three payments whose due dates fall before, on and after today. For example, a range
    /// from Today to Today.AddDays(5), both ends included, matches boletos 1 and 2, while
    /// Today.AddDays(-5) matches only boleto 3.
    /// </summary>
    public static List<Pagamento> ObterPagamentosParaTesteDeFiltro()
    {
        // The order is 1, 2, 3 by BoletoId, but not by due date: today, then +5 days, then -5
        // days.
        return
        [
            new Pagamento
            {
                // Only BoletoId and Vencimento are set here, so every other property keeps
                // whatever value Pagamento gives it by default.
                BoletoId = 1,
                Vencimento = DateTime.Today
            },
            new Pagamento
            {
                BoletoId = 2,
                Vencimento = DateTime.Today.AddDays(5)
            },
            new Pagamento
            {
                BoletoId = 3,
                Vencimento = DateTime.Today.AddDays(-5)
            }
        ];
    }

    /// <summary>
    /// Every argument has a default, so a test overrides only the field it checks. Vencimento stays
    /// Today plus five days, ValorDoBoleto stays 500 and Moeda stays BRL whatever the caller
    /// passes. statusId is cast to BoletoStatus without a check, so an int that matches no enum
    /// member is still accepted.
    /// </summary>
    public static Pagamento ObterPagamentoDoSap(
        long boletoId = 9001,
        string? codigoBarras = "00190000090123456789012345678901234567890123",
        string? usuario = "usuario.incluido",
        BoletoSituacao? boletoSituacao = null,
        int quantidadeAssinaturas = 0,
        string? qrCodePix = null,
        string? linkUrlPix = null,
        string? txIdPix = null,
        int statusId = 1)
    {
        // Only BoletoSituacao has a fallback here; a null boletoSituacao becomes Rejeitado, while
        // null Pix fields and a null usuario pass through unchanged onto the object.
        return new Pagamento
        {
            BoletoId = boletoId,
            CodigoBarras = codigoBarras,
            Vencimento = DateTime.Today.AddDays(5),
            ValorDoBoleto = 500m,
            Status = (BoletoStatus)statusId,
            BoletoSituacao = boletoSituacao ?? BoletoSituacao.Rejeitado,
            QuantidadeAssinaturas = quantidadeAssinaturas,
            QrCodePix = qrCodePix,
            LinkUrlPix = linkUrlPix,
            TxIdPix = txIdPix,
            Usuario = usuario,
            Moeda = "BRL"
        };
    }
    
    /// <summary>
    /// Dictionary form of the payment from ObterPagamentoDoSap, with the same defaults for id,
    /// barcode, user, status, due date and value. It differs in three ways: the Pix arguments
    /// default to empty strings instead of null, boletoSituacao cannot be null and defaults
    /// straight to Rejeitado, and the status is stored as the raw int under StatusId.
    /// </summary>
    public static Dictionary<string, object> ObterPagamentoDoSapParaTeste(
        long boletoId = 9001,
        string? codigoBarras = "00190000090123456789012345678901234567890123",
        string? usuario = "usuario.incluido",
        BoletoSituacao boletoSituacao = BoletoSituacao.Rejeitado,
        int quantidadeAssinaturas = 0,
        string? qrCodePix = "",
        string? linkUrlPix = "",
        string? txIdPix = "",
        int statusId = 1)
    {
        // A null codigoBarras or a null Pix argument is stored as an empty string, but a null
        // usuario is stored as null. BoletoSituacao is stored as its int value, so the Rejeitado
        // default goes in as a number, not as the enum.
        return new Dictionary<string, object>
        {
            {"BoletoId", boletoId},
            {"CodigoBarras", codigoBarras ?? ""},
            {"Vencimento", DateTime.Today.AddDays(5)},
            {"ValorDoBoleto", 500m},
            {"StatusId", statusId},
            {"BoletoSituacao", (int)boletoSituacao},
            {"QuantidadeAssinaturas", quantidadeAssinaturas},
            {"QrCodePix", qrCodePix ?? ""},
            {"LinkUrlPix", linkUrlPix ?? ""},
            {"TxIdPix", txIdPix ?? ""},
            {"Usuario", usuario},
            {"Moeda", "BRL"}
        };
    }

    /// <summary>
    /// By default the payment total and its single installment agree: with totalDoPagamento 500,
    /// ValorDoBoleto, TotalDoPagamento and TotalAPagar are all 500. When a caller passes its own
    /// parcela, ValorDoBoleto still takes totalDoPagamento and nothing checks that the two match.
    /// </summary>
    public static Pagamento ObterPagamentoParaParcelaAberta(
        long boletoId = 9100,
        decimal totalDoPagamento = 500m,
        PagamentoParcela? parcela = null)
    {
        // StatusId is set directly here, while ObterPagamentoDoSap sets Status through an enum
        // cast. The default boleto 9100 and its barcode also differ from the 9001 defaults used
        // above.
        return new Pagamento
        {
            BoletoId = boletoId,
            CodigoBarras = "00190000090123456789012345678901234567890199",
            Vencimento = DateTime.Today.AddDays(5),
            ValorDoBoleto = totalDoPagamento,
            StatusId = 1,
            Usuario = "usuario.forasap",
            Moeda = "BRL",
            Parcelas =
            [
                parcela ?? ObterParcelaDoPagamento(totalDoPagamento)
            ]
        };
    }

    /// <summary>
    /// TotalAPagar falls back to totalDoPagamento. With the defaults both are 500; passing
    /// totalAPagar 520 gives TotalAPagar 520 while TotalDoPagamento stays 500. Fine and interest
    /// amounts are stored as given and are not added to either total here.
    /// </summary>
    public static PagamentoParcela ObterParcelaDoPagamento(
        decimal totalDoPagamento = 500m,
        decimal? totalAPagar = null,
        decimal valorMulta = 0m,
        decimal valorTotalJurosMora = 0m,
        int tipoJuros = 0)
    {
        // Document, installment and document type ids are fixed, so each call gives the same keys.
        // DataVencimento is Today plus five days, the same as the Vencimento of the payment built
        // around it.
        return new PagamentoParcela
        {
            DocumentoId = 1,
            ParcelaId = 1,
            TipoDocumento = 18,
            DataDocumento = DateTime.Today,
            DataLancamento = DateTime.Today,
            DataVencimento = DateTime.Today.AddDays(5),
            TotalAPagar = totalAPagar ?? totalDoPagamento,
            TotalDoPagamento = totalDoPagamento,
            ValorMulta = valorMulta,
            ValorTotalJurosMora = valorTotalJurosMora,
            TipoJuros = tipoJuros
        };
    }

    /// <summary>
    /// Returns two fully filled records, boletos 1001 and 1002, for tests that need every named
    /// field set. They differ in value (1000 and 2000), due date (+5 and +10 days), bank, partner,
    /// project flags and creation date. The Pix fields are empty strings in both.
    /// </summary>
    public static List<Dictionary<string, object>> ObterPagamentosParaTeste()
    {
        // The literal suffixes set the boxed types: BoletoId is a long, amounts are decimals and
        // most codes are ints. A boxed int 1001 is not equal to a boxed long 1001L under
        // object.Equals, so any comparison against these values must use the same types.
        return
        [
            new Dictionary<string, object>
            {
                {"BoletoId", 1001L},
                {"BoletoSituacao", 0},
                {"CodigoDoContrato", 1},
                {"QuantidadeAssinaturas", 0},
                {"CodigoBarras", "00190000090123456789012345678901234567890123"},
                {"LinhaDigitavel", "00190.00009 01234.567890 12345.678901 2 34567890123456"},
                {"TipoContaFornecedor", 1},
                {"TipoChavePix", 0},
                {"ChavePix", ""},
                {"QrCodePix", ""},
                {"TxIdPix", ""},
                {"LinkUrlPix", ""},
                {"Observacao", "Pagamento de teste 1"},
                {"NossoNumeroBanco", "123456"},
                {"AutenticacaoPagamento", ""},
                {"TipoMeioPagamento", 1},
                {"TipoTransf", 0},
                {"CodigoBanco", "001"},
                {"TipoBoleto", 1},
                {"NumeroDoDocumento", "DOC-1001"},
                {"Vencimento", DateTime.Today.AddDays(5)},
                {"ValorDoBoleto", 1000m},
                {"CodigoContaDoForn", 1},
                {"NumeroDaConta", "12345"},
                {"NumeroDaAgencia", "6789"},
                {"FormaPagtoBanco", 1},
                {"SegmentoDoBoleto", 1},
                {"TipoDePagamento", 1},
                {"FilialId", 1},
                {"ParceiroCodigo", "F000001"},
                {"ParceiroNome", "Empresa Teste LTDA"},
                {"FormaDePagamento", "1"},
                {"FormaDePagamentoNome", "Boleto"},
                {"TotalPagamento", 1000m},
                {"DataCriacao", DateTime.Today},
                {"ContaPagarId", 0},
                {"CpfCnpj", "12345678000199"},
                {"StatusId", 1},
                {"Usuario", "usuario.teste1"},
                {"Moeda", "BRL"},
                {"GrupoParceiro", 1},
                {"Projeto", "PROJ1"},
                {"ProtocoloPagamentoOnline", "PROTO-001"},
                {"VlDescAntecip1", 10.50m},
                {"PrcDescAntecip1", 1.5m},
                {"VlDescAntecip2", 5.25m},
                {"PrcDescAntecip2", 0.75m},
                {"Finalidade", "Pagamento de fornecedor 1"},
                {"VlDaTransferencia", 1000m},
                {"CodigoDaReceita", "0561"},
                {"IdentificadorFgts", "FGTS-0001"},
                {"VlrPrincipDarf", 800m},
                {"VlrMultaDarf", 16m},
                {"VlrJuroDarf", 8m},
                {"DtReferenciaDarf", DateTime.Today.AddMonths(-1)},
                {"ItemDeFormulario", 1},
                {"BeneficPag", 1},
                {"CnpjContribuinte", "12345678000199"},
                {"TipoIdentificacaoContribuite", 1},
                {"DividaAtivaEtiqueta", 1},
                {"NumeroParcelaNotificacao", "0001/2026"},
                {"BoletoMultaJuros", true},
                {"DataDaTransf", DateTime.Today.AddDays(5)},
                {"ValorOutraEntidade", 150m},
                {"CentrosDeCusto", "CC-001"},
                {"IdentificacaoJudicial", "PROC-0001"},
                {"DonoTitular", 1},
                {"DonoTitularNome", "Titular Teste 1"},
                {"PermitirRiscoSacado", true},
                {"TaxaAntecipacao", 2.5m},
                {"DataCriacaoPagamento", DateTime.Today},
                {"NumeroDaNota", "NF-0001"},
                {"SerieStr", "1"},
                {"DataReferenciaNota", DateTime.Today.AddDays(-10)},
                {"PaisDoBanco", "BR"},
                {"Banco", "001"},
                {"Agencia", "6789"},
                {"ContaCorrente", "12345-6"},
                {"RestrigirProjeto", true},
                {"AtribuirProjetoDocumentoPagamento", true},
                {"TotalMoedaEstrangeira", 250m},
                {"TipoInscricaoTerceiro", 1},
                {"InscricaoTerceiro", "12345678000199"},
                {"NomeDoTerceiro", "Terceiro Teste 1"},
                {"IdentificadorTedJudicial", "TED-JUD-0001"},
                {"Operacao", "OP-0001"},
                {"NumeroDaFatura", "FAT-0001"},
                {"IBAN", "BR1500000000000010932840814P2"},
                {"CodigoSwiftContaParceiro", "BRASBRRJXXX"},
                {"CodigoSwiftContaEmpresa", "ITAUBRSPXXX"},
                {"LinkComprovante", "https://comprovante.example/1001"}
            },
            new Dictionary<string, object>
            {
                {"BoletoId", 1002L},
                {"BoletoSituacao", 0},
                {"CodigoDoContrato", 2},
                {"QuantidadeAssinaturas", 0},
                {"CodigoBarras", "00290000090123456789012345678901234567890123"},
                {"LinhaDigitavel", "00290.00009 01234.567890 12345.678901 2 34567890123457"},
                {"TipoContaFornecedor", 1},
                {"TipoChavePix", 0},
                {"ChavePix", ""},
                {"QrCodePix", ""},
                {"TxIdPix", ""},
                {"LinkUrlPix", ""},
                {"Observacao", "Pagamento de teste 2"},
                {"NossoNumeroBanco", "654321"},
                {"AutenticacaoPagamento", ""},
                {"TipoMeioPagamento", 1},
                {"TipoTransf", 0},
                {"CodigoBanco", "341"},
                {"TipoBoleto", 1},
                {"NumeroDoDocumento", "DOC-1002"},
                {"Vencimento", DateTime.Today.AddDays(10)},
                {"ValorDoBoleto", 2000m},
                {"CodigoContaDoForn", 2},
                {"NumeroDaConta", "54321"},
                {"NumeroDaAgencia", "9876"},
                {"FormaPagtoBanco", 1},
                {"SegmentoDoBoleto", 1},
                {"TipoDePagamento", 1},
                {"FilialId", 1},
                {"ParceiroCodigo", "F000002"},
                {"ParceiroNome", "Empresa Teste 2 LTDA"},
                {"FormaDePagamento", "1"},
                {"FormaDePagamentoNome", "Boleto"},
                {"TotalPagamento", 2000m},
                {"DataCriacao", DateTime.Today},
                {"ContaPagarId", 0},
                {"CpfCnpj", "98765432000199"},
                {"StatusId", 1},
                {"Usuario", "usuario.teste2"},
                {"Moeda", "BRL"},
                {"GrupoParceiro", 2},
                {"Projeto", "PROJ2"},
                {"ProtocoloPagamentoOnline", "PROTO-002"},
                {"VlDescAntecip1", 20.50m},
                {"PrcDescAntecip1", 2.5m},
                {"VlDescAntecip2", 6.25m},
                {"PrcDescAntecip2", 0.85m},
                {"Finalidade", "Pagamento de fornecedor 2"},
                {"VlDaTransferencia", 2000m},
                {"CodigoDaReceita", "0562"},
                {"IdentificadorFgts", "FGTS-0002"},
                {"VlrPrincipDarf", 900m},
                {"VlrMultaDarf", 18m},
                {"VlrJuroDarf", 9m},
                {"DtReferenciaDarf", DateTime.Today.AddMonths(-2)},
                {"ItemDeFormulario", 2},
                {"BeneficPag", 2},
                {"CnpjContribuinte", "98765432000199"},
                {"TipoIdentificacaoContribuite", 2},
                {"DividaAtivaEtiqueta", 2},
                {"NumeroParcelaNotificacao", "0002/2026"},
                {"BoletoMultaJuros", true},
                {"DataDaTransf", DateTime.Today.AddDays(10)},
                {"ValorOutraEntidade", 250m},
                {"CentrosDeCusto", "CC-002"},
                {"IdentificacaoJudicial", "PROC-0002"},
                {"DonoTitular", 2},
                {"DonoTitularNome", "Titular Teste 2"},
                {"PermitirRiscoSacado", true},
                {"TaxaAntecipacao", 3.5m},
                {"DataCriacaoPagamento", DateTime.Today.AddDays(-1)},
                {"NumeroDaNota", "NF-0002"},
                {"SerieStr", "2"},
                {"DataReferenciaNota", DateTime.Today.AddDays(-20)},
                {"PaisDoBanco", "BR"},
                {"Banco", "341"},
                {"Agencia", "9876"},
                {"ContaCorrente", "54321-0"},
                {"RestrigirProjeto", false},
                {"AtribuirProjetoDocumentoPagamento", false},
                {"TotalMoedaEstrangeira", 350m},
                {"TipoInscricaoTerceiro", 2},
                {"InscricaoTerceiro", "98765432000199"},
                {"NomeDoTerceiro", "Terceiro Teste 2"},
                {"IdentificadorTedJudicial", "TED-JUD-0002"},
                {"Operacao", "OP-0002"},
                {"NumeroDaFatura", "FAT-0002"},
                {"IBAN", "BR9700360305000010009795493P1"},
                {"CodigoSwiftContaParceiro", "BBDEBRSPXXX"},
                {"CodigoSwiftContaEmpresa", "SANBBRSPXXX"},
                {"LinkComprovante", "https://comprovante.example/1002"}
            }
        ];
    }
}
