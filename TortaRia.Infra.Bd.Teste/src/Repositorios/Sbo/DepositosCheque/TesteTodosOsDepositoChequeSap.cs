/*
 * Tests the cheque-deposit repository against a real database by writing rows straight into the
 * cheque table OCHH and the receivables table ORCT, then reading them back through the repository.
 * Each test seeds its own rows through the test database helper, usually via
 * SemearChequesEContaAReceber, and asserts which cheques the repository returns. The seed has
 * cheques 1 and 2 open, 3 cancelled, 4 deposited and 5 with no matching receivable. A cheque
 * counts as open only if it is not cancelled, not deposited and joined to a receivable. The xUnit
 * collection keeps these tests from running in parallel with others that share the same tables.
 */
using System.Data;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Sbo.DepositosCheque;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.DepositosCheque;

/// <summary>
/// Tests in one xUnit collection run one after another, so rewriting OCHH and ORCT in one test
/// cannot race with another test in this collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsDepositoChequeSap
{
    private const string TabelaDepositoCheque = "OCHH";
    private const string TabelaContaAReceber = "ORCT";
    /// <summary>
    /// This database exists on the server but lacks the SAP tables, so a query against it fails.
    /// </summary>
    private const string BancoDeDadosSemAsTabelasDoSap = "master";
    private const int LimiteDoHistoricoDoDeposito = 50;
    private const int AbsEntryDoDepositoCriado = 4242;

    private readonly ITodosOsDepositoChequeSap _todosOsDepositoChequeSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _companyDb;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// xUnit builds a new instance for each test, so migrations run before every test and the
    /// schema exists before any table is cleared or seeded.
    /// </summary>
    public TesteTodosOsDepositoChequeSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>()
            .RodarTodasMigracoes();

        // The concrete repository class is resolved from the provider and then used only through
        // its interface.
        _todosOsDepositoChequeSap = fixture.Provider.GetRequiredService<TodosOsDepositoChequeSap>()
                                    ?? throw new Exception($"Serviço {nameof(ITodosOsDepositoChequeSap)} não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _companyDb = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
        _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_cheque_em_aberto_pelo_codigo()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(1);

        // Assert
        Assert.NotNull(depositoCheque);
        // These values must match the row that DadosDeDepositoChequeParaTeste builds for cheque 1,
        // so changing that seed means changing these asserts.
        Assert.Equal(1, depositoCheque.Codigo);
        Assert.Equal(1500.55m, depositoCheque.ValorCheque);
        Assert.Equal("C000001", depositoCheque.CodigoParceiro);
        Assert.False(depositoCheque.EhCancelado);
        Assert.False(depositoCheque.EhPreDatado);
        // A cheque that is still open carries a deposit id of 0.
        Assert.Equal(0, depositoCheque.DepositoId);
    }

    [Fact]
    public void Deve_obter_a_filial_do_cheque_a_partir_da_conta_a_receber()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(1);

        // Assert
        Assert.NotNull(depositoCheque);
        // The branch comes from the joined receivable row, so 3 here depends on the ORCT seed and
        // not on the cheque row.
        Assert.Equal(3, depositoCheque.FilialId);
    }

    /// <summary>
    /// The seed here is a receivable plus one open cheque whose deposit column is null. The
    /// assertion expects listing open cheques to throw InvalidOperationException for that row
    /// rather than return it.
    /// </summary>
    [Fact]
    public void Cheque_em_aberto_com_deposito_nulo_estoura_ao_projetar_DepositoId()
    {
        // Arrange
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaContaAReceber, DadosDeDepositoChequeParaTeste.ObterContaAReceberDoCheque());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAbertoComDepositoNulo());

        // Act & Assert
        Assert.Throws<InvalidOperationException>(() => _todosOsDepositoChequeSap.ObterTodosEmAberto());
    }

    /// <summary>
    /// An unknown code gives null, not an exception.
    /// </summary>
    [Fact]
    public void Nao_deve_obter_cheque_pelo_codigo_quando_o_cheque_nao_existir()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(999);

        // Assert
        Assert.Null(depositoCheque);
    }

    /// <summary>
    /// Cheque 3 exists, but the repository filters it out because it is cancelled.
    /// </summary>
    [Fact]
    public void Nao_deve_obter_cheque_cancelado_pelo_codigo()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(3);

        // Assert
        Assert.Null(depositoCheque);
    }

    /// <summary>
    /// Cheque 4 exists but is already deposited, so ObterPor returns null for it.
    /// </summary>
    [Fact]
    public void Nao_deve_obter_cheque_ja_depositado_pelo_codigo()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(4);

        // Assert
        Assert.Null(depositoCheque);
    }

    /// <summary>
    /// Cheque 5 has no receivable, so the join drops it and the lookup returns null.
    /// </summary>
    [Fact]
    public void Nao_deve_obter_cheque_sem_conta_a_receber_correspondente()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositoCheque = _todosOsDepositoChequeSap.ObterPor(5);

        // Assert
        Assert.Null(depositoCheque);
    }

    /// <summary>
    /// Of the five seeded cheques, only codes 1 and 2 pass all three filters, which gives the count
    /// of 2.
    /// </summary>
    [Fact]
    public void Deve_obter_apenas_os_cheques_em_aberto()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositosCheque = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        // Assert
        Assert.Equal(2, depositosCheque.Count);
        Assert.Contains(depositosCheque, c => c.Codigo == 1);
        Assert.Contains(depositosCheque, c => c.Codigo == 2);
    }

    [Fact]
    public void Deve_obter_os_mesmos_cheques_informando_o_banco_de_dados()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositosDoBanco = _todosOsDepositoChequeSap.ObterTodosPor(_companyDb);
        // Passing null must behave like passing the configured company database, so null falls
        // back to the logged-in company.
        var depositosDaEmpresaLogada = _todosOsDepositoChequeSap.ObterTodosPor(null);

        // Assert
        Assert.Equal(
            depositosDaEmpresaLogada.Select(c => c.Codigo).OrderBy(c => c),
            depositosDoBanco.Select(c => c.Codigo).OrderBy(c => c));
    }

    /// <summary>
    /// The overload with no argument must return the same open cheques as ObterTodosEmAberto.
    /// </summary>
    [Fact]
    public void ObterTodosPor_deve_retornar_os_mesmos_cheques_de_ObterTodosEmAberto()
    {
        // Arrange
        SemearChequesEContaAReceber();

        // Act
        var depositosPorBanco = _todosOsDepositoChequeSap.ObterTodosPor();
        var depositosEmAberto = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        // Assert
        Assert.Equal(
            depositosEmAberto.Select(c => c.Codigo).OrderBy(c => c),
            depositosPorBanco.Select(c => c.Codigo).OrderBy(c => c));
    }

    /// <summary>
    /// With ORCT empty, even a cheque that is otherwise open is dropped, because the result needs a
    /// matching receivable.
    /// </summary>
    [Fact]
    public void Nao_deve_obter_nenhum_cheque_quando_nao_houver_conta_a_receber()
    {
        // Arrange
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAberto());

        // Act
        var depositosCheque = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        // Assert
        Assert.Empty(depositosCheque);
    }

    /// <summary>
    /// The test only checks that the error message names OCHH, which shows the query really went to
    /// the database it was given.
    /// </summary>
    [Fact]
    public void Deve_estourar_ao_consultar_cheques_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        // Arrange & Act
        var excecao = Assert.ThrowsAny<Exception>(
            () => _todosOsDepositoChequeSap.ObterTodosPor(BancoDeDadosSemAsTabelasDoSap));

        // Assert
        Assert.Contains(TabelaDepositoCheque, excecao.Message);
    }

    /// <summary>
    /// Both tables are cleared first so rows left by earlier tests cannot change counts such as the
    /// 2 open cheques. The receivable goes in before the cheques, and each cheque row covers one
    /// filter case.
    /// </summary>
    private void SemearChequesEContaAReceber()
    {
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaContaAReceber, DadosDeDepositoChequeParaTeste.ObterContaAReceberDoCheque());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAberto());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterSegundoChequeEmAberto());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeCancelado());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeDepositado());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeSemContaAReceber());
    }
}
