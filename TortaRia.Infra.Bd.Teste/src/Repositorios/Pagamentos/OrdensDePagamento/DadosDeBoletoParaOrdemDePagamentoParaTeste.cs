/*
 * Builds a Boleto for payment-order tests with every property filled. A few values can be set
 * through parameters, and the rest are fixed literals. DueDate is DateTime.Today plus five days,
 * so it moves with the day the test runs.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento;

/// <summary>
/// Holds no state, so each call returns a new Boleto that a test may change without affecting any
/// other test.
/// </summary>
public static class DadosDeBoletoParaOrdemDePagamentoParaTeste
{
    /// <summary>
    /// The favorecido address fields, inscricaoTerceiro and dataReferenciaNota default to null, and
    /// dataReferencia defaults to DateTime.MinValue, so a test must pass them to exercise those
    /// fields. The default codigoBarras has 44 digits, and bpBankCod and codigoBanco both default
    /// to 001. BoeSum and BoeSumSC are both 500. BPBankAct and BPBankBrnc repeat NumeroDaConta and
    /// NumeroDaAgencia, so checks comparing these pairs agree.
    /// </summary>
    public static Boleto ObterBoleto(
        int boeKey = 1,
        int codigoDoContrato = 1,
        string tipoBoleto = "0",
        string codigoBanco = "001",
        string codigoBarras = "00190000090123456789012345678901234567890199",
        string bpBankCod = "001",
        string address = "Rua Teste, 100",
        string? favorecidoEnderecoTipoLogradouro = null,
        string? favorecidoEnderecoLogradouro = null,
        string? favorecidoEnderecoComplemento = null,
        string? favorecidoEnderecoNumero = null,
        string? favorecidoEnderecoBairro = null,
        string? favorecidoEnderecoCep = null,
        string? favorecidoEnderecoMunicipio = null,
        string? favorecidoEnderecoUf = null,
        DateTime dataReferencia = default,
        DateTime? dataReferenciaNota = default,
        bool permitirRiscoSacado = false,
        string? inscricaoTerceiro = null) => new()
        {
            BoeKey = boeKey,
            BoeNum = 100,
            CardCode = "F0001",
            CardName = "Fornecedor Teste",
            DueDate = DateTime.Today.AddDays(5),
            PmntNum = 1,
            BoeSum = 500,
            BoeSumSC = 500,
            TotalWords = "quinhentos reais",
            Signature = "manager",
            Address = address,
            DataSource = "N",
            CodigoBanco = codigoBanco,
            BPBankCod = bpBankCod,
            BPBankNam = "Banco Teste",
            BPBankAct = "12345",
            BPBankBrnc = "6789",
            BPBankCtr = "BR",
            Comments = "Boleto de teste",
            PayMethCod = "TED",
            PymMethNam = "TED",
            TipoMeioPagamento = 1,
            TipoTransf = 0,
            CodigoBarras = codigoBarras,
            LinhaDigitavel = "00190.00009 01234.567890 12345.678901 2 34567890123456",
            CodigoDoContrato = codigoDoContrato,
            Finalidade = "Pagamento de fornecedor",
            TipoBoleto = tipoBoleto,
            NumeroDaAgencia = "6789",
            NumeroDaConta = "12345",
            FormaDePagamentoBanco = 1,
            SegmentoDoBoleto = 1,
            Usuario = "manager",
            Moeda = "BRL",
            FavorecidoEnderecoTipoLogradouro = favorecidoEnderecoTipoLogradouro,
            FavorecidoEnderecoLogradouro = favorecidoEnderecoLogradouro,
            FavorecidoEnderecoComplemento = favorecidoEnderecoComplemento,
            FavorecidoEnderecoNumero = favorecidoEnderecoNumero,
            FavorecidoEnderecoBairro = favorecidoEnderecoBairro,
            FavorecidoEnderecoCep = favorecidoEnderecoCep,
            FavorecidoEnderecoMunicipio = favorecidoEnderecoMunicipio,
            FavorecidoEnderecoUf = favorecidoEnderecoUf,
            DataReferencia = dataReferencia,
            DataReferenciaNota = dataReferenciaNota,
            PermitirRiscoSacado = permitirRiscoSacado,
            InscricaoTerceiro = inscricaoTerceiro,
            TipoInscricaoTerceiro = 1,
            NomeDoTerceiro = "Terceiro Teste"
        };
}
