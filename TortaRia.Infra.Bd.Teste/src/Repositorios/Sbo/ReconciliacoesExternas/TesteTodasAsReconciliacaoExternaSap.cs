/*
 * Tests for TodasAsReconciliacaoExternaSap, split into two styles. The ObterPor tests run against
 * the real test database: each one wipes table OMTH, optionally inserts a row, and builds the
 * service from dependencies resolved out of the fixture's provider. The Incluir and Apagar tests
 * never touch the database. They use a fresh AmbienteDeTesteReconciliacaoExternaSap per test,
 * whose mocks stand in for the SAP company, bank statement, reconciliation objects and transaction
 * control. The assertions read back what the service wrote onto those mocks.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

/// <summary>
/// Joining this named xUnit collection shares its TesteFixture and keeps these tests from running
/// in parallel with others in the collection. That matters because the ObterPor tests wipe and
/// refill OMTH.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsReconciliacaoExternaSap
{
    /// <summary>
    /// Arbitrary numbers used only to recognise values echoed back by mocks;
    /// NumeroDaReconciliacaoCriada and the simulated error message are not referenced by any test
    /// below.
    /// </summary>
    private const int NumeroDaReconciliacaoCriada = 4242;
    private const int NumeroDoBankMatch = 7777;
    private const int NumeroDaReconciliacaoParaCancelar = 99;
    /// <summary>
    /// Distinct account codes let a test prove which account reached the SAP objects, for example
    /// ContaContabilTeste2 on the statement line versus ContaContabilTeste1 in the query.
    /// </summary>
    private const string ContaContabilTeste1 = "111000";
    private const string ContaContabilTeste2 = "222000";
    private const string ContaContabilTeste3 = "333000";
    private const string ContaContabilTeste4 = "444000";

    /// <summary>
    /// Matched with Assert.Contains, so the thrown message only has to include this text, not equal
    /// it.
    /// </summary>
    private const string MensagemErroAoCriarInstanciaDoExtratoBancario =
        "Não foi possivel criar uma instancia do extrato bancário do SAP";

    private const string MensagemErroSimuladoSap = "Erro simulado do SAP";

    private readonly IBancoDeDadosParaTeste _banco;
    private readonly MeldeVel.Dominio.Integridade.IControleDeTransacao _controleDeTransacaoReal;
    private readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// Resolved once per test instance; the same provider instances are reused for every service
    /// built by CriarServicoComBancoReal.
    /// </summary>
    public TesteTodasAsReconciliacaoExternaSap(TesteFixture fixture)
    {
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _controleDeTransacaoReal = fixture.Provider.GetRequiredService<MeldeVel.Dominio.Integridade.IControleDeTransacao>();
        _empresaDoSapConectada =
            fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>();
        _mapeamentoCache =
            fixture.Provider.GetRequiredService<MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.MapeamentoCache>();
    }

    /// <summary>
    /// Each call builds new mocks, so setups and verifications in one test cannot leak into
    /// another.
    /// </summary>
    private static AmbienteDeTesteReconciliacaoExternaSap CriarAmbiente() =>
        AmbienteDeTesteReconciliacaoExternaSap.Criar();

    /// <summary>
    /// Only the connected user is mocked; Mock.Of gives it default-valued members, while
    /// transaction control, SAP company and mapping cache are the real registered services.
    /// </summary>
    private TodasAsReconciliacaoExternaSap CriarServicoComBancoReal()
    {
        return new TodasAsReconciliacaoExternaSap(
            _controleDeTransacaoReal,
            _empresaDoSapConectada,
            Mock.Of<MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado>(),
            _mapeamentoCache);
    }

    /// <summary>
    /// Removes all rows from OMTH so each ObterPor test sees only the rows it inserts itself.
    /// </summary>
    private void LimparTabela()
    {
        _banco.LimparTabela("OMTH");
    }

    [Fact]
    public void ObterPor_deve_retornar_lista_vazia_quando_nao_ha_reconciliacao_correspondente()
    {
        LimparTabela();
        var servico = CriarServicoComBancoReal();

        // Sequence 1 and the account are passed as single-element collections; with an empty table
        // nothing can match.
        var resultado = servico.ObterPor([1], [ContaContabilTeste1]);

        Assert.Empty(resultado);
    }

    [Fact]
    public void ObterPor_deve_retornar_a_reconciliacao_quando_sequencia_e_conta_correspondem()
    {
        LimparTabela();
        // Inserts one OMTH row with sequence 601 and account ContaContabilTeste1; the query below
        // uses exactly that pair.
        _banco.Inserir("OMTH", DadosDeReconciliacaoExternaParaTeste.ObterLinhaOmth(601, ContaContabilTeste1));

        var servico = CriarServicoComBancoReal();

        var resultado = servico.ObterPor([601], [ContaContabilTeste1]);

        var item = Assert.Single(resultado);
        Assert.Equal(601, item.ReconciliacaoId);
        Assert.Equal(ContaContabilTeste1, item.ContaContabil);
    }

    [Fact]
    public void ObterPor_nao_deve_retornar_reconciliacao_de_conta_contabil_diferente()
    {
        LimparTabela();
        _banco.Inserir("OMTH", DadosDeReconciliacaoExternaParaTeste.ObterLinhaOmth(602, ContaContabilTeste2));

        var servico = CriarServicoComBancoReal();

        // The row exists with sequence 602 but under ContaContabilTeste2, so a match on sequence
        // alone must not be enough to return it.
        var resultado = servico.ObterPor([602], [ContaContabilTeste1]);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Incluir_deve_retornar_zero_quando_a_reconciliacao_nao_tem_linha()
    {
        var ambiente = CriarAmbiente();
        // A reconciliation whose Linha is null; the service is expected to return 0 before it ever
        // asks the company for its company service.
        var reconciliacaoExterna = new ReconciliacaoExternaSap
        {
            Linha = null!
        };

        var resultado = ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(0, resultado);
        ambiente.Company.Verify(x => x.GetCompanyService(), Times.Never);
    }

    [Fact]
    public void Incluir_deve_definir_o_tipo_de_conta_na_reconciliacao_por_conta_contabil()
    {
        var ambiente = CriarAmbiente();
        // Argument order, as the later assertions show: type, reconciliation number, account,
        // document code, sequence, transaction number, line number, reference.
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            0,
            ContaContabilTeste1,
            "F000001",
            1,
            500,
            1,
            "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        // ContaContabil must map to rat_GLAccount; the next test checks that Parceiro maps to
        // rat_BusinessPartner.
        Assert.Equal(ReconciliationAccountTypeEnum.rat_GLAccount, ambiente.Reconciliacao.Object.ReconciliationAccountType);
    }

    [Fact]
    public void Incluir_deve_definir_o_tipo_de_conta_na_reconciliacao_por_parceiro()
    {
        var ambiente = CriarAmbiente();
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.Parceiro,
            0,
            ContaContabilTeste1,
            "F000001",
            1,
            500,
            1,
            "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(ReconciliationAccountTypeEnum.rat_BusinessPartner, ambiente.Reconciliacao.Object.ReconciliationAccountType);
    }

    [Fact]
    public void Incluir_deve_adicionar_a_linha_do_extrato_com_a_conta_e_a_sequencia()
    {
        var ambiente = CriarAmbiente();
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            0,
            ContaContabilTeste2,
            "F000001",
            15,
            500,
            1,
            "REF-001");

        // Sequence 15 and ContaContabilTeste2 should arrive unchanged on the bank statement line
        // mock.
        ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(ContaContabilTeste2, ambiente.LinhaDeExtrato.Object.BankStatementAccountCode);
        Assert.Equal(15, ambiente.LinhaDeExtrato.Object.Sequence);
    }

    [Fact]
    public void Incluir_deve_adicionar_a_linha_contabil_com_a_transacao_e_o_numero_da_linha()
    {
        var ambiente = CriarAmbiente();
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            0,
            ContaContabilTeste1,
            "F000001",
            1,
            900,
            3,
            "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(900, ambiente.LinhaContabil.Object.TransactionNumber);
        Assert.Equal(3, ambiente.LinhaContabil.Object.LineNumber);
    }

    [Fact]
    public void Incluir_deve_buscar_bankmatch_via_extrato_quando_sap_nao_retorna_numero_da_reconciliacao()
    {
        var ambiente = CriarAmbiente();
        // BankMatch 7777 is what the service should return once it reloads the statement, since
        // the reconciliation number passed in is 0.
        ambiente.Extrato.Setup(x => x.BankMatch).Returns(NumeroDoBankMatch);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            0,
            ContaContabilTeste3,
            "F000001",
            8,
            500,
            1,
            "REF-001");

        var numeroDaReconciliacao = ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(NumeroDoBankMatch, numeroDaReconciliacao);
        // The statement must be loaded exactly once by the pair (account, sequence), here
        // ContaContabilTeste3 and 8.
        ambiente.Extrato.Verify(x => x.GetByKey(ContaContabilTeste3, 8), Times.Once);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_extrato_nao_pode_ser_obtido()
    {
        var ambiente = CriarAmbiente();
        // Making GetBusinessObject return null for oBankPages simulates SAP failing to create the
        // bank statement object.
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oBankPages)).Returns((object?)null!);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            0,
            ContaContabilTeste1,
            "F000001",
            1,
            500,
            1,
            "REF-001");

        // Record.Exception captures the thrown exception instead of failing the test, so its
        // message can be inspected.
        var excecao = Record.Exception(() => ambiente.Servico.Incluir(reconciliacaoExterna));

        Assert.Contains(MensagemErroAoCriarInstanciaDoExtratoBancario, excecao.Message);
    }

    [Fact]
    public void Apagar_deve_cancelar_a_reconciliacao_no_sap_e_completar_a_transacao()
    {
        var ambiente = CriarAmbiente();
        var parametro = new Mock<ExternalReconciliationParams>();
        // SetupAllProperties makes the mock keep values assigned to its properties, so AccountCode
        // and ReconciliationNo can be read back after Apagar.
        parametro.SetupAllProperties();
        // The service obtains its cancellation parameters through GetDataInterface; returning this
        // mock lets the test see what was filled in.
        ambiente.ServicoDeReconciliacao.Setup(x => x.GetDataInterface(ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliationParams))
            .Returns(parametro.Object);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil,
            NumeroDaReconciliacaoParaCancelar,
            ContaContabilTeste4,
            "F000001",
            1,
            500,
            1,
            "REF-001");

        ambiente.Servico.Apagar(reconciliacaoExterna);

        Assert.Equal(ContaContabilTeste4, parametro.Object.AccountCode);
        Assert.Equal(NumeroDaReconciliacaoParaCancelar, parametro.Object.ReconciliationNo);
        ambiente.ServicoDeReconciliacao.Verify(x => x.CancelReconciliation(parametro.Object), Times.Once);
        // Apagar must both cancel through the reconciliation service, exactly once with the filled
        // parameters, and complete the transaction exactly once.
        ambiente.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
    }
}
