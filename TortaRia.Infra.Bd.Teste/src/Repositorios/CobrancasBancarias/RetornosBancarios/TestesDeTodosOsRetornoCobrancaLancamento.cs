/*
 * Integration tests for the bank-return accounting entry repository, run against the addon
 * database. Each test resets the shared table itself: Preparar clears it and inserts the fixed
 * seed rows, while the insert test only clears it. The test then calls the repository and checks
 * the stored rows through the test database helper, not through the repository.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// Tests in the same xUnit collection do not run in parallel, so tests that clear and reseed this
/// shared table cannot overlap.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoCobrancaLancamento
{
    private const string Tabela = "IV_IB_ReturnBankAccountingEntry";
    /// <summary>
    /// These return ids must match the seed rows; the removal-by-return test expects exactly one
    /// row left for return 2 after return 1's rows are deleted.
    /// </summary>
    private const int RetornoComDoisLancamentos = 1;
    private const int RetornoComUmLancamento = 2;
    /// <summary>
    /// Used only after Limpar with no seeding, so a lookup by this id can only find the row the
    /// test inserted.
    /// </summary>
    private const int RetornoParaNovoLancamento = 9;
    private const int LancamentoContabilDoRetornoComUmLancamento = 1003;
    private readonly ITodosOsRetornoCobrancaLancamento _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Database name passed to every helper call, so reads, inserts and cleanup all target the
    /// addon database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoCobrancaLancamento(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoCobrancaLancamento>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_lancamentos_pelo_retorno()
    {
        Preparar();

        var lancamentos = _repositorio.ObterPor(RetornoComDoisLancamentos);

        Assert.Equal(RetornoComUmLancamento, lancamentos.Count);
    }

    [Fact]
    public void Deve_incluir_lancamentos()
    {
        // Clear without seeding so the row read back below is the one just inserted.
        Limpar();
        var lancamento = DadosDeRetornoCobrancaLancamentoParaTeste.ObterRetornoCobrancaLancamento(RetornoParaNovoLancamento,
            2001, 25m, decimal.Zero);

        _repositorio.Incluir([lancamento]);

        var lancamentoDoBanco = _banco.ObterPor<RetornoCobrancaLancamento>(x => x.RetornoId == RetornoParaNovoLancamento,
            _bancoDoAddon);
        ValidarLancamento(lancamento, lancamentoDoBanco);
    }

    [Fact]
    public void Deve_remover_lancamentos()
    {
        Preparar();
        // Read the stored row and hand that instance to Remover, rather than building a new one.
        var lancamento = _banco.ObterPor<RetornoCobrancaLancamento>(
            x => x.LancamentoContabilId == LancamentoContabilDoRetornoComUmLancamento, _bancoDoAddon);

        _repositorio.Remover([lancamento]);

        var lancamentoDoBanco = _banco.ObterPor<RetornoCobrancaLancamento>(
            x => x.LancamentoContabilId == LancamentoContabilDoRetornoComUmLancamento, _bancoDoAddon);
        // The helper returns null when no row matches, which confirms the delete.
        Assert.Null(lancamentoDoBanco);
    }

    [Fact]
    public void Deve_remover_lancamentos_pelo_retorno()
    {
        Preparar();

        _repositorio.Remover(RetornoComDoisLancamentos);

        var lancamentosDoRetorno = _banco.ObterTodos<RetornoCobrancaLancamento>(_bancoDoAddon)
            .Where(x => x.RetornoId == RetornoComDoisLancamentos);
        Assert.Empty(lancamentosDoRetorno);

        // Removing by return id must leave other returns' entries untouched.
        var lancamentosDoOutroRetorno = _banco.ObterTodos<RetornoCobrancaLancamento>(_bancoDoAddon)
            .Where(x => x.RetornoId == RetornoComUmLancamento);
        Assert.Single(lancamentosDoOutroRetorno);
    }

    private void ValidarLancamento(RetornoCobrancaLancamento objetoEsperado, RetornoCobrancaLancamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.RetornoId, objetoDoBanco.RetornoId);
        Assert.Equal(objetoEsperado.LancamentoContabilId, objetoDoBanco.LancamentoContabilId);
        Assert.Equal(objetoEsperado.TotalDebito, objetoDoBanco.TotalDebito);
        Assert.Equal(objetoEsperado.TotalCredito, objetoDoBanco.TotalCredito);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
    }

    private void Preparar()
    {
        // Clearing first gives every test the same starting rows whatever order the tests run in.
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoCobrancaLancamentoParaTeste.ObterLancamentosParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
