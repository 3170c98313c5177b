/*
 * Integration tests for the repository of links between e-mail templates and companies, run
 * against the add-on database. Each test first resets the table through the test database helper.
 * It either empties the table (Limpar) or empties it and inserts three known links (Preparar),
 * because the table is shared and keeps rows between tests. Expected values are read back through
 * the same helper rather than the repository, so each check does not depend on the code under
 * test. The mapping test builds a fresh mapping schema and inspects it without touching the table.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails;

/// <summary>
/// Placing the class in this xUnit collection gives it the shared TesteFixture and keeps it from
/// running in parallel with the other classes of the collection, which use the same database.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsTemplateEmailVinculoEmpresa
{
    /// <summary>
    /// Table name used for direct inserts and for clearing, and checked as the mapped table name in
    /// Deve_ser_possivel_mapear_estrutura.
    /// </summary>
    private const string Tabela = "IV_IB_TemplateEmailVinculoEmpresa";

    private readonly ITodosOsTemplateEmailVinculoEmpresa _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Name of the add-on database, passed to every helper call so that reads, inserts and clears
    /// all target that database.
    /// </summary>
    private readonly string _bancoDoAddon;

    /// <summary>
    /// Resolves the repository, the helper and the database name from the fixture's service
    /// provider. GetRequiredService throws if any of them is not registered.
    /// </summary>
    public TestesDeTodosOsTemplateEmailVinculoEmpresa(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsTemplateEmailVinculoEmpresa>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_vinculos_por_empresa()
    {
        Preparar();

        // Company 10 owns two of the three rows Preparar inserts, for templates 1 and 2.
        var vinculos = _repositorio.ObterPor(10);

        Assert.Equal(2, vinculos.Count);
    }

    [Fact]
    public void Deve_obter_vinculo_por_empresa_e_template()
    {
        Preparar();

        // Reads the row straight from the table so the repository result can be compared with it,
        // Codigo included.
        var doBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.EmpresaId == 20 && x.TemplateId == 1,
            _bancoDoAddon
        );

        var pelaConsulta = _repositorio.ObterPor(20, 1);

        // Confirms the helper found the company-20 row before the field comparison.
        Assert.Equal("Empresa vinte", doBanco.EmpresaNome);
        ValidarTemplateEmailVinculoEmpresa(doBanco, pelaConsulta);
    }

    [Fact]
    public void Deve_obter_todos_os_vinculos()
    {
        Preparar();

        var vinculos = _repositorio.ObterTodos();

        // Expects all three rows Preparar inserts.
        Assert.Equal(3, vinculos.Count);
    }

    [Fact]
    public void Deve_obter_vinculos_pelo_template()
    {
        Preparar();

        // Template 1 is linked to companies 10 and 20.
        var vinculos = _repositorio.ObterTodosPor(1);

        Assert.Equal(2, vinculos.Count);
    }

    [Fact]
    public void Deve_obter_vinculos_pela_lista_de_empresas()
    {
        Preparar();

        // Every seeded row belongs to company 10 or 20, so all three come back.
        var vinculos = _repositorio.ObterTodosPor([10, 20]);

        Assert.Equal(3, vinculos.Count);
    }

    [Fact]
    public void Deve_adicionar_vinculo()
    {
        // Only an empty table is needed here, because the repository itself creates the row.
        Limpar();

        var vinculo = DadosDeTemplateEmailVinculoEmpresaParaTeste.ObterTemplateEmailVinculoEmpresa(
            9,
            90,
            "Empresa noventa"
        );

        _repositorio.Adicionar([vinculo]);

        var doBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(x => x.EmpresaId == 90, _bancoDoAddon);

        // The saved row must get a positive Codigo. The other fields are then compared without
        // Codigo, since the in-memory object's Codigo is not checked.
        Assert.True(doBanco.Codigo > 0);
        ValidarTemplateEmailVinculoEmpresaIgnorandoCodigo(vinculo, doBanco);
    }

    [Fact]
    public void Deve_atualizar_vinculo()
    {
        Limpar();

        // Inserts through the helper so this test does not depend on Adicionar, then reads the row
        // back to get its stored Codigo.
        _banco.Inserir(
            Tabela,
            DadosDeTemplateEmailVinculoEmpresaParaTeste.ObterTemplateEmailVinculoEmpresaParaInsercao(
                9,
                90,
                "Empresa noventa"
            ),
            _bancoDoAddon
        );

        var vinculoDoBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(x => x.EmpresaId == 90, _bancoDoAddon);

        vinculoDoBanco.EmpresaNome = "Empresa atualizada";

        _repositorio.Atualizar([vinculoDoBanco]);

        // Looking the row up by Codigo shows the same row was changed rather than a new one added.
        var doBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.Codigo == vinculoDoBanco.Codigo,
            _bancoDoAddon
        );

        Assert.Equal("Empresa atualizada", doBanco.EmpresaNome);
    }

    [Fact]
    public void Deve_remover_vinculo_informado()
    {
        Preparar();

        var vinculoParaRemover = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.EmpresaId == 20 && x.TemplateId == 1,
            _bancoDoAddon
        );

        _repositorio.RemoverPor(vinculoParaRemover);

        var doBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.Codigo == vinculoParaRemover.Codigo,
            _bancoDoAddon
        );

        Assert.Null(doBanco);
    }

    [Fact]
    public void Deve_remover_vinculos_pelos_codigos()
    {
        Preparar();

        var vinculoParaRemover = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.EmpresaId == 10 && x.TemplateId == 2,
            _bancoDoAddon
        );

        // Uses the overload that removes by a list of codes, here with a single code.
        _repositorio.RemoverPor([vinculoParaRemover.Codigo]);

        var doBanco = _banco.ObterPor<TemplateEmailVinculoEmpresa>(
            x => x.Codigo == vinculoParaRemover.Codigo,
            _bancoDoAddon
        );

        Assert.Null(doBanco);
    }

    [Fact]
    public void Deve_remover_vinculos_pelo_template()
    {
        Preparar();

        // Removes by template id: both template-1 rows go and the single template-2 row stays.
        _repositorio.RemoverPor(1);

        var vinculosDoTemplatePrincipal = _banco
            .ObterTodos<TemplateEmailVinculoEmpresa>(_bancoDoAddon)
            .Where(x => x.TemplateId == 1)
            .ToList();

        var vinculosDoOutroTemplate = _banco
            .ObterTodos<TemplateEmailVinculoEmpresa>(_bancoDoAddon)
            .Where(x => x.TemplateId == 2)
            .ToList();

        Assert.Empty(vinculosDoTemplatePrincipal);
        Assert.Single(vinculosDoOutroTemplate);
    }

    [Fact]
    public void Deve_ser_possivel_mapear_estrutura()
    {
        var mappingSchema = new MappingSchema();
        var builder = new FluentMappingBuilder(mappingSchema);

        // Calls the non-public DefinirExtrutura by reflection on the resolved repository, so that
        // instance must be of this concrete type. If the method is renamed, GetMethod returns null
        // and the null-forgiving Invoke throws.
        typeof(TodosOsTemplateEmailVinculoEmpresa)
            .GetMethod("DefinirExtrutura", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .Invoke(_repositorio, [builder]);
        // Build applies the builder's configuration to mappingSchema before the entity descriptor
        // is read.
        builder.Build();

        var descritor = mappingSchema.GetEntityDescriptor(typeof(TemplateEmailVinculoEmpresa));

        Assert.Equal(Tabela, descritor.TableName);
        Assert.True(descritor.Columns.Single(x => x.MemberName == nameof(TemplateEmailVinculoEmpresa.Codigo)).IsPrimaryKey);
    }

    /// <summary>
    /// Full comparison, Codigo included, used when both objects come from stored rows.
    /// </summary>
    private static void ValidarTemplateEmailVinculoEmpresa(
        TemplateEmailVinculoEmpresa esperado,
        TemplateEmailVinculoEmpresa doBanco
    )
    {
        Assert.Equal(esperado.Codigo, doBanco.Codigo);
        ValidarTemplateEmailVinculoEmpresaIgnorandoCodigo(esperado, doBanco);
    }

    private static void ValidarTemplateEmailVinculoEmpresaIgnorandoCodigo(
        TemplateEmailVinculoEmpresa esperado,
        TemplateEmailVinculoEmpresa doBanco
    )
    {
        Assert.Equal(esperado.EmpresaId, doBanco.EmpresaId);
        Assert.Equal(esperado.EmpresaNome, doBanco.EmpresaNome);
        Assert.Equal(esperado.TemplateId, doBanco.TemplateId);
    }

    /// <summary>
    /// Leaves exactly three rows: template 1 with companies 10 and 20, and template 2 with company
    /// 10. The count assertions in the tests above depend on this set.
    /// </summary>
    private void Preparar()
    {
        Limpar();

        _banco.Inserir(
            Tabela,
            [
                DadosDeTemplateEmailVinculoEmpresaParaTeste.ObterTemplateEmailVinculoEmpresaParaInsercao(
                    1,
                    10,
                    "Empresa dez"
                ),
                DadosDeTemplateEmailVinculoEmpresaParaTeste.ObterTemplateEmailVinculoEmpresaParaInsercao(
                    1,
                    20,
                    "Empresa vinte"
                ),
                DadosDeTemplateEmailVinculoEmpresaParaTeste.ObterTemplateEmailVinculoEmpresaParaInsercao(
                    2,
                    10,
                    "Empresa dez"
                )
            ],
            _bancoDoAddon
        );
    }

    /// <summary>
    /// Empties the table in the add-on database.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
