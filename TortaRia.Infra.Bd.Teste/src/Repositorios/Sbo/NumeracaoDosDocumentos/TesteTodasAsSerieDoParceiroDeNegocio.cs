/*
 * Tests for ITodasAsSerieDoParceiroDeNegocio run against a real test database. Each test first
 * clears the series table and loads chosen groups of series rows. It then asks for client or
 * supplier series and compares the result with the rows expected for that side. The negative cases
 * load only the other groups and expect an empty list.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NumeracaoDosDocumentos;

/// <summary>
/// In xUnit, tests in one collection do not run in parallel. This matters here because every test
/// wipes and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsSerieDoParceiroDeNegocio
{
    /// <summary>
    /// Every seed and wipe in this class targets this one table.
    /// </summary>
    private const string TabelaDeSerie = "NNM1";
    private readonly ITodasAsSerieDoParceiroDeNegocio _todasAsSerieDoParceiroDeNegocio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TesteTodasAsSerieDoParceiroDeNegocio(TesteFixture fixture)
    {
        // xUnit builds a new instance for every test, so migrations are triggered before each
        // test. The table must exist before SemearSeries clears it.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todasAsSerieDoParceiroDeNegocio = fixture.Provider.GetRequiredService<ITodasAsSerieDoParceiroDeNegocio>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_somente_as_series_de_clientes_do_parceiro_de_negocio()
    {
        var seriesDeClientes = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeClientesParaTeste();
        var seriesDeFornecedores = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeFornecedoresParaTeste();
        var seriesDeOutroObjeto = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeOutroObjetoParaTeste();
        // Rows of all three kinds are loaded, so the result must exclude the supplier rows and the
        // other-object rows.
        SemearSeries(seriesDeClientes, seriesDeFornecedores, seriesDeOutroObjeto);

        var resultado = _todasAsSerieDoParceiroDeNegocio.ObterTodosDosClientes();

        ValidarSeries(seriesDeClientes, resultado);
    }

    [Fact]
    public void Deve_obter_lista_vazia_de_clientes_quando_so_houver_series_de_fornecedores_ou_de_outro_objeto()
    {
        var seriesDeFornecedores = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeFornecedoresParaTeste();
        var seriesDeOutroObjeto = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeOutroObjetoParaTeste();
        SemearSeries(seriesDeFornecedores, seriesDeOutroObjeto);

        var resultado = _todasAsSerieDoParceiroDeNegocio.ObterTodosDosClientes();

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_obter_somente_as_series_de_fornecedores_do_parceiro_de_negocio()
    {
        var seriesDeFornecedores = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeFornecedoresParaTeste();
        var seriesDeClientes = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeClientesParaTeste();
        var seriesDeOutroObjeto = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeOutroObjetoParaTeste();
        SemearSeries(seriesDeFornecedores, seriesDeClientes, seriesDeOutroObjeto);

        var resultado = _todasAsSerieDoParceiroDeNegocio.ObterTodosDosFornecedores();

        ValidarSeries(seriesDeFornecedores, resultado);
    }

    [Fact]
    public void Deve_obter_lista_vazia_de_fornecedores_quando_so_houver_series_de_clientes_ou_de_outro_objeto()
    {
        var seriesDeClientes = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeClientesParaTeste();
        var seriesDeOutroObjeto = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSeriesDeOutroObjetoParaTeste();
        SemearSeries(seriesDeClientes, seriesDeOutroObjeto);

        var resultado = _todasAsSerieDoParceiroDeNegocio.ObterTodosDosFornecedores();

        Assert.Empty(resultado);
    }

    private void SemearSeries(params List<Dictionary<string, object>>[] gruposDeSeries)
    {
        // Clearing first removes rows left by earlier tests in the collection. Without it, the
        // counts in ValidarSeries would include them.
        _banco.LimparTabela(TabelaDeSerie);
        // Rows are inserted group by group, in the order the arguments are given.
        gruposDeSeries.SelectMany(series => series)
            .ToList()
            .ForEach(serie => _banco.Inserir(TabelaDeSerie, serie));
    }

    private void ValidarSeries(List<Dictionary<string, object>> seriesEsperadas, List<SerieDoParceiroDeNegocio> resultado)
    {
        // Comparing counts first makes extra returned rows fail the test, including rows from
        // excluded groups. The loop alone would only detect missing rows.
        Assert.Equal(seriesEsperadas.Count, resultado.Count);
        foreach (var campos in seriesEsperadas)
        {
            var serieEsperada = DadosDeSerieDoParceiroDeNegocioParaTeste.ObterSerieEsperada(campos);
            // Single throws if no result has this Serie, or if more than one has it. Each expected
            // Serie must therefore appear exactly once in the result.
            var serieDoBanco = resultado.Single(s => s.Serie == serieEsperada.Serie);
            ValidarSerieDoParceiroDeNegocio(serieEsperada, serieDoBanco);
        }
    }

    private void ValidarSerieDoParceiroDeNegocio(SerieDoParceiroDeNegocio objetoEsperado, SerieDoParceiroDeNegocio objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Serie, objetoDoBanco.Serie);
        Assert.Equal(objetoEsperado.CodigoDoObjeto, objetoDoBanco.CodigoDoObjeto);
        Assert.Equal(objetoEsperado.Tipo, objetoDoBanco.Tipo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
    }
}
