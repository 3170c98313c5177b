/*
 * Unit tests for the AtualizarStatus method of TodasAsTransacoesDeStatusDeBaixa, using Moq mocks
 * of SAPbobsCOM objects and of the domain interfaces IControleDeTransacao and ITodasAsParcelas.
 * Each test builds a fresh Ambiente with CriarAmbiente and takes a transaction from
 * DadosDeTransacaoDeStatusDeBaixaParaTeste. It may then override a mock setup, runs
 * AtualizarStatus once, and asserts one outcome. That outcome is the returned key, a call count on
 * a mock, an assigned property value, or the exception raised.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public partial class TesteTodasAsTransacoesDeStatusDeBaixa
{
    /// <summary>
    /// Key that tests expect AtualizarStatus to return on success; assertions compare the result
    /// against this value rather than a literal.
    /// </summary>
    private const int ChaveDaTransacaoCriada = 777;
    /// <summary>
    /// The same key as text; keep it equal to ChaveDaTransacaoCriada so both forms describe one
    /// key.
    /// </summary>
    private const string ChaveDaTransacaoCriadaTexto = "777";
    private const int NumeroDaTransacaoDeOrigem = 500;

    /// <summary>
    /// Groups the mocks with the service under test so a test can change a setup after creation and
    /// verify calls on the same instances the service uses.
    /// </summary>
    private sealed class Ambiente
    {
        /// <summary>
        /// Properties start as null! only to satisfy nullable analysis, so each must be assigned
        /// before a test reads it, or a NullReferenceException follows.
        /// </summary>
        public Mock<IControleDeTransacao> ControleDeTransacao { get; set; } = null!;
        public Mock<ICompany> Company { get; set; } = null!;
        public Mock<BillOfExchangeTransaction> BoeTransaction { get; set; } = null!;
        public Mock<BillOfExchangeTransaction_Lines> Lines { get; set; } = null!;
        public Mock<JournalEntries> JournalEntries { get; set; } = null!;
        public Mock<JournalEntries_Lines> JournalEntriesLines { get; set; } = null!;
        public Mock<ITodasAsParcelas> TodasAsParcelas { get; set; } = null!;
        public Mock<ChartOfAccounts> ChartOfAccounts { get; set; } = null!;
        public Mock<CashFlowAssignments> PrimaryFormItems { get; set; } = null!;
        public TodasAsTransacoesDeStatusDeBaixa Servico { get; set; } = null!;
    }

    /// <summary>
    /// Cancelled-destination path: the returned key is checked here, and the next test separately
    /// checks that the transaction is committed.
    /// </summary>
    [Fact]
    public void AtualizarStatus_deve_retornar_a_chave_da_transacao_quando_destino_cancelado()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDestinoCanceladoParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_a_transacao_quando_destino_cancelado()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDestinoCanceladoParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // Times.Once fails if Complete is skipped or called twice, so the commit must happen
        // exactly once per call.
        ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_add_falha_e_nao_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        // In the SAPbobsCOM convention, a nonzero return from Add means failure, so -1 drives the
        // service into its error path.
        ambiente.BoeTransaction.Setup(x => x.Add()).Returns(-1);
        ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-1);
        // The service is expected to read the last error from Company, so the description set here
        // must appear in the thrown message.
        ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Falha ao adicionar");
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemProcessarBaixaIndividualParaTeste();

        // Record.Exception returns null when nothing is thrown, so the Message access below makes
        // the test fail in that case.
        var erro = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        Assert.Contains("Falha ao adicionar", erro.Message);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_com_parceiro_quando_add_falha_e_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        ambiente.BoeTransaction.Setup(x => x.Add()).Returns(-1);
        ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-1);
        ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Falha ao adicionar");
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComProcessarBaixaIndividualParaTeste();

        var erro = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // With individual processing, the error message must also carry the business partner text
        // that the test data supplies, not just the SAP error description.
        Assert.Contains("F0003 - Fornecedor Individual", erro.Message);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_e_retornar_quando_nao_restringe_projeto_e_nao_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemProcessarBaixaIndividualParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atualizar_o_lancamento_contabil_quando_nao_restringe_projeto_e_nao_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemProcessarBaixaIndividualParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // Without project restriction and without individual processing, the journal entry must
        // never be updated.
        ambiente.JournalEntries.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_e_retornar_quando_destino_diferente_de_pago()
    {
        var ambiente = CriarAmbiente();
        // A destination status of "gerado" is different from "pago", so the journal entry step is
        // skipped while the key is still returned.
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeDestinoGeradoParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atualizar_o_lancamento_contabil_quando_destino_diferente_de_pago()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeDestinoGeradoParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        ambiente.JournalEntries.Verify(x => x.Update(), Times.Never);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_update_do_journalEntries_falha()
    {
        var ambiente = CriarAmbiente();
        // Update returning -1 simulates a failed journal entry update. The error code and
        // description set next are what the service reports.
        ambiente.JournalEntries.Setup(x => x.Update()).Returns(-1);
        ambiente.Company.Setup(x => x.GetLastErrorCode()).Returns(-7);
        ambiente.Company.Setup(x => x.GetLastErrorDescription()).Returns("Falha ao atualizar LCM");
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComProcessarBaixaIndividualParaTeste();

        var erro = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        Assert.Contains("Falha ao atualizar LCM", erro.Message);
    }

    [Fact]
    public void AtualizarStatus_deve_atualizar_o_lancamento_contabil_no_fluxo_completo()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComProcessarBaixaIndividualParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // Full path: with individual processing, the journal entry is updated exactly once.
        ambiente.JournalEntries.Verify(x => x.Update(), Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_a_transacao_no_fluxo_completo()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComProcessarBaixaIndividualParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_adicionar_uma_linha_para_a_segunda_conta_a_pagar()
    {
        var ambiente = CriarAmbiente();
        // A new SAPbobsCOM document already holds one line, so with two payables only the second
        // needs Lines.Add, giving exactly one call.
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDuasContasAPagasParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        ambiente.Lines.Verify(x => x.Add(), Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_montar_o_historico_a_partir_das_parcelas_do_boleto()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComParcelasNoBoletoParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // The expected memo must match character for character, punctuation included. It is built
        // from the installments already attached to the bill and the supplier name in the test
        // data.
        ambiente.JournalEntriesLines.VerifySet(
            x => x.LineMemo = "Ref. ,701, LCM 3 - Fornecedor Com Parcelas",
            Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_buscar_parcelas_vinculadas_ao_boleto_quando_boleto_sem_parcelas()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComContaSemParcelasNoBoletoParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // When the bill carries no installments, the service must look them up through
        // ITodasAsParcelas, exactly once, with the identifier given in the test data.
        ambiente.TodasAsParcelas.Verify(
            x => x.ObtemParcelaVinculadaAoBoletoPor(508),
            Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_retornar_a_chave_quando_nao_ha_contas_a_pagar()
    {
        var ambiente = CriarAmbiente();
        // With an empty payables list there is nothing to settle, but the created key is still
        // returned.
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemContasAPagasParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atribuir_projeto_ao_lancamento_quando_contrato_nao_restringe_projeto()
    {
        var ambiente = CriarAmbiente();
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemContasAPagasParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // It.IsAny with Times.Never fails if ProjectCode is assigned any value at all, including
        // an empty string.
        ambiente.JournalEntries.VerifySet(x => x.ProjectCode = It.IsAny<string>(), Times.Never);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atualizar_o_lancamento_contabil_quando_contrato_nao_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        // Project restriction is on but individual processing is off. The memo assertion below
        // shows that no journal line is written.
        var transacao =
            DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComRestricaoDeProjetoSemProcessarIndividualParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        // Any assignment of LineMemo would mean journal lines were built, which this contract
        // setting must prevent.
        ambiente.JournalEntriesLines.VerifySet(x => x.LineMemo = It.IsAny<string>(), Times.Never);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_a_transacao_quando_contrato_nao_processa_baixa_individual()
    {
        var ambiente = CriarAmbiente();
        var transacao =
            DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComRestricaoDeProjetoSemProcessarIndividualParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_deve_montar_historico_apenas_com_nota_fiscal_quando_boleto_nao_tem_lcm()
    {
        var ambiente = CriarAmbiente();
        // The bill has no journal entry reference here, so the memo is expected to hold only the
        // invoice number and supplier name.
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComItemDeFormularioENotaFiscalParaTeste();

        ambiente.Servico.AtualizarStatus(transacao);

        ambiente.JournalEntriesLines.VerifySet(
            x => x.LineMemo = "Ref. NF 900 - Fornecedor Com Item Formulario",
            Times.Once);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_e_retornar_quando_status_de_origem_e_pago()
    {
        var ambiente = CriarAmbiente();
        // A source status of "pago" with a destination of "cancelado" still completes and returns
        // the created key.
        var transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeOrigemPagoEDestinoCanceladoParaTeste();

        var chave = ambiente.Servico.AtualizarStatus(transacao);

        Assert.Equal(ChaveDaTransacaoCriada, chave);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_status_de_origem_e_invalido()
    {
        var ambiente = CriarAmbiente();
        var transacao =
            DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeOrigemInvalidoParaTeste();

        var erro = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // Assert.IsType demands the exact type, so a subclass of ArgumentOutOfRangeException or
        // another exception fails this test.
        Assert.IsType<System.ArgumentOutOfRangeException>(erro);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_status_de_destino_e_invalido()
    {
        var ambiente = CriarAmbiente();
        var transacao =
            DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeDestinoInvalidoParaTeste();

        var erro = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // Same exact-type rule as the previous test, here for an unrecognised destination status.
        Assert.IsType<System.ArgumentOutOfRangeException>(erro);
    }
}
