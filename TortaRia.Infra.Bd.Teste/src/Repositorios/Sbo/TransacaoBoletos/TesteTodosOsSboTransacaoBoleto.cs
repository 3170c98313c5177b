/*
 * Integration tests for the boleto transaction repository against a migrated test database. Each
 * test clears OBOT, inserts rows from DadosDeSboTransacaoBoletoParaTeste and queries by
 * transaction id. It then compares the result field by field with an object rebuilt from the same
 * row.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TransacaoBoletos;

/// <summary>
/// xUnit runs tests in the same collection one at a time with the shared TesteFixture. That matters
/// here because each test clears and refills shared tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsSboTransacaoBoleto
{
    private const string TabelaDeTransacaoBoleto = "OBOT";
    private readonly ITodosOsSboTransacaoBoleto _todosOsSboTransacaoBoleto;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// xUnit creates a new instance for each test, so all migrations run before every test and must
    /// be able to run again.
    /// </summary>
    public TesteTodosOsSboTransacaoBoleto(TesteFixture fixture)
    {
        fixture.Provider
            .GetRequiredService<IFabricaDeMigracoes>()
            .RodarTodasMigracoes();

        _todosOsSboTransacaoBoleto = fixture.Provider.GetRequiredService<ITodosOsSboTransacaoBoleto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_a_transacao_de_boleto_pelo_numero_da_transacao()
    {
        var transacoesParaTeste = DadosDeSboTransacaoBoletoParaTeste.ObterTransacoesParaTeste();
        SemearTransacoes(transacoesParaTeste);

        // First() is the principal transaction, matching the id queried below.
        var objetoEsperado = DadosDeSboTransacaoBoletoParaTeste.ObterTransacaoEsperada(transacoesParaTeste.First());

        var objetoDoBanco = _todosOsSboTransacaoBoleto.ObterPor(DadosDeSboTransacaoBoletoParaTeste.TransacaoIdPrincipal);

        ValidarSboTransacaoBoleto(objetoEsperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_obter_a_transacao_de_boleto_sem_datas_quando_nao_estiverem_preenchidas()
    {
        var transacaoParaTeste = DadosDeSboTransacaoBoletoParaTeste.ObterTransacaoSemDatas();
        SemearTransacoes([transacaoParaTeste]);

        var objetoEsperado = DadosDeSboTransacaoBoletoParaTeste.ObterTransacaoEsperada(transacaoParaTeste);

        var objetoDoBanco = _todosOsSboTransacaoBoleto.ObterPor(DadosDeSboTransacaoBoletoParaTeste.TransacaoIdPrincipal);

        ValidarSboTransacaoBoleto(objetoEsperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_a_transacao_de_boleto_nao_existir()
    {
        // Seeding first makes the null come from an id with no match, not from an empty table.
        SemearTransacoes(DadosDeSboTransacaoBoletoParaTeste.ObterTransacoesParaTeste());

        var objetoDoBanco = _todosOsSboTransacaoBoleto.ObterPor(DadosDeSboTransacaoBoletoParaTeste.TransacaoIdInexistente);

        Assert.Null(objetoDoBanco);
    }

    private void SemearTransacoes(List<Dictionary<string, object?>> transacoesParaTeste)
    {
        // Clearing first removes rows left by earlier tests, so ObterPor sees only this test's
        // rows.
        _banco.LimparTabela(TabelaDeTransacaoBoleto);
        transacoesParaTeste.ForEach(
            transacao => _banco.Inserir(TabelaDeTransacaoBoleto, transacao));
    }

    /// <summary>
    /// Each field is asserted on its own, so a failure names the field; a null objetoDoBanco throws
    /// at the first access, before any assertion.
    /// </summary>
    private void ValidarSboTransacaoBoleto(
        SboTransacaoBoleto objetoEsperado,
        SboTransacaoBoleto objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Assert.Equal(objetoEsperado.TransacaoLcmId, objetoDoBanco.TransacaoLcmId);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataTransacao, objetoDoBanco.DataTransacao);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
    }
}
