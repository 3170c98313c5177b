/*
 * Integration tests for the municipality repository against the OCNT table, set up the same way as
 * the state tests. The constructor migrates, then resolves the repository, the test-database
 * helper and the company database name. Each test replaces OCNT with the three seed rows: two in
 * SP and one in RJ. The tests then query by state only, by state plus partial name, or with no
 * filter, each with and without an explicit database name. Expected municipalities are rebuilt
 * from the inserted dictionaries and matched to results by Codigo.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Municipios;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Municipios;

[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboMunicipio
{
    private const string TabelaMunicipio = "OCNT";

    private readonly ITodoOsSboMunicipio _todoOsSboMunicipio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDados;

    public TestesTodosOsSboMunicipio(TesteFixture fixture)
    {
        // Aplica todas as migrações — sem isso a tabela OCNT não existe no SQL Server e o SELECT quebra.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todoOsSboMunicipio = fixture.Provider.GetRequiredService<ITodoOsSboMunicipio>()
                              ?? throw new Exception("Serviço ITodoOsSboMunicipio não encontrado");
        _banco              = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                              ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        // Passed as the last argument of ObterPor and to ObterTodosPor to exercise the overloads
        // that target a named database; the other tests pass null or use the overload without it.
        _bancoDeDados       = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
                              ?? throw new Exception("CompanyDb não configurado");
    }

    // --- Filtro por UF ---------------------------------------------------------

    [Fact]
    public void Deve_ser_possivel_obter_municipios_por_uf()
    {
        var municipios = SemearMunicipios();

        // The two-argument ObterPor takes the state and the database; for SP it should return Sao
        // Paulo and Campinas, codes 1001 and 1002.
        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", null);

        Assert.Equal(DadosDeSboMunicipioParaTeste.QuantidadeDeMunicipiosDeSp, obtidos.Count);
        // The Where keeps only SP rows, so RJ row 1003 is never looked for; with the count of 2
        // checked above, this shows it was left out of the result.
        ValidarResultadoContraLinhas(obtidos, municipios.Where(m => (string)m["State"] == "SP"));
    }

    [Fact]
    public void Deve_ser_possivel_obter_municipios_por_uf_informando_o_banco_de_dados()
    {
        var municipios = SemearMunicipios();

        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", _bancoDeDados);

        Assert.Equal(DadosDeSboMunicipioParaTeste.QuantidadeDeMunicipiosDeSp, obtidos.Count);
        ValidarResultadoContraLinhas(obtidos, municipios.Where(m => (string)m["State"] == "SP"));
    }

    // --- Sem filtro algum ------------------------------------------------------

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_municipios()
    {
        var municipios = SemearMunicipios();

        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterTodosPor();

        Assert.Equal(municipios.Count, obtidos.Count);
        ValidarResultadoContraLinhas(obtidos, municipios);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_municipios_informando_o_banco_de_dados()
    {
        var municipios = SemearMunicipios();

        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterTodosPor(_bancoDeDados);

        Assert.Equal(municipios.Count, obtidos.Count);
        ValidarResultadoContraLinhas(obtidos, municipios);
    }

    // --- Filtro por UF + nome parcial ------------------------------------------

    [Fact]
    public void Deve_ser_possivel_obter_municipios_por_uf_e_nome()
    {
        var municipios = SemearMunicipios();

        // With state SP and fragment Camp, only Campinas (1002) qualifies: Sao Paulo does not
        // match Camp, and Rio de Janeiro belongs to RJ.
        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", DadosDeSboMunicipioParaTeste.TrechoDoNomeParaFiltro, null);

        Assert.Single(obtidos);
        var esperado = municipios.Single(m => (int)m["AbsId"] == DadosDeSboMunicipioParaTeste.CodigoDeCampinas);
        ValidarMunicipio(ObterMunicipioEsperado(esperado), obtidos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_municipios_por_uf_e_nome_informando_o_banco_de_dados()
    {
        var municipios = SemearMunicipios();

        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", DadosDeSboMunicipioParaTeste.TrechoDoNomeParaFiltro, _bancoDeDados);

        Assert.Single(obtidos);
        var esperado = municipios.Single(m => (int)m["AbsId"] == DadosDeSboMunicipioParaTeste.CodigoDeCampinas);
        ValidarMunicipio(ObterMunicipioEsperado(esperado), obtidos.First());
    }

    [Fact]
    public void Deve_obter_todos_os_municipios_da_uf_quando_o_nome_nao_for_informado()
    {
        SemearMunicipios();

        // A null name must not filter anything, so both SP rows come back, 2 in total.
        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", null, null);

        Assert.Equal(DadosDeSboMunicipioParaTeste.QuantidadeDeMunicipiosDeSp, obtidos.Count);
    }

    [Fact]
    public void Nao_deve_obter_municipio_de_outra_uf_ao_filtrar_por_nome()
    {
        SemearMunicipios();

        // Rio matches only Rio de Janeiro, which is in RJ, so an empty result shows the name
        // filter is applied together with the state filter and not in place of it.
        List<SboMunicipio> obtidos = _todoOsSboMunicipio.ObterPor("SP", DadosDeSboMunicipioParaTeste.TrechoDoNomeSemCorrespondenciaNaUf, null);

        Assert.Empty(obtidos);
    }

    // --- Semeadura -------------------------------------------------------------

    private List<Dictionary<string, object>> SemearMunicipios()
    {
        var municipios = DadosDeSboMunicipioParaTeste.ObterMunicipiosParaTeste();
        // Clearing before inserting keeps the counts exact; the returned list is the same instance
        // the tests then use to build expected values.
        _banco.LimparTabela(TabelaMunicipio);
        municipios.ForEach(municipio => _banco.Inserir(TabelaMunicipio, municipio));
        return municipios;
    }

    // --- Auxiliares de validação -----------------------------------------------

    private void ValidarResultadoContraLinhas(List<SboMunicipio> resultado, IEnumerable<Dictionary<string, object>> linhasEsperadas)
    {
        foreach (var linha in linhasEsperadas)
        {
            var esperado = ObterMunicipioEsperado(linha);
            // Single fails if the code is missing or appears twice; extra result rows with no
            // expected counterpart are caught only by the callers' count checks.
            var encontrado = resultado.Single(m => m.Codigo == esperado.Codigo);

            ValidarMunicipio(esperado, encontrado);
        }
    }

    private static SboMunicipio ObterMunicipioEsperado(Dictionary<string, object> municipioParaTeste)
    {
        return new SboMunicipio
        {
            Codigo     = (int)municipioParaTeste["AbsId"],
            CodigoUf   = municipioParaTeste["State"].ToString(),
            CodigoPais = municipioParaTeste["Country"].ToString(),
            Nome       = municipioParaTeste["Name"].ToString(),
            CodeIbge   = municipioParaTeste["IbgeCode"].ToString(),
        };
    }

    private void ValidarMunicipio(SboMunicipio municipioEsperado, SboMunicipio resultado)
    {
        Assert.Equal(municipioEsperado.Codigo,     resultado.Codigo);
        Assert.Equal(municipioEsperado.CodigoUf,   resultado.CodigoUf);
        Assert.Equal(municipioEsperado.CodigoPais, resultado.CodigoPais);
        Assert.Equal(municipioEsperado.Nome,       resultado.Nome);
        Assert.Equal(municipioEsperado.CodeIbge,   resultado.CodeIbge);
    }
}
