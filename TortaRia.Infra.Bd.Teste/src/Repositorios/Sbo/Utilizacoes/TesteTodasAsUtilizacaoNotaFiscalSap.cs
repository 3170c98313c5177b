/*
 * Integration tests for the repository that reads invoice usage records from the OUSG table. For
 * each test, the constructor runs all migrations, then resolves the repository and a database
 * helper from the shared fixture's service provider. Tests that read data first clear OUSG and
 * insert three rows, then compare the results by code against the expected list. Other tests cover
 * an empty table, a company database without the SAP tables, and the LinqToDB mapping the
 * repository defines.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Utilizacoes;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Utilizacoes;

/// <summary>
/// Tests in the same xUnit collection do not run in parallel, which matters because they all clear
/// and reseed the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsUtilizacaoNotaFiscalSap
{
    private const string TabelaDeUtilizacao = "OUSG";
    /// <summary>
    /// Name of the non-public instance method looked up by reflection; if the repository method is
    /// renamed, GetMethod returns null and the mapping test fails at Invoke.
    /// </summary>
    private const string MetodoDeDefinicaoDaEstrutura = "DefinirExtrutura";
    private readonly ITodasAsUtilizacaoNotaFiscalSap _todasAsUtilizacaoNotaFiscalSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosDaEmpresa;
    /// <summary>
    /// Taken from BancoDeDadosDoAddon and used as a local company database without the OUSG table,
    /// so the repository call against it fails.
    /// </summary>
    private readonly string _bancoDeDadosSemAsTabelasDoSap;

    public TesteTodasAsUtilizacaoNotaFiscalSap(TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so migrations run before every test and
        // before any table is cleared or seeded.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todasAsUtilizacaoNotaFiscalSap = fixture.Provider.GetRequiredService<ITodasAsUtilizacaoNotaFiscalSap>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

        var dbConnectionString = fixture.Provider.GetRequiredService<IDbConnectionString>();
        _bancoDeDadosDaEmpresa = dbConnectionString.CompanyDb;
        _bancoDeDadosSemAsTabelasDoSap = dbConnectionString.BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_obter_todas_as_utilizacoes_do_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_for_informada()
    {
        SemearUtilizacoes();

        var utilizacoesEsperadas = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterUtilizacoesEsperadas();

        var utilizacoesDoBanco = _todasAsUtilizacaoNotaFiscalSap.ObterTodas(null);

        ValidarUtilizacoes(utilizacoesEsperadas, utilizacoesDoBanco);
    }

    [Fact]
    public void Deve_obter_todas_as_utilizacoes_do_banco_de_dados_da_empresa_local_informada()
    {
        SemearUtilizacoes();

        var utilizacoesEsperadas = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterUtilizacoesEsperadas();

        var empresaLocal = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        var utilizacoesDoBanco = _todasAsUtilizacaoNotaFiscalSap.ObterTodas(empresaLocal);

        ValidarUtilizacoes(utilizacoesEsperadas, utilizacoesDoBanco);
    }

    [Fact]
    public void Deve_obter_todas_as_utilizacoes_do_banco_de_dados_da_empresa_logada_quando_a_empresa_local_nao_possuir_banco_de_dados()
    {
        SemearUtilizacoes();

        var utilizacoesEsperadas = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterUtilizacoesEsperadas();

        // A local company with a null database name is expected to give the same three rows as
        // passing no company at all.
        var empresaLocal = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterEmpresaLocal(null);

        var utilizacoesDoBanco = _todasAsUtilizacaoNotaFiscalSap.ObterTodas(empresaLocal);

        ValidarUtilizacoes(utilizacoesEsperadas, utilizacoesDoBanco);
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_todas_as_utilizacoes_com_a_tabela_de_utilizacoes_vazia()
    {
        // The table is only cleared and nothing is seeded, so ObterTodas must return an empty list
        // rather than null or an exception.
        _banco.LimparTabela(TabelaDeUtilizacao);

        var utilizacoesDoBanco = _todasAsUtilizacaoNotaFiscalSap.ObterTodas(null);

        Assert.Empty(utilizacoesDoBanco);
    }

    [Fact]
    public void Deve_estourar_ao_obter_todas_as_utilizacoes_de_uma_empresa_local_cujo_banco_de_dados_nao_possui_as_tabelas_do_sap()
    {
        var empresaLocal = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

        // ThrowsAny accepts any exception type; only the message is checked, and it must name
        // OUSG.
        var erro = Assert.ThrowsAny<Exception>(() => _todasAsUtilizacaoNotaFiscalSap.ObterTodas(empresaLocal));

        Assert.Contains(TabelaDeUtilizacao, erro.Message);
    }

    [Fact]
    public void Deve_manter_o_mapeamento_por_atributos_da_utilizacao_ao_definir_a_estrutura()
    {
        var schema = new MappingSchema();
        var mappingBuilder = new FluentMappingBuilder(schema);
        var todasAsUtilizacoesDoSistema = typeof(TodasAsUtilizacaoNotaFiscalSap).GetMethod(
            MetodoDeDefinicaoDaEstrutura,
            BindingFlags.Instance | BindingFlags.NonPublic);

        // The method runs on the instance from DI, so that service must be a
        // TodasAsUtilizacaoNotaFiscalSap; Build then applies the fluent configuration to schema
        // before the descriptor is read.
        todasAsUtilizacoesDoSistema!.Invoke(_todasAsUtilizacaoNotaFiscalSap, [mappingBuilder]);
        mappingBuilder.Build();

        var descriptor = schema.GetEntityDescriptor(typeof(UtilizacaoNotaFiscalSap));

        Assert.Equal(TabelaDeUtilizacao, descriptor.TableName);
        Assert.True(ObterColuna(descriptor, nameof(UtilizacaoNotaFiscalSap.Codigo)).IsPrimaryKey);
        Assert.Equal("ID", ObterColuna(descriptor, nameof(UtilizacaoNotaFiscalSap.Codigo)).ColumnName);
        Assert.Equal("Usage", ObterColuna(descriptor, nameof(UtilizacaoNotaFiscalSap.Descricao)).ColumnName);
    }

    /// <summary>
    /// OUSG is cleared first so rows from other tests cannot change the count, then exactly indices
    /// 0 to 2 are inserted; the seed list must hold at least three entries, and any beyond the
    /// third are ignored.
    /// </summary>
    private void SemearUtilizacoes()
    {
        var utilizacoesParaTeste = DadosDeUtilizacaoNotaFiscalSapParaTeste.ObterUtilizacoesParaTeste();

        _banco.LimparTabela(TabelaDeUtilizacao);
        _banco.Inserir(TabelaDeUtilizacao, utilizacoesParaTeste[0]);
        _banco.Inserir(TabelaDeUtilizacao, utilizacoesParaTeste[1]);
        _banco.Inserir(TabelaDeUtilizacao, utilizacoesParaTeste[2]);
    }

    private static ColumnDescriptor ObterColuna(EntityDescriptor descritor, string propriedade)
    {
        // Single throws when no column maps the property or more than one does, which also fails
        // the test.
        return descritor.Columns.Single(coluna => coluna.MemberName == propriedade);
    }

    private void ValidarUtilizacoes(
        List<UtilizacaoNotaFiscalSap> utilizacoesEsperadas,
        List<UtilizacaoNotaFiscalSap> utilizacoesDoBanco)
    {
        // Counts are compared first because the per-code lookup below would not notice extra rows
        // in the result.
        Assert.Equal(utilizacoesEsperadas.Count, utilizacoesDoBanco.Count);

        // Matching by Codigo rather than by position means the repository's order does not matter;
        // First throws if an expected code is missing.
        foreach (var utilizacaoEsperada in utilizacoesEsperadas)
            ValidarUtilizacaoNotaFiscalSap(utilizacaoEsperada, utilizacoesDoBanco.First(utilizacao => utilizacao.Codigo == utilizacaoEsperada.Codigo));
    }

    private void ValidarUtilizacaoNotaFiscalSap(UtilizacaoNotaFiscalSap objetoEsperado, UtilizacaoNotaFiscalSap objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
    }
}
