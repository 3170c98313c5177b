/*
 * Integration tests for the repository of remittance actions per bank contract, run against a test
 * database. Each test clears the table, sometimes seeds it through Preparar, calls one repository
 * method, and checks the result through the repository or by reading the table directly through
 * _banco. Since every test starts from a cleared table, no test depends on another's leftovers.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// This xUnit collection runs its tests one at a time, which these tests need because they clear
/// and fill shared tables.
/// </summary>
[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioAcoesDaRemessa
{
    private const string Tabela = "IV_IB_ContractBankRemittanceAction";

    private readonly ITodosOsContratoBancarioAcoesDaRemessa _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Every direct read, insert and clear through _banco passes this database name, so they reach
    /// the same data the repository sees.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsContratoBancarioAcoesDaRemessa(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioAcoesDaRemessa>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<MeldeVel.Dominio.CobrancaBancaria.Empresa.IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_acao_pelo_codigo()
    {
        Preparar();
        // The row is read directly first so that its generated Codigo is known before the
        // repository is queried.
        var acao = _banco.ObterPor<ContratoBancarioAcoesDaRemessa>(x => x.ContratoCodigo == 10 && x.OcorrenciaCodigo == "01", _bancoDoAddon);

        var resultado = _repositorio.ObterPor(acao.Codigo);

        ValidarCamposDaAcao(resultado, acao.Codigo);
    }

    [Fact]
    public void Deve_obter_acoes_pelo_contrato()
    {
        Preparar();

        var resultado = _repositorio.ObterPorContratoCodigo(10);

        // The seed data is expected to hold two actions for contract 10.
        Assert.Equal(2, resultado.Count);
    }

    [Fact]
    public void Deve_incluir_acoes()
    {
        // The table is only cleared, not seeded, so the single row found for contract 30 must be
        // the one inserted here.
        Limpar();

        _repositorio.Incluir([new()
        {
            ContratoCodigo = 30,
            OcorrenciaCodigo = "09",
            Status = 1,
            ProcessamentoAutomatico = true
        }]);

        var acoes = _banco.ObterTodos<ContratoBancarioAcoesDaRemessa>(_bancoDoAddon)
            .Where(x => x.ContratoCodigo == 30)
            .ToList();

        Assert.Single(acoes);
        Assert.Equal("09", acoes.First().OcorrenciaCodigo);
    }

    [Fact]
    public void Deve_atualizar_acoes()
    {
        Preparar();
        var acao = _banco.ObterPor<ContratoBancarioAcoesDaRemessa>(x => x.ContratoCodigo == 20, _bancoDoAddon);
        acao.Status = 9;

        _repositorio.Atualizar([acao]);

        // The row is read back through _banco so the check does not rely on the repository's own
        // read path.
        var resultado = _banco.ObterPor<ContratoBancarioAcoesDaRemessa>(x => x.Codigo == acao.Codigo, _bancoDoAddon);
        Assert.Equal(9, resultado.Status);
    }

    [Fact]
    public void Deve_remover_acoes()
    {
        Preparar();
        var acao = _banco.ObterPor<ContratoBancarioAcoesDaRemessa>(x => x.ContratoCodigo == 20, _bancoDoAddon);

        _repositorio.Remover([acao]);

        var excluida = _banco.ObterPor<ContratoBancarioAcoesDaRemessa>(x => x.Codigo == acao.Codigo, _bancoDoAddon);
        Assert.Null(excluida);
    }

    [Fact]
    public void Deve_remover_acoes_pelo_contrato()
    {
        Preparar();

        // After removal by contract code, contract 10 should have no rows left and contract 20
        // should keep its one row.
        _repositorio.Remover(10);

        Assert.Empty(_repositorio.ObterPorContratoCodigo(10));
        Assert.Single(_repositorio.ObterPorContratoCodigo(20));
    }

    private void Preparar()
    {
        Limpar();

        foreach (var registro in DadosDeContratoBancarioParaTeste.ObterAcoesDaRemessa())
            _banco.Inserir(Tabela, registro, _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

    /// <summary>
    /// These expected values mirror the seeded row for contract 10 with occurrence "01", so a
    /// change to that seed data needs matching changes here.
    /// </summary>
    private static void ValidarCamposDaAcao(ContratoBancarioAcoesDaRemessa acao, int codigoEsperado)
    {
        Assert.Equal(codigoEsperado, acao.Codigo);
        Assert.Equal(10, acao.ContratoCodigo);
        Assert.Equal("01", acao.OcorrenciaCodigo);
        Assert.Equal(1, acao.Status);
        Assert.True(acao.AlteraVencimento);
        Assert.False(acao.AlteraCampo);
        Assert.False(acao.AlteraDesconto);
        Assert.False(acao.AlteraAbatimento);
        Assert.True(acao.ProcessamentoAutomatico);
        Assert.False(acao.InclusaoDeProtestoNegativacao);
        Assert.False(acao.InclusaoDeVendor);
    }
}
