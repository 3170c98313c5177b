/*
 * Supplies fixed sample data for tests of transfers between accounts. Public constants hold the
 * expected field values, and three factory methods build different shapes from them: a fully
 * populated TransferenciaEntreConta, a string-keyed dictionary of the core values, and a short
 * list of transfers with spread-out dates. Both populated builders read the same constants and the
 * same two cached dates, so a test can build one shape and check it against the other or against
 * the constants. Each call returns a new object, so a test may change what it gets without
 * affecting other tests.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasEntreContas;

public static class DadosDeTransferenciaEntreContaParaTeste
{
    /// <summary>
    /// The contract combo labels further down start with these same codes, 10 and 20, so changing a
    /// code here without its label leaves them disagreeing.
    /// </summary>
    public const int ContratoOrigem = 10;
    public const int ContratoDestino = 20;
    public const string ProtocoloPagamentoOnline = "PROTO-TEC-001";
    public const string AutenticacaoDoPagamento = "AUT-000123";
    public const string NossoNumeroBanco = "00000012345";
    public const int ContasAPagarCodigo = 555;
    public const bool UtilizarContaContabilProvisoria = true;
    public const string Observacao = "Observacao de teste";
    public const int QuantidadeAssinaturas = 2;
    public const string ProjetoDestino = "PROJ-01";
    public const int LcmDestino = 999;
    public const bool MultiplasContasOrigem = false;
    public const string Operacao = "Inclusao";

    /// <summary>
    /// Only the entity builder sets these payer bank values; the dictionary builder carries no
    /// Sacado entry.
    /// </summary>
    public const string SacadoBancoCodigo = "341";
    public const string SacadoBancoNome = "Banco Sacado Teste";
    public const string SacadoBancoConta = "98765";
    public const string SacadoBancoAgencia = "4321";
    public const string SacadoBancoPais = "BR";

    /// <summary>
    /// As with the payer fields, only the entity builder uses these; the dictionary keeps only the
    /// bank, agency and account literals of the payee.
    /// </summary>
    public const string FavorecidoNomeBanco = "Banco Favorecido Teste";
    public const string FavorecidoContaDigito = "1";
    public const int FavorecidoTipoInscricao = 2;
    public const string FavorecidoInscricao = "12345678900";
    public const string FavorecidoNome = "Favorecido Teste";
    public const int TipoDePagamentoBanco = 1;

    public const string LogValidacao = "Log de validacao teste";

    /// <summary>
    /// These labels are fixed text and ignore the builder arguments: StatusCombo and SituacaoCombo
    /// stay "Gerado" even when a test passes another status or situation, so they line up only with
    /// the defaults.
    /// </summary>
    public const string ContratoOrigemCombo = "10 - Contrato Origem";
    public const string ContratoDestinoCombo = "20 - Contrato Destino";
    public const string StatusCombo = "Gerado";
    public const string SituacaoCombo = "Gerado";
    public const string TipoDeTransfrenciaCombo = "TED_CIP";
    public const string FilialDestinoCombo = "1 - Filial Destino";
    public const string FormaDePagamentoBancoCombo = "1 - Forma Pagamento";

    /// <summary>
    /// These serve as defaults for the entity builder's optional address parameters, so a test can
    /// override one address field, such as the Cep, while the others keep these values.
    /// </summary>
    public const string FavorecidoEnderecoTipoLogradouro = "Rua";
    public const string FavorecidoEnderecoLogradouro = "Rua Teste";
    public const string FavorecidoEnderecoComplemento = "Apto 1";
    public const string FavorecidoEnderecoNumero = "100";
    public const string FavorecidoEnderecoBairro = "Centro";
    public const string FavorecidoEnderecoCep = "01000000";
    public const string FavorecidoEnderecoMunicipio = "Sao Paulo";
    public const string FavorecidoEnderecoUf = "SP";

    /// <summary>
    /// Static readonly, so these two dates are computed once, when the class is first used, and
    /// every call in a run gets the same values. DataLancamento and DataTransferencia instead call
    /// DateTime.Today on each call, so a run crossing midnight would shift those two but not these.
    /// </summary>
    private static readonly DateTime DataDoPagamento = DateTime.Today.AddDays(1);
    private static readonly DateTime DataCriacaoPagamento = DateTime.Today.AddDays(-1);

    /// <summary>
    /// Fills every field, giving the dates a fixed order relative to today: creation yesterday,
    /// launch today, payment tomorrow and transfer in two days. The amount, 500m, agrees with its
    /// text "quinhentos reais", and the enum fields take the status and situation arguments, which
    /// default to Gerado.
    /// </summary>
    public static TransferenciaEntreConta ObterTransferenciaEntreConta(
        BoletoStatus status = BoletoStatus.Gerado,
        BoletoSituacao situacao = BoletoSituacao.Gerado,
        int filialDestinoCodigo = 1,
        string favorecidoEnderecoTipoLogradouro = FavorecidoEnderecoTipoLogradouro,
        string favorecidoEnderecoLogradouro = FavorecidoEnderecoLogradouro,
        string favorecidoEnderecoComplemento = FavorecidoEnderecoComplemento,
        string favorecidoEnderecoNumero = FavorecidoEnderecoNumero,
        string favorecidoEnderecoBairro = FavorecidoEnderecoBairro,
        string favorecidoEnderecoCep = FavorecidoEnderecoCep,
        string favorecidoEnderecoMunicipio = FavorecidoEnderecoMunicipio,
        string favorecidoEnderecoUf = FavorecidoEnderecoUf) => new()
        {
            DataLancamento = DateTime.Today,
            DataTransferencia = DateTime.Today.AddDays(2),
            ContratoOrigem = ContratoOrigem,
            ContratoDestino = ContratoDestino,
            ValorDaTransferencia = 500m,
            MeioDePagamentoEnum = TiposDeMeioPagamento.Ted,
            TiposDeTransferenciaEnum = TiposDeTransferenciaEnum.TED_CIP,
            FormaDePagamentoBanco = 1,
            StatusEnum = status,
            SituacaoEnum = situacao,
            Finalidade = "Transferencia de teste",
            ValorPorExtenso = "quinhentos reais",
            SacadoBancoCodigo = SacadoBancoCodigo,
            SacadoBancoNome = SacadoBancoNome,
            SacadoBancoConta = SacadoBancoConta,
            SacadoBancoAgencia = SacadoBancoAgencia,
            SacadoBancoPais = SacadoBancoPais,
            FavorecidoPaisBanco = "BRA",
            FavorecidoNomeBanco = FavorecidoNomeBanco,
            FavorecidoBanco = "001",
            FavorecidoAgencia = "6789",
            FavorecidoConta = "12345",
            FavorecidoContaDigito = FavorecidoContaDigito,
            FavorecidoTipoInscricao = FavorecidoTipoInscricao,
            FavorecidoInscricao = FavorecidoInscricao,
            FavorecidoNome = FavorecidoNome,
            TipoDePagamentoBanco = TipoDePagamentoBanco,
            FilialDestinoCodigo = filialDestinoCodigo,
            ProtocoloPagamentoOnline = ProtocoloPagamentoOnline,
            Usuario = "usuario.teste",
            AutenticacaoDoPagamento = AutenticacaoDoPagamento,
            NossoNumeroBanco = NossoNumeroBanco,
            DataDoPagamento = DataDoPagamento,
            ContasAPagarCodigo = ContasAPagarCodigo,
            UtilizarContaContabilProvisoria = UtilizarContaContabilProvisoria,
            Observacao = Observacao,
            QuantidadeAssinaturas = QuantidadeAssinaturas,
            LogValidacao = LogValidacao,
            ProjetoDestino = ProjetoDestino,
            LcmDestino = LcmDestino,
            DataCriacaoPagamento = DataCriacaoPagamento,
            MultiplasContasOrigem = MultiplasContasOrigem,
            Operacao = Operacao,
            ContratoOrigemCombo = ContratoOrigemCombo,
            ContratoDestinoCombo = ContratoDestinoCombo,
            StatusCombo = StatusCombo,
            SituacaoCombo = SituacaoCombo,
            TipoDeTransfrenciaCombo = TipoDeTransfrenciaCombo,
            FilialDestinoCombo = FilialDestinoCombo,
            FormaDePagamentoBancoCombo = FormaDePagamentoBancoCombo,
            FavorecidoEnderecoTipoLogradouro = favorecidoEnderecoTipoLogradouro,
            FavorecidoEnderecoLogradouro = favorecidoEnderecoLogradouro,
            FavorecidoEnderecoComplemento = favorecidoEnderecoComplemento,
            FavorecidoEnderecoNumero = favorecidoEnderecoNumero,
            FavorecidoEnderecoBairro = favorecidoEnderecoBairro,
            FavorecidoEnderecoCep = favorecidoEnderecoCep,
            FavorecidoEnderecoMunicipio = favorecidoEnderecoMunicipio,
            FavorecidoEnderecoUf = favorecidoEnderecoUf
        };

    /// <summary>
    /// Enums go in as int casts, so the entries are plain numbers rather than enum values. Key
    /// names are spelled exactly as given and some differ from the entity properties, such as
    /// "MeioDePagamento" and "Status" against MeioDePagamentoEnum and StatusEnum. Values are boxed
    /// as object, so 500m stays a decimal and would not equal an int 500 under Equals. Payer, payee
    /// name, inscription, address and combo fields are left out.
    /// </summary>
    public static Dictionary<string, object> ObterTransferenciaEntreContaParaTeste(
        BoletoStatus status = BoletoStatus.Gerado,
        BoletoSituacao situacao = BoletoSituacao.Gerado,
        int filialDestinoCodigo = 1) => new()
        {
            ["DataLancamento"] = DateTime.Today,
            ["DataTransferencia"] = DateTime.Today.AddDays(2),
            ["ContratoOrigem"] = ContratoOrigem,
            ["ContratoDestino"] = ContratoDestino,
            ["ValorDaTransferencia"] = 500m,
            ["MeioDePagamento"] = (int)TiposDeMeioPagamento.Ted,
            ["TipoDeTransfrencia"] = (int)TiposDeTransferenciaEnum.TED_CIP,
            ["FormaDePagamentoBanco"] = 1,
            ["Status"] = (int)status,
            ["Situacao"] = (int)situacao,
            ["Finalidade"] = "Transferencia de teste",
            ["ValorPorExtenso"] = "quinhentos reais",
            ["FavorecidoPaisBanco"] = "BRA",
            ["FavorecidoBanco"] = "001",
            ["FavorecidoAgencia"] = "6789",
            ["FavorecidoConta"] = "12345",
            ["FilialDestinoCodigo"] = filialDestinoCodigo,
            ["ProtocoloPagamentoOnline"] = ProtocoloPagamentoOnline,
            ["Usuario"] = "usuario.teste",
            ["AutenticacaoDoPagamento"] = AutenticacaoDoPagamento,
            ["NossoNumeroBanco"] = NossoNumeroBanco,
            ["DataDoPagamento"] = DataDoPagamento,
            ["ContasAPagarCodigo"] = ContasAPagarCodigo,
            ["UtilizarContaContabilProvisoria"] = UtilizarContaContabilProvisoria,
            ["Observacao"] = Observacao,
            ["QuantidadeAssinaturas"] = QuantidadeAssinaturas,
            ["ProjetoDestino"] = ProjetoDestino,
            ["LcmDestino"] = LcmDestino,
            ["DataCriacaoPagamento"] = DataCriacaoPagamento,
            ["MultiplasContasOrigem"] = MultiplasContasOrigem,
            ["Operacao"] = Operacao
        };

    /// <summary>
    /// Only Id and the two dates are set, and in each item the launch and transfer dates are equal:
    /// today for Id 1, five days ahead for Id 2 and five days back for Id 3. For example, a span
    /// from yesterday to tomorrow covers only Id 1, while a span from five days ago through today
    /// covers Ids 3 and 1.
    /// </summary>
    public static List<TransferenciaEntreConta> ObterTransferenciasParaTesteDeFiltro() => [
        new() { Id = 1, DataLancamento = DateTime.Today, DataTransferencia = DateTime.Today },
        new() { Id = 2, DataLancamento = DateTime.Today.AddDays(5), DataTransferencia = DateTime.Today.AddDays(5) },
        new() { Id = 3, DataLancamento = DateTime.Today.AddDays(-5), DataTransferencia = DateTime.Today.AddDays(-5) }
    ];
}
