/*
 * Checks, through Moq fakes of the SAP DI API interfaces, how the internal reconciliation
 * repository talks to the SAP internal reconciliation service when it includes and cancels
 * reconciliations. Each inclusion test builds a CenarioDeInclusao, calls Incluir once and then
 * inspects what was left behind: the open-transaction parameters, the business partners added, the
 * open-transaction rows and the order they were read in, the service calls and the transaction
 * control. Cancellation tests use a CenarioDeCancelamento whose parameter object keeps assigned
 * values, so the number sent to Cancel can be read back. Failure tests use a transaction control
 * whose Crie throws, and they check that Incluir and Cancelar let that exception through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using Moq;
using SAPbobsCOM;
using Xunit;
using BoYesNoEnum = SAPbobsCOM.BoYesNoEnum;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesInterna;

public partial class TestesTodasAsReconciliacaoInternaSap
{
    private const int QuantidadeDeTransacoesEmAbertoNoSap = 3;

    /// <summary>
    /// Number the inclusion tests expect on the reconciliation after Incluir returns, as the one
    /// created in SAP.
    /// </summary>
    private const int NumeroDaReconciliacaoCriadaNoSap = 7070;

    private const int NumeroSentinelaDaReconciliacao = -999;

    /// <summary>
    /// Joined with the description below into the expected error text.
    /// </summary>
    private const int CodigoDoUltimoErroDoSap = -5002;

    private const string DescricaoDoUltimoErroDoSap = "Nenhuma transacao em aberto para reconciliar";

    private const string MensagemDeErroSimuladaNaInclusao =
        "Falha simulada ao incluir reconciliacao interna no SAP";

    private const string MensagemDeErroSimuladaNoCancelamento =
        "Falha simulada ao cancelar reconciliacao interna no SAP";

    private const string MensagemDeErroSimuladaAoCriarTransacao = "Falha simulada ao criar a transacao";

    /// <summary>
    /// Interpolation gives "Erro na recociliação Interna [-5002 - Nenhuma transacao em aberto para
    /// reconciliar]", so the code and the description both appear inside the brackets, split by " -
    /// ".
    /// </summary>
    private static readonly string MensagemDeErroEsperadaQuandoSapNaoRetornarParametros =
        $"Erro na recociliação Interna [{CodigoDoUltimoErroDoSap} - {DescricaoDoUltimoErroDoSap}]";

    /// <summary>
    /// A loose Moq mock, so its members return defaults. xUnit creates a new class instance for
    /// each test, so no two tests share these fakes.
    /// </summary>
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada = new Mock<IEmpresaDoSapConectada>().Object;

    private readonly IUsuarioConectado _usuarioConectado = new Mock<IUsuarioConectado>().Object;

    [Fact]
    public void Deve_definir_a_data_e_a_conta_razao_nos_parametros_das_transacoes_em_aberto()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // The date comes from the shared test data and the account is the contaRazao passed above,
        // so both values go through Incluir unchanged.
        Assert.Equal(
            DadosDeReconciliacaoInternaSapParaTeste.DataDaReconciliacao,
            cenario.ParametrosDasTransacoesEmAberto.Object.ReconDate
        );

        Assert.Equal("1.01.01.02.01", cenario.ParametrosDasTransacoesEmAberto.Object.AccountNo);
    }

    /// <summary>
    /// Each enum pair maps a domain reconciliation type to the CardOrAccount value SAP must
    /// receive: by partner gives coaCard, and by account gives coaAccount.
    /// </summary>
    [Theory]
    [InlineData(TipoReconcilicaoInternaEnum.PorParceiro, CardOrAccountEnum.coaCard)]
    [InlineData(TipoReconcilicaoInternaEnum.PorConta, CardOrAccountEnum.coaAccount)]
    public void Deve_converter_o_tipo_da_reconciliacao_para_o_tipo_do_sap(
        TipoReconcilicaoInternaEnum tipoDaReconciliacao,
        CardOrAccountEnum tipoEsperadoNoSap
    )
    {
        var cenario = CriarCenarioDeInclusao();

        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            tipoDaReconciliacao,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        Assert.Equal(tipoEsperadoNoSap, cenario.ParametrosDasTransacoesEmAberto.Object.CardOrAccount);
    }

    [Fact]
    public void Deve_adicionar_parceiro_com_o_codigo_da_filial_quando_a_filial_nao_for_informada()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 0,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // filialId 0 counts as "no branch given". Exactly one partner must be added, and its
        // BPCode is the id as text, "0".
        Assert.Single(cenario.ParceirosAdicionados);
        Assert.Equal(0.ToString(), cenario.ParceirosAdicionados.First().BPCode);
    }

    [Fact]
    public void Nao_deve_adicionar_parceiro_quando_a_filial_for_informada()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // With a branch id other than zero, the repository must not add any partner to the
        // open-transaction parameters.
        Assert.Empty(cenario.ParceirosAdicionados);
    }

    [Fact]
    public void Deve_selecionar_as_transacoes_em_aberto_a_partir_da_ultima_linha_retornada_pelo_sap()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );
        // The default reconciliation has two lines, and the repository walks the SAP rows
        // backwards from the last one, so the expected access order is index 2 and then index 1.
        const int primeiraLinhaPercorridaPelaCompatibilidadeDoSap = 2;
        const int segundaLinhaPercorridaPelaCompatibilidadeDoSap = 1;
        var indicesEsperados = new List<int>(
            [
                primeiraLinhaPercorridaPelaCompatibilidadeDoSap,
                segundaLinhaPercorridaPelaCompatibilidadeDoSap,
            ]
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // The list equality checks both which rows were read and the order they were read in, so a
        // forward walk would fail here.
        Assert.Equal(indicesEsperados, cenario.IndicesDasLinhasAcessadas);
    }

    [Fact]
    public void Deve_preencher_cada_transacao_em_aberto_selecionada_com_os_dados_da_linha_da_reconciliacao()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );
        var primeiraLinhaEsperada = reconciliacao.Linhas.First();
        var ultimaLinhaEsperada = reconciliacao.Linhas.Last();
        // Because of the backward walk, the first reconciliation line ends up in SAP row 2 and the
        // last one in row 1.
        const int indiceDaUltimaLinhaAcessada = 2;
        const int indiceDaPrimeiraLinhaAcessada = 1;

        cenario.Repositorio.Incluir(reconciliacao);

        ValidarLinhaDaReconciliacao(primeiraLinhaEsperada, cenario.LinhasDasTransacoesEmAberto[indiceDaUltimaLinhaAcessada]);
        ValidarLinhaDaReconciliacao(ultimaLinhaEsperada, cenario.LinhasDasTransacoesEmAberto[indiceDaPrimeiraLinhaAcessada]);
    }

    /// <summary>
    /// A row counts as filled only when it is marked Selected and carries the line's transaction
    /// id, its row id and the amount to reconcile.
    /// </summary>
    private static void ValidarLinhaDaReconciliacao(
        ReconciliacaoInternaSapLinha linhaEsperada,
        InternalReconciliationOpenTransRow linhaNoSap
    )
    {
        Assert.Equal(BoYesNoEnum.tYES, linhaNoSap.Selected);
        Assert.Equal(linhaEsperada.NumeroTransacao, linhaNoSap.TransId);
        Assert.Equal(linhaEsperada.TrasacaoIdLinha, linhaNoSap.TransRowId);
        Assert.Equal(linhaEsperada.ValorConciliacao, linhaNoSap.ReconcileAmount);
    }

    [Fact]
    public void Nao_deve_selecionar_transacoes_em_aberto_quando_a_reconciliacao_nao_tiver_linhas()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: new List<ReconciliacaoInternaSapLinha>(),
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // An empty Linhas list means no row is read at all. Add must still be called, because
        // Verify without Times accepts one or more calls.
        Assert.Empty(cenario.IndicesDasLinhasAcessadas);
        cenario.ServicoDeReconciliacao.Verify(
            x => x.Add(cenario.TransacoesEmAberto.Object)
        );
    }

    [Fact]
    public void Deve_buscar_as_transacoes_em_aberto_com_os_parametros_e_envia_las_para_reconciliacao()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // Both calls must use the exact mocked objects: the parameters built by the repository go
        // to GetOpenTransactions, and the list that call returns goes to Add.
        cenario.ServicoDeReconciliacao.Verify(
            x => x.GetOpenTransactions(cenario.ParametrosDasTransacoesEmAberto.Object),
            Times.Once
        );
        cenario.ServicoDeReconciliacao.Verify(
            x => x.Add(cenario.TransacoesEmAberto.Object),
            Times.Once
        );
    }

    [Fact]
    public void Deve_atribuir_o_numero_da_reconciliacao_criada_no_sap_e_concluir_a_transacao()
    {
        var cenario = CriarCenarioDeInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        cenario.Repositorio.Incluir(reconciliacao);

        // The repository has to copy the number SAP returns back into the domain object it was
        // given, and not just return it.
        Assert.Equal(NumeroDaReconciliacaoCriadaNoSap, reconciliacao.Numero);
        // Complete and Dispose must each run exactly once, which shows that the transaction is
        // committed and then released on success.
        cenario.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
        cenario.ControleDeTransacao.Verify(x => x.Dispose(), Times.Once);
    }

    [Fact]
    public void Deve_propagar_a_excecao_quando_nao_for_possivel_criar_a_transacao_na_inclusao()
    {
        var repositorio = CriarRepositorioComFalhaAoCriarTransacao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta,
            filialId: 2,
            linhas: null,
            contaRazao: "1.01.01.02.01"
        );

        // The exception type and message must match the ones thrown by Crie, so Incluir must not
        // wrap or swallow the failure.
        var excecao = Assert.Throws<InvalidOperationException>(() => repositorio.Incluir(reconciliacao));

        Assert.Equal(MensagemDeErroSimuladaAoCriarTransacao, excecao.Message);
    }

    /// <summary>
    /// Only the transaction control is configured here. Crie throws an InvalidOperationException,
    /// while the company and user fakes are the class's loose mocks.
    /// </summary>
    private MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap
        CriarRepositorioComFalhaAoCriarTransacao()
    {
        var controleDeTransacaoComFalha = new Mock<IControleDeTransacao>();
        controleDeTransacaoComFalha
            .Setup(x => x.Crie())
            .Throws(new InvalidOperationException(MensagemDeErroSimuladaAoCriarTransacao));

        return new MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap(
            controleDeTransacaoComFalha.Object,
            _empresaDoSapConectada,
            _usuarioConectado
        );
    }

    /// <summary>
    /// Builds the cancellation fakes. SetupAllProperties makes the parameter mock remember assigned
    /// values, and GetDataInterface with irsInternalReconciliationParams hands that same object to
    /// the repository.
    /// </summary>
    private CenarioDeCancelamento CriarCenarioDeCancelamento()
    {
        var cenario = new CenarioDeCancelamento();
        cenario.ParametrosDaReconciliacao.SetupAllProperties();

        cenario
            .ServicoDeReconciliacao.Setup(x =>
                x.GetDataInterface(InternalReconciliationsServiceDataInterfaces.irsInternalReconciliationParams)
            )
            .Returns(cenario.ParametrosDaReconciliacao.Object);

        cenario.Repositorio = CriarRepositorio(cenario.ServicoDeReconciliacao, cenario.ControleDeTransacao);

        return cenario;
    }

    [Fact]
    public void Deve_cancelar_a_reconciliacao_pelo_numero_e_concluir_a_transacao()
    {
        var cenario = CriarCenarioDeCancelamento();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaCancelar();

        cenario.Repositorio.Cancelar(reconciliacao);

        // The value 3131 comes from the cancellation test data. Reading it back works only because
        // SetupAllProperties stores the ReconNum the repository sets.
        Assert.Equal(3131, cenario.ParametrosDaReconciliacao.Object.ReconNum);
        cenario.ServicoDeReconciliacao.Verify(
            x => x.Cancel(cenario.ParametrosDaReconciliacao.Object),
            Times.Once
        );
        cenario.ControleDeTransacao.Verify(x => x.Complete(), Times.Once);
        cenario.ControleDeTransacao.Verify(x => x.Dispose(), Times.Once);
    }

    [Fact]
    public void Deve_propagar_a_excecao_quando_nao_for_possivel_criar_a_transacao_no_cancelamento()
    {
        var repositorio = CriarRepositorioComFalhaAoCriarTransacao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaCancelar();

        // Like the inclusion case, Cancelar must let the Crie failure through with its original
        // message.
        var excecao = Assert.Throws<InvalidOperationException>(() => repositorio.Cancelar(reconciliacao));

        Assert.Equal(MensagemDeErroSimuladaAoCriarTransacao, excecao.Message);
    }

    /// <summary>
    /// Holds one inclusion test's fakes and recorders. Tests read them after Incluir runs to see
    /// what the repository did.
    /// </summary>
    private sealed class CenarioDeInclusao
    {
        /// <summary>
        /// Starts as null! and is assigned once the fakes are wired, so it must not be read before
        /// the scenario is built.
        /// </summary>
        public MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap Repositorio { get; set; } = null!;

        public Mock<IControleDeTransacao> ControleDeTransacao { get; } = new();

        public Mock<InternalReconciliationsService> ServicoDeReconciliacao { get; } = new();

        public Mock<InternalReconciliationOpenTransParams> ParametrosDasTransacoesEmAberto { get; } = new();

        public Mock<InternalReconciliationOpenTrans> TransacoesEmAberto { get; } = new();

        /// <summary>
        /// Collects the partner entries added to the open-transaction parameters, in the order they
        /// were added.
        /// </summary>
        public List<InternalReconciliationBP> ParceirosAdicionados { get; } = new();

        /// <summary>
        /// Indexed by SAP row position, so a test can look up the exact row the repository filled
        /// for a given index.
        /// </summary>
        public List<InternalReconciliationOpenTransRow> LinhasDasTransacoesEmAberto { get; } = new();

        /// <summary>
        /// Records the index of each row read, in the order it was read, which is how the backward
        /// walk is checked.
        /// </summary>
        public List<int> IndicesDasLinhasAcessadas { get; } = new();
    }

    /// <summary>
    /// Holds one cancellation test's fakes. Only the service, the transaction control and the
    /// reconciliation parameters are needed here.
    /// </summary>
    private sealed class CenarioDeCancelamento
    {
        public MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap Repositorio { get; set; } = null!;

        public Mock<IControleDeTransacao> ControleDeTransacao { get; } = new();

        public Mock<InternalReconciliationsService> ServicoDeReconciliacao { get; } = new();

        /// <summary>
        /// Configured with SetupAllProperties in CriarCenarioDeCancelamento, so values set by
        /// Cancelar can be read back in the assertions.
        /// </summary>
        public Mock<InternalReconciliationParams> ParametrosDaReconciliacao { get; } = new();
    }
}
