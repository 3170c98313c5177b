/*
 * Runs the nota fiscal sequence repository against a real test database. Each test clears and
 * reseeds the NFN1 table through IBancoDeDadosParaTeste, and also ONFM when the lookup by document
 * model code matters. It then calls one repository query and checks the result against the seeded
 * rows or literal values. The constructor runs all migrations before resolving the repository, the
 * database helper and the company database name from the fixture's provider. ObterTodasPor is
 * checked for matching by model id or by model code, for leaving out sequence 1, and for giving
 * the same result with or without an EmpresaLocal.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.SequenciaDocumento;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.SequenciasDeDocumento;

/// <summary>
/// The xUnit collection groups this class with the other classes of the same name, so they share
/// the fixture and do not run in parallel against the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioSequenciaNotaFiscal
{
    private readonly MeldeVel.Dominio.Sbo.SequenciaDocumento.ITodosOsSboSequenciaNotaFiscal _todosOsSboSequenciaNotaFiscal;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDados;

    // Código e valores que não existem no conjunto de teste, usados nos cenários de busca sem resultado
    private const int CodigoSequenciaInexistente = 9999;
    /// <summary>
    /// These values match nothing. In ObterTodasPor they let one criterion be switched off, so only
    /// the other one can select rows.
    /// </summary>
    private const string ModeloIdInexistente = "00";
    private const string CodigoModeloInexistente = "XXX";

    public TestesDoRepositorioSequenciaNotaFiscal(TesteFixture fixture)
    {
        // Migrations run before any service is used, so NFN1 and ONFM exist before a test clears
        // or seeds them.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsSboSequenciaNotaFiscal = fixture.Provider.GetRequiredService<ITodosOsSboSequenciaNotaFiscal>()
                                              ?? throw new Exception("Serviço ITodosOsSboSequenciaNotaFiscal não encontrado");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                                 ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");

        // The CompanyDb name is kept only to build an EmpresaLocal that points at this same
        // database.
        _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
                        ?? throw new Exception("CompanyDb não configurado");
    }

    /// <remarks>
    /// Insere as sequências de nota fiscal e devolve as linhas inseridas para comparação nos testes.
    /// </remarks>
    private List<Dictionary<string, object>> SemearSequencias()
    {
        var sequencias = DadosDeSequenciaNotaFiscalParaTeste.ObterSequenciasNotaFiscalParaTeste();

        // Clearing before inserting stops rows left by earlier tests from changing counts. The
        // inserted list is returned so tests can compare against the seeded values.
        _banco.LimparTabela("NFN1");
        _banco.Inserir("NFN1", sequencias);

        return sequencias;
    }

    /// <remarks>
    /// Insere os modelos de documento fiscal necessários para validar a regra de cancelamento.
    /// </remarks>
    private void SemearModelosDeDocumento()
    {
        // ObterTodasPor looks up the document model code in ONFM. Without these rows "MAN" matches
        // nothing, as one of the tests shows.
        _banco.LimparTabela("ONFM");
        _banco.Inserir("ONFM", DadosDeSequenciaNotaFiscalParaTeste.ObterModelosDeDocumentoParaTeste());
    }

    /// <summary>
    /// Extrai os códigos das sequências e os devolve em ordem crescente. Usado para comparar
    /// o resultado das consultas com a lista esperada sem depender da ordem em que o banco
    /// retornou os registros.
    /// </summary>
    private static List<int> ObterCodigos(IEnumerable<SboSequenciaNotaFiscal> sequencias)
        => sequencias.Select(s => s.Codigo)
                     .OrderBy(c => c)
                     .ToList();

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_sequencias_incluindo_a_de_cancelamento()
    {
        var inseridas = SemearSequencias();

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodas();

        // ObterTodas must return every seeded row, including code 1, which ObterTodasPor leaves
        // out.
        Assert.Equal(inseridas.Count, sequencias.Count);
        Assert.Contains(sequencias, s => s.Codigo == 1);
    }

    [Fact]
    public void Deve_retornar_lista_vazia_ao_obter_todas_quando_nao_ha_sequencias()
    {
        // Nothing is seeded after clearing, so the query must give an empty collection.
        _banco.LimparTabela("NFN1");

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodas();

        Assert.Empty(sequencias);
    }

    [Fact]
    public void Deve_ser_possivel_obter_sequencias_pelo_modelo()
    {
        SemearSequencias();

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterPor("39");

        // Model "39" matches codes 1, 2 and 3 here. Unlike ObterTodasPor, ObterPor(string) keeps
        // sequence 1.
        Assert.Equal(new List<int> { 1, 2, 3 }, ObterCodigos(sequencias));
        Assert.All(sequencias, s => Assert.Equal("39", s.ModeloId));
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_modelo_nao_possui_sequencias()
    {
        SemearSequencias();

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterPor(ModeloIdInexistente);

        Assert.Empty(sequencias);
    }

    [Fact]
    public void Deve_ser_possivel_obter_sequencia_pelo_codigo()
    {
        // The expected name comes from the seeded row with SeqCode 3, while the model and branch
        // are checked as literals.
        var esperada = SemearSequencias().Single(s => (int)s["SeqCode"] == 3);

        var sequencia = _todosOsSboSequenciaNotaFiscal.ObterPor(3);

        Assert.NotNull(sequencia);
        Assert.Equal(3, sequencia.Codigo);
        Assert.Equal((string)esperada["SeqName"], sequencia.Nome);
        Assert.Equal("39", sequencia.ModeloId);
        Assert.Equal(2, sequencia.FilialId);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_codigo_da_sequencia_nao_existir()
    {
        SemearSequencias();

        var sequencia = _todosOsSboSequenciaNotaFiscal.ObterPor(CodigoSequenciaInexistente);

        Assert.Null(sequencia);
    }

    [Fact]
    public void Deve_obter_todas_as_sequencias_do_modelo_desconsiderando_a_de_cancelamento()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // "XXX" matches no ONFM code, so only model id "39" selects rows. Code 1 also has model 39
        // but is expected to be left out, giving 2 and 3.
        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor("39", CodigoModeloInexistente, null);

        Assert.Equal(new List<int> { 2, 3 }, ObterCodigos(sequencias));
    }

    [Fact]
    public void Deve_obter_todas_as_sequencias_pelo_codigo_do_modelo_de_documento()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // Model id "00" matches nothing, so sequence 5 can only come through the "MAN" code in
        // ONFM.
        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor(ModeloIdInexistente, "MAN", null);

        var sequencia = Assert.Single(sequencias);
        Assert.Equal(5, sequencia.Codigo);
    }

    [Fact]
    public void Deve_obter_todas_as_sequencias_pelo_modelo_ou_pelo_codigo_do_modelo_de_documento()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // With both criteria in use the result is their union: 2 and 3 by model id, plus 5 by
        // model code.
        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor("39", "MAN", null);

        Assert.Equal(new List<int> { 2, 3, 5 }, ObterCodigos(sequencias));
    }

    [Fact]
    public void Nao_deve_obter_sequencia_pelo_codigo_do_modelo_quando_modelo_de_documento_nao_existir()
    {
        SemearSequencias();
        // ONFM is emptied instead of seeded, so "MAN" cannot resolve and the result is empty even
        // though NFN1 holds sequence 5.
        _banco.LimparTabela("ONFM");

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor(ModeloIdInexistente, "MAN", null);

        Assert.Empty(sequencias);
    }

    [Fact]
    public void Deve_preencher_os_campos_da_sequencia_ao_obter_todas_pelo_modelo()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // Model "46" selects only code 4. Every mapped field is checked, not just the code.
        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor("46", CodigoModeloInexistente, null);

        var sequencia = Assert.Single(sequencias);
        Assert.Equal(4, sequencia.Codigo);
        Assert.Equal("NFS-e", sequencia.Nome);
        Assert.Equal("46", sequencia.ModeloId);
        Assert.Equal(1, sequencia.FilialId);
    }

    [Fact]
    public void Deve_obter_todas_as_sequencias_do_modelo_informando_a_EmpresaLocal()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // The EmpresaLocal names the same database the repository already uses, so the expected
        // codes match the null case.
        var empresaLocal = new EmpresaLocal
        {
            BancoDeDados = _bancoDeDados
        };

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor("39", CodigoModeloInexistente, empresaLocal);

        Assert.Equal(new List<int> { 2, 3 }, ObterCodigos(sequencias));
    }

    [Fact]
    public void Deve_obter_todas_as_sequencias_do_modelo_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        SemearSequencias();
        SemearModelosDeDocumento();

        // An EmpresaLocal with BancoDeDados left unset must still give codes 2 and 3, the same as
        // passing null.
        var empresaLocal = new EmpresaLocal();

        var sequencias = _todosOsSboSequenciaNotaFiscal.ObterTodasPor("39", CodigoModeloInexistente, empresaLocal);

        Assert.Equal(new List<int> { 2, 3 }, ObterCodigos(sequencias));
    }
}
