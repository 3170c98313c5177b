/*
 * Integration tests for the ITodasAsCustodiaDeChequeRetornoLancamento repository, run against the
 * real IV_IB_CustodiaDeChequeRetornoLancamento table in the addon database. Each test resets that
 * table itself. Most do it through PrepararDados, which reloads the shared seed rows, and the
 * insert test simply clears it. Each test then calls one repository method and checks the result
 * by reading the table directly through IBancoDeDadosParaTeste, not through the repository under
 * test.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

/// <summary>
/// xUnit runs classes in the same named collection one after another, so these table-wiping tests
/// never run in parallel with the other tests in that collection.
/// </summary>
[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDoRepositorioCustodiaDeChequeRetornoLancamento
{
    #region Propriedades
    private const string Tabela = "IV_IB_CustodiaDeChequeRetornoLancamento";
    /// <summary>
    /// These ids must match RetornoId values in the seed data, and the tests rely on RetornoId 111
    /// having exactly one row.
    /// </summary>
    private const int RetornoIdParaTeste = 111;
    private const int RetornoIdParaRemocao = 112;
    private readonly ITodasAsCustodiaDeChequeRetornoLancamento _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;
    #endregion

    #region Construtor
    public TestesDoRepositorioCustodiaDeChequeRetornoLancamento(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRetornoLancamento>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Name of the addon database, passed to every IBancoDeDadosParaTeste call so the helper
        // reads and writes the same database the tests target.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }
    #endregion

    #region Métodos Públicos
    [FactAttribute]
    public void Deve_obter_lancamento_pelo_retorno()
    {
        PrepararDados();

        var listaDeLancamentos = _repositorio.ObterPor(RetornoIdParaTeste);

        // Assert.Single fails unless the seed holds exactly one row with RetornoId 111, and it
        // returns that row for the field checks below.
        var lancamento = Assert.Single(listaDeLancamentos);
        Assert.True(lancamento.Codigo > 0);
        Assert.Equal(RetornoIdParaTeste, lancamento.RetornoId);
        Assert.Equal(1, lancamento.LancamentoContabilId);
        Assert.Equal(20m, lancamento.TotalDebito);
        Assert.Equal(20m, lancamento.TotalCredito);
        Assert.Equal(new DateTime(2026, 8, 10), lancamento.DataLancamento);
    }

    [FactAttribute]
    public void Deve_remover_lancamento_informado()
    {
        PrepararDados();
        var lancamentoParaTeste = _banco.ObterPor<CustodiaDeChequeRetornoLancamento>(x => x.RetornoId == RetornoIdParaTeste, _bancoDoAddon);

        _repositorio.Remover([lancamentoParaTeste]);

        var consulta = _banco.ObterPor<CustodiaDeChequeRetornoLancamento>(x => x.RetornoId == RetornoIdParaTeste, _bancoDoAddon);
        // The lookup is by RetornoId, so this passes only if no row with RetornoId 111 remains,
        // which holds because the seed has just one.
        Assert.Null(consulta);
    }

    [FactAttribute]
    public void Deve_incluir_lancamento()
    {
        // The table is cleared without seeding, so the read by RetornoId below can only find the
        // row just included.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        var lancamento = DadosDeCustodiaDeChequeRetornoLancamentoParaTeste.ObterLancamento(113, 3, 40m, 40m);

        _repositorio.Incluir([lancamento]);

        var inclusao = _banco.ObterPor<CustodiaDeChequeRetornoLancamento>(x => x.RetornoId == lancamento.RetornoId, _bancoDoAddon);
        Assert.Equal(lancamento.LancamentoContabilId, inclusao.LancamentoContabilId);
        Assert.Equal(lancamento.TotalDebito, inclusao.TotalDebito);
        Assert.Equal(lancamento.TotalCredito, inclusao.TotalCredito);
    }

    [FactAttribute]
    public void Deve_remover_lancamentos_pelo_retorno()
    {
        PrepararDados();

        _repositorio.Remover(RetornoIdParaRemocao);

        var lancamentos = _banco.ObterTodos<CustodiaDeChequeRetornoLancamento>(_bancoDoAddon);
        // Only rows of RetornoIdParaRemocao must be gone, and other seeded rows may stay.
        Assert.DoesNotContain(lancamentos, x => x.RetornoId == RetornoIdParaRemocao);
    }
    #endregion

    #region Métodos Privados
    private void PrepararDados()
    {
        // Clearing first keeps rows left by earlier tests out, so lookups see only the seed.
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        foreach (var lancamento in DadosDeCustodiaDeChequeRetornoLancamentoParaTeste.ObterLancamentosParaTeste())
            _banco.Inserir(Tabela, lancamento, _bancoDoAddon);
    }
    #endregion
}
