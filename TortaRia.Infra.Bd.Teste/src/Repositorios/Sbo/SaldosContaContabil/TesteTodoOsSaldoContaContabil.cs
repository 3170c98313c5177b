/*
 * Integration tests that check the account balance repository's ObterPor against rows seeded into
 * a test database, with and without filters. Each test first calls SemearContasELinhas, which
 * empties both tables and refills them from DadosDeSaldoContaContabilParaTeste. It then sets
 * properties on one or more filter objects, passes them to ObterPor and compares the result with
 * balances built by the same data helper. ValidarSaldosContaContabil pairs each expected balance
 * with a returned one by account, date and branch, then ValidarSaldoContaContabil compares every
 * field.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.SaldosContaContabil;

/// <summary>
/// xUnit does not run tests in the same named collection in parallel with one another. That matters
/// here because every test wipes and refills the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodoOsSaldoContaContabil
{
    /// <summary>
    /// Table names passed to the database helper: account rows go to the first and journal entry
    /// lines to the second.
    /// </summary>
    private const string TabelaDaContaContabil = "OACT";
    private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";

    private readonly ITodoOsSaldoContaContabil _todoOsSaldoContaContabil;
    /// <summary>
    /// The filters are mutable objects resolved from the fixture's provider. Each test sets the
    /// properties it needs right before passing the filter to ObterPor.
    /// </summary>
    private readonly IFiltroSaldoContaContabilPorContaCaixa _filtroPorContaCaixa;
    private readonly IFiltroSaldoContaContabilPorContas _filtroPorContas;
    private readonly IFiltroSaldoContaContabilPorDataBase _filtroPorDataBase;
    private readonly IFiltroSaldoContaContabilPorFilial _filtroPorFilial;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// xUnit builds a new instance for each test, so all migrations run, and services are resolved
    /// again, before every test.
    /// </summary>
    public TesteTodoOsSaldoContaContabil(TesteFixture fixture)
    {
        var fabricaDeMigracoes = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
        fabricaDeMigracoes.RodarTodasMigracoes();
        _todoOsSaldoContaContabil = fixture.Provider.GetRequiredService<ITodoOsSaldoContaContabil>();
        _filtroPorContaCaixa = fixture.Provider.GetRequiredService<IFiltroSaldoContaContabilPorContaCaixa>();
        _filtroPorContas = fixture.Provider.GetRequiredService<IFiltroSaldoContaContabilPorContas>();
        _filtroPorDataBase = fixture.Provider.GetRequiredService<IFiltroSaldoContaContabilPorDataBase>();
        _filtroPorFilial = fixture.Provider.GetRequiredService<IFiltroSaldoContaContabilPorFilial>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_os_saldos_agrupados_por_conta_data_e_filial_quando_nenhum_filtro_for_informado()
    {
        SemearContasELinhas();

        var saldosEsperados = DadosDeSaldoContaContabilParaTeste.ObterSaldosAgrupados();
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor();

        // The seeded lines produce 7 groups of account, date and branch: 4 on cash-flow accounts
        // and 3 on other accounts, as the ContaCaixa tests below show.
        Assert.Equal(7, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_somar_debitos_menos_creditos_das_linhas_da_mesma_conta_data_e_filial()
    {
        SemearContasELinhas();

        var saldoEsperado = DadosDeSaldoContaContabilParaTeste.ObterSaldoDoCaixaNaMatrizNoPrimeiroLancamento();
        // With a single account and a cutoff at the second posting date, only the cash account's
        // group at the head office on the first date remains. Its Saldo must equal the debits
        // minus credits of all lines in that group.
        _filtroPorContas.Contas = ["1.1.01.001"];
        _filtroPorDataBase.DataBase = DadosDeSaldoContaContabilParaTeste.DataDoSegundoLancamento;
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContas, _filtroPorDataBase);

        Assert.Single(saldosDoBanco);
        ValidarSaldoContaContabil(saldoEsperado, saldosDoBanco.First());
    }

    [Fact]
    public void Deve_retornar_vazio_quando_nao_existirem_linhas_de_lancamento_contabil()
    {
        // Accounts are inserted but no lines are, which shows that balances come from entry lines.
        // An account with no lines yields no row, not a zero-balance row.
        _banco.LimparTabela(TabelaDaContaContabil);
        _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil);
        _banco.Inserir(TabelaDaContaContabil, DadosDeSaldoContaContabilParaTeste.ObterContasContabeisParaTeste());

        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor();

        Assert.Empty(saldosDoBanco);
    }

    [Fact]
    public void Nao_deve_obter_saldo_de_conta_contabil_sem_linhas_de_lancamento()
    {
        SemearContasELinhas();

        // No seeded balance has this account code, so the repository must return nothing rather
        // than a zero-balance row.
        _filtroPorContas.Contas = ["9.9.99.999"];
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContas);

        Assert.Empty(saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_somente_os_saldos_das_contas_relevantes_no_fluxo_de_caixa()
    {
        SemearContasELinhas();

        var saldosEsperados = DadosDeSaldoContaContabilParaTeste.ObterSaldosAgrupados()
            .Where(saldo => saldo.ContaCaixa)
            .ToList();

        _filtroPorContaCaixa.ContaCaixa = true;
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContaCaixa);

        // 4 of the 7 groups are on cash-flow accounts.
        Assert.Equal(4, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_somente_os_saldos_das_contas_nao_relevantes_no_fluxo_de_caixa()
    {
        SemearContasELinhas();

        var saldosEsperados = DadosDeSaldoContaContabilParaTeste.ObterSaldosAgrupados()
            .Where(saldo => !saldo.ContaCaixa)
            .ToList();

        _filtroPorContaCaixa.ContaCaixa = false;
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContaCaixa);

        // The 3 remaining groups, which with the 4 above make up all 7.
        Assert.Equal(3, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_somente_os_saldos_das_contas_informadas()
    {
        SemearContasELinhas();

        var saldosEsperados = new List<SaldoContaContabil>
        {
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoBancoNaMatrizNoPrimeiroLancamento(),
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoBancoNaFilialSecundariaNoPrimeiroLancamento()
        };

        // One account can have several groups. This one has 2: head office and the secondary
        // branch, both on the first posting date.
        _filtroPorContas.Contas = ["1.1.02.001"];
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContas);

        Assert.Equal(2, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_retornar_vazio_quando_o_filtro_por_contas_nao_tiver_contas_informadas()
    {
        SemearContasELinhas();

        // An empty account list filters everything out; it is not treated as "no filter".
        _filtroPorContas.Contas = [];
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorContas);

        Assert.Empty(saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_somente_os_saldos_com_data_anterior_a_data_base_desconsiderando_a_propria_data_base()
    {
        SemearContasELinhas();

        var dataBase = DadosDeSaldoContaContabilParaTeste.DataDoSegundoLancamento;
        var saldosEsperados = DadosDeSaldoContaContabilParaTeste.ObterSaldosAgrupados()
            .Where(saldo => saldo.DataSaldo < dataBase)
            .ToList();

        _filtroPorDataBase.DataBase = dataBase;
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorDataBase);

        // The comparison is strict: 5 of the 7 groups fall before the base date. The 2 dated on
        // the second posting itself are excluded.
        Assert.Equal(5, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_retornar_vazio_quando_a_data_base_for_igual_ou_anterior_ao_primeiro_lancamento()
    {
        SemearContasELinhas();

        // Because the cutoff is strictly before the base date, using the first posting date leaves
        // no groups at all.
        _filtroPorDataBase.DataBase = DadosDeSaldoContaContabilParaTeste.DataDoPrimeiroLancamento;
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorDataBase);

        Assert.Empty(saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_somente_os_saldos_das_filiais_informadas()
    {
        SemearContasELinhas();

        var saldosEsperados = new List<SaldoContaContabil>
        {
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoBancoNaFilialSecundariaNoPrimeiroLancamento(),
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDaReceitaNaFilialSecundariaNoPrimeiroLancamento()
        };

        // Branch 2 has 2 groups: the bank account and the revenue account, both on the first
        // posting date.
        _filtroPorFilial.FilialIds = [2];
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorFilial);

        Assert.Equal(2, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_retornar_vazio_quando_o_filtro_por_filial_nao_tiver_filiais_informadas()
    {
        SemearContasELinhas();

        // As with accounts, an empty branch list yields an empty result rather than every branch.
        _filtroPorFilial.FilialIds = [];
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(_filtroPorFilial);

        Assert.Empty(saldosDoBanco);
    }

    [Fact]
    public void Deve_combinar_todos_os_filtros_informados_com_a_clausula_and()
    {
        SemearContasELinhas();

        var saldosEsperados = new List<SaldoContaContabil>
        {
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoCaixaNaMatrizNoPrimeiroLancamento(),
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoBancoNaMatrizNoPrimeiroLancamento()
        };

        // All four conditions must hold together. Of the three accounts listed, only the cash and
        // bank groups at branch 1 before the second date remain. The third account contributes
        // nothing, so at least one other condition excludes it.
        _filtroPorContaCaixa.ContaCaixa = true;
        _filtroPorContas.Contas = ["1.1.01.001", "1.1.02.001", "3.1.01.001"];
        _filtroPorDataBase.DataBase = DadosDeSaldoContaContabilParaTeste.DataDoSegundoLancamento;
        _filtroPorFilial.FilialIds = [1];

        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(
            _filtroPorContaCaixa,
            _filtroPorContas,
            _filtroPorDataBase,
            _filtroPorFilial);

        Assert.Equal(2, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_obter_todos_os_saldos_quando_o_unico_filtro_informado_nao_tiver_expressao()
    {
        SemearContasELinhas();

        var saldosEsperados = DadosDeSaldoContaContabilParaTeste.ObterSaldosAgrupados();
        // A filter whose expression is null counts as no condition, so all 7 groups come back as
        // with no filter.
        var filtroSemExpressao = ObterFiltroSemExpressao();
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(filtroSemExpressao);

        Assert.Equal(7, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    [Fact]
    public void Deve_ignorar_o_filtro_sem_expressao_e_aplicar_os_demais_filtros_informados()
    {
        SemearContasELinhas();

        var saldosEsperados = new List<SaldoContaContabil>
        {
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDoBancoNaFilialSecundariaNoPrimeiroLancamento(),
            DadosDeSaldoContaContabilParaTeste.ObterSaldoDaReceitaNaFilialSecundariaNoPrimeiroLancamento()
        };

        var filtroSemExpressao = ObterFiltroSemExpressao();
        _filtroPorFilial.FilialIds = [2];
        // The null-expression filter is skipped while the branch filter still applies, giving the
        // same 2 rows as the branch-only test.
        var saldosDoBanco = _todoOsSaldoContaContabil.ObterPor(filtroSemExpressao, _filtroPorFilial);

        Assert.Equal(2, saldosDoBanco.Count);
        ValidarSaldosContaContabil(saldosEsperados, saldosDoBanco);
    }

    /// <summary>
    /// Builds a filter that reports no expression, to test how the repository handles a missing
    /// condition.
    /// </summary>
    private static IFiltroSaldoContaContabil ObterFiltroSemExpressao()
    {
        var filtroSemExpressao = new Mock<IFiltroSaldoContaContabil>();
        // The typed cast gives the null a definite type that matches the mocked method's return
        // type, so Returns accepts it.
        filtroSemExpressao.Setup(x => x.ObterExpressaoParaFiltro()).Returns((System.Linq.Expressions.Expression<Func<SaldoContaContabil, bool>>)null!);

        return filtroSemExpressao.Object;
    }

    /// <summary>
    /// Clearing both tables before inserting gives every test the same starting rows, whatever an
    /// earlier test in the collection left behind.
    /// </summary>
    private void SemearContasELinhas()
    {
        _banco.LimparTabela(TabelaDaContaContabil);
        _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil);
        _banco.Inserir(TabelaDaContaContabil, DadosDeSaldoContaContabilParaTeste.ObterContasContabeisParaTeste());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeSaldoContaContabilParaTeste.ObterLinhasDeLancamentoContabilParaTeste());
    }

    private void ValidarSaldosContaContabil(
        List<SaldoContaContabil> saldosEsperados,
        List<SaldoContaContabil> saldosDoBanco)
    {
        // Only the expected balances are looped over, so extra returned rows would go unnoticed
        // here. Callers that expect the full result assert the count first.
        foreach (var saldoEsperado in saldosEsperados)
        {
            // Single throws if no returned row, or more than one, has this account, date and
            // branch. Missing or duplicated groups therefore fail the test.
            var saldoDoBanco = saldosDoBanco.Single(saldo =>
                saldo.Conta == saldoEsperado.Conta &&
                saldo.DataSaldo == saldoEsperado.DataSaldo &&
                saldo.FilialId == saldoEsperado.FilialId);

            ValidarSaldoContaContabil(saldoEsperado, saldoDoBanco);
        }
    }

    /// <summary>
    /// Saldo is compared with exact equality, so the seeded amounts must sum to the expected value
    /// with nothing left over.
    /// </summary>
    private void ValidarSaldoContaContabil(SaldoContaContabil objetoEsperado, SaldoContaContabil objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Conta, objetoDoBanco.Conta);
        Assert.Equal(objetoEsperado.ContaNome, objetoDoBanco.ContaNome);
        Assert.Equal(objetoEsperado.ContaCaixa, objetoDoBanco.ContaCaixa);
        Assert.Equal(objetoEsperado.Saldo, objetoDoBanco.Saldo);
        Assert.Equal(objetoEsperado.DataSaldo, objetoDoBanco.DataSaldo);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
    }
}
