/*
 * Covers card reconciliation in two parts: importing a Pago file, and matching payments to SAP
 * receipts. The import test writes a header, three transaction records and a trailer to a
 * temporary file. It wires ServicoDeImportacaoDeMovimentoDeCartao with the real layout service,
 * layout identifier and file reader plus mocked repositories, and captures every line handed to
 * Incluir. The other two tests feed movements to ServicoDeMovimentoDeCartao.
 * ValidaConciliacaoAutomaticaDePagamento picks each payment's SAP receipt, and
 * ProcessarConciliacaoDePagamento records the link on both sides. TransacaoPago builds the
 * fixed-width transaction records.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao;

/// <summary>
/// A Pago card file as the service's --mult-importacao-retorno-cartao job reads it (the file readers
/// that the program joins to the import), and its payments as --mult-conciliacao-automatica-cartao
/// reconciles them. The repositories are mocks.
/// </summary>
public class TestesDaConciliacaoDeCartao
{
    [Fact]
    public void ImportarFazUmaLinhaDeCadaVendaEDeCadaPagamentoDoArquivoPago()
    {
        var arquivo = Path.Combine(Path.GetTempPath(), $"PAGO_{Guid.NewGuid():N}.txt");
        // The header's contract field "LOJA0001" matches the contract's NumeroDoContrato. The
        // trailer's count, 5 padded to 16 digits, equals header + three transactions + trailer.
        File.WriteAllText(arquivo, string.Join("\r\n", "0" + "PAGO SA".PadRight(30) + "20261212" + "LOJA0001".PadRight(20),
            TransacaoPago("1", "1", 1, 250.00m, 242.75m), TransacaoPago("4", "2", 1, 250.00m, 242.75m), TransacaoPago("4", "2", 2, 89.90m, 88.55m),
            "9" + "5".PadLeft(16, '0') + "  "));
        var layouts = new ServicoDeLayoutDeConciliacaoDeCartao();
        var identificador = new ConciliacaoDeCartaoIdentificaLayout(layouts);
        var consolidadores = new Mock<ITodosConsolidadorDeCartao>();
        // Every lookup is keyed on consolidator and operadora code "008", the code given to the
        // contract.
        consolidadores.Setup(x => x.ObterPor("008")).Returns(new ConsolidadorDeCartao { Codigo = "008", Nome = "Pago" });
        var contrato = new ContratoDeCartaoDeCredito { Codigo = 4, NumeroDoContrato = "LOJA0001", ConsolidadorCodigo = "008", OperadoraCodigo = "008" };
        // DefaultValue.Mock makes members that are not set up return mocks instead of null.
        var contratos = new Mock<IServicoDeContratoDeCartaoDeCredito> { DefaultValue = DefaultValue.Mock };
        contratos.Setup(x => x.ObterTodos()).Returns([contrato]);
        var contratosDoConsolidador = new Mock<ITodosOsContratosDeCartaoDeCredito>();
        contratosDoConsolidador.Setup(x => x.ObterPorConsoliador("008")).Returns([contrato]);
        var operadoras = new Mock<ITodasAsOperadoras>();
        operadoras.Setup(x => x.ObterPor("008", "008")).Returns(new OperadoraDeCartao { ConsolidadorCodigo = "008", Codigo = "008", Nome = "Pago" });
        operadoras.Setup(x => x.ObterTodasPor("008")).Returns([]);
        var linhas = new List<ImportacaoDeMovimentoDeCartaoLinha>();
        var todasAsLinhas = new Mock<ITodasImportacaoDeMovimentoDeCartaoLinha>();
        // Incluir may be called more than once; AddRange collects every batch in call order.
        todasAsLinhas.Setup(x => x.Incluir(It.IsAny<List<ImportacaoDeMovimentoDeCartaoLinha>>())).Callback<List<ImportacaoDeMovimentoDeCartaoLinha>>(linhas.AddRange);
        var servico = ServicoComMocks.Criar<ServicoDeImportacaoDeMovimentoDeCartao>(identificador, consolidadores.Object, contratos.Object,
            contratosDoConsolidador.Object, operadoras.Object, todasAsLinhas.Object,
            new ConciliacaoCartao(new ConciliacaoDeCartaoAquivo(layouts, identificador), null, null));

        // The file is deleted only after Aberto returns.
        servico.Aberto(arquivo);
        File.Delete(arquivo);

        // One line per record, carrying the net amount rather than the gross 250.00. Record 1 with
        // sale type 1 becomes a credit sale. Record 4 becomes a debit settlement for sale type 1
        // and a credit settlement for sale type 2.
        Assert.Equal(new[] { (TipoDeMovimentoCartaoEnum.VendaCredito, TipoDeConciliacao.Venda, 242.75m),
                (TipoDeMovimentoCartaoEnum.LiquidacaoDebito, TipoDeConciliacao.Pagamento, 242.75m),
                (TipoDeMovimentoCartaoEnum.LiquidacaoCredito, TipoDeConciliacao.Pagamento, 88.55m) },
            linhas.Select(l => (l.TipoDeMovimentoEnum, l.OrigemEnum, l.ValorDaParcela)));
    }

    [Fact]
    public void ConciliarOPagamentoPagoPeloResumoDeVendaDoComprovanteDoSap()
    {
        // Grouped by summary (Resumo), so the match relies on NumeroDoResumo and DataDoResumo. The
        // installment is "01" here but "1" on the receipt.
        var movimento = new MovimentoDeCartao
        {
            Id = 11, ConsolidadorCodigo = "008", ContratoCodigo = 4, TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
            AgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.Resumo, NumeroDoResumo = "000000001", DataDoResumo = new DateTime(2026, 12, 11), NumeroDaParcela = "01"
        };
        var comprovante = new ComprovanteDeCartaoSap { Id = 9001, NumeroDoResumoDeVenda = "000000001", DataDoResumoDeVenda = new DateTime(2026, 12, 11), Parcela = "1" };
        var comprovantesDoSap = new Mock<ITodosComprovanteDeCartaoDoSap>();
        // Every filter query returns this same receipt object, so the link written onto it can be
        // asserted.
        comprovantesDoSap.Setup(x => x.ObterPor(It.IsAny<IFiltroComprovanteDeCartao[]>())).Returns([comprovante]);
        var servico = ServicoComMocks.Criar<ServicoDeMovimentoDeCartao>(comprovantesDoSap.Object);

        servico.ProcessarConciliacaoDePagamento(servico.ValidaConciliacaoAutomaticaDePagamento([movimento]));

        // Linking sets the movement's receipt id to 9001 and its status to Processado, and sets
        // the receipt's MovimentoPagamentoId to 11.
        Assert.Equal((9001, StatusDoMovimentoDeCartaoEnum.Processado, 11), (movimento.ComprovanteDeCartaoLinhaId, movimento.StatusEnum, comprovante.MovimentoPagamentoId));
    }

    [Fact]
    public void IdentificarPorComprovanteCadaPagamentoUmaVezComOMesmoContratoEmDoisConsolidadores()
    {
        // Both payments share contract 4 and are grouped by receipt number, but they come from
        // different consolidators.
        MovimentoDeCartao Pagamento(int id, string consolidador, string numero) => new()
        {
            Id = id, ConsolidadorCodigo = consolidador, ContratoCodigo = 4, TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
            AgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.Comprovante, NumeroDoComprovante = numero, NumeroDaParcela = "01", DataDaTransacao = new DateTime(2026, 12, 11)
        };
        var comprovantesDoSap = new Mock<ITodosComprovanteDeCartaoDoSap>();
        // The lambda builds new receipt objects on every query, so a link set during one lookup is
        // not visible to the next.
        comprovantesDoSap.Setup(x => x.ObterPor(It.IsAny<IFiltroComprovanteDeCartao[]>())).Returns(() =>
        [
            new ComprovanteDeCartaoSap { Id = 9001, Comprovante = "12345", Parcela = "1", DataDoDocumento = new DateTime(2026, 12, 11) },
            new ComprovanteDeCartaoSap { Id = 9002, Comprovante = "67890", Parcela = "1", DataDoDocumento = new DateTime(2026, 12, 11) }
        ]);
        // SetupAllProperties lets the filter keep the values the service assigns to it.
        var filtroPorColecao = new Mock<IFiltroComprovanteDeCartaoPorColecao> { DefaultValue = DefaultValue.Mock }.SetupAllProperties();
        var servico = ServicoComMocks.Criar<ServicoDeMovimentoDeCartao>(comprovantesDoSap.Object, filtroPorColecao.Object);

        var identificados = servico.ValidaConciliacaoAutomaticaDePagamento([Pagamento(11, "008", "12345"), Pagamento(12, "001", "67890")]);

        // Each payment must get the receipt with its own number: 11 gets 9001 and 12 gets 9002, so
        // no receipt is used twice.
        Assert.Equal(new[] { (11, 9001), (12, 9002) }, identificados.Select(m => (m.Id, m.ComprovanteDeCartaoLinhaId)));
    }

    /// <summary>One Pago V1.07 transaction record (313 positions): record type, posting type, sale type, gross and net amounts.</summary>
    private static string TransacaoPago(string tipoDeRegistro, string tipoDeLancamento, int tipoDeVenda, decimal valor, decimal liquido)
    {
        // Writes cents as 13 zero-padded digits. For example, 242.75 becomes 24275, written as
        // "0000000024275".
        string Valor(decimal v) => ((long)(v * 100)).ToString().PadLeft(13, '0');
        // The amounts are, in order: gross, discount (gross minus net, e.g. 250.00 − 242.75 =
        // 7.25), zero, and net twice. The record ends with 163 spaces.
        return tipoDeRegistro + tipoDeVenda.ToString().PadLeft(9, '0') + tipoDeLancamento + tipoDeVenda.ToString("00") + "0" + "20261211" + "101500"
               + "20270111" + "12345".PadRight(20) + "TERM0001".PadRight(20) + "01" + "VIS" + "01" + "01" + Valor(valor) + Valor(valor - liquido)
               + Valor(0) + Valor(liquido) + Valor(liquido) + new string(' ', 163);
    }
}
