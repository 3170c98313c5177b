/*
 * Integration tests for the boleto transaction line repository, looked up by boleto number.
 * SemearLinhas clears BOT1, inserts the two lines from DadosDeSboTransacaoBoletoLinhaParaTeste and
 * returns them. Each test can then build its expected object from the row that was actually
 * inserted.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TransacaoBoletos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsSboTransacaoBoletoLinha
{
    private const string TabelaDeTransacaoBoletoLinha = "BOT1";
    private readonly ITodosOsSboTransacaoBoletoLinha _todosOsSboTransacaoBoletoLinha;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Runs all migrations on each new test instance, then takes the repository and the test
    /// database from the fixture's provider.
    /// </summary>
    public TesteTodosOsSboTransacaoBoletoLinha(TesteFixture fixture)
    {
        fixture.Provider
            .GetRequiredService<IFabricaDeMigracoes>()
            .RodarTodasMigracoes();

        _todosOsSboTransacaoBoletoLinha = fixture.Provider.GetRequiredService<ITodosOsSboTransacaoBoletoLinha>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_a_linha_da_transacao_de_boleto_pelo_numero_do_boleto()
    {
        var linhasParaTeste = SemearLinhas();

        // First() is the principal line, so the expected object matches NumeroBoletoPrincipal.
        var objetoEsperado = DadosDeSboTransacaoBoletoLinhaParaTeste
            .ObterLinhaEsperada(linhasParaTeste.First());

        var objetoDoBanco = _todosOsSboTransacaoBoletoLinha
            .ObterPor(DadosDeSboTransacaoBoletoLinhaParaTeste.NumeroBoletoPrincipal);

        ValidarSboTransacaoBoletoLinha(objetoEsperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_a_linha_da_transacao_de_boleto_nao_existir()
    {
        // The returned rows are not used; seeding makes the null come from a boleto number with no
        // match, not from an empty table.
        SemearLinhas();

        var objetoDoBanco = _todosOsSboTransacaoBoletoLinha
            .ObterPor(DadosDeSboTransacaoBoletoLinhaParaTeste.NumeroBoletoInexistente);

        Assert.Null(objetoDoBanco);
    }

    private List<Dictionary<string, object?>> SemearLinhas()
    {
        var linhasParaTeste = DadosDeSboTransacaoBoletoLinhaParaTeste.ObterLinhasParaTeste();

        // Clearing before inserting stops rows from earlier tests from matching the lookup.
        _banco.LimparTabela(TabelaDeTransacaoBoletoLinha);
        linhasParaTeste.ForEach(
            linha => _banco.Inserir(TabelaDeTransacaoBoletoLinha, linha));

        return linhasParaTeste;
    }

    /// <summary>
    /// Each field is asserted on its own; a null objetoDoBanco throws at the first access.
    /// </summary>
    private void ValidarSboTransacaoBoletoLinha(
        SboTransacaoBoletoLinha objetoEsperado,
        SboTransacaoBoletoLinha objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.NumeroBoleto, objetoDoBanco.NumeroBoleto);
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Assert.Equal(objetoEsperado.BoletoId, objetoDoBanco.BoletoId);
    }
}
