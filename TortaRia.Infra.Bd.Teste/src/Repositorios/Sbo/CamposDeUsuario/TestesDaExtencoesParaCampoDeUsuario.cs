/*
 * Tests the ComCamposDeUsuarios extension and its private helpers against a real test database.
 * The constructor runs every migration and resolves the services each test needs. The database
 * tests clear and seed the OCRD table, build Parceiro records, open a connection for the logged-in
 * company, call the extension and check the user-field values copied onto each record. Private
 * members are reached by reflection. The private static _templateDeString field is swapped for a
 * Moq mock and put back in a finally block so later tests see the original.
 */
using Flurl.Util;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using LinqToDB;
using LinqToDB.Data;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using System.Reflection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

/// <summary>
/// Classes in the same xUnit collection share the fixture and never run in parallel, which matters
/// because these tests clear OCRD and overwrite a static field.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDaExtencoesParaCampoDeUsuario
{
    /// <summary>
    /// Source table passed explicitly to ComCamposDeUsuarios and used for seeding rows.
    /// </summary>
    private const string TabelaOcrd = "OCRD";
    /// <summary>
    /// Key column that ties each OCRD row to a Parceiro record in the generated WHERE clause.
    /// </summary>
    private const string ColunaCardCode = "CardCode";
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IDataConnectionFactory _fabricaDeConexao;
    private readonly ITodasAsTemplateDeString _templateDeString;
    private readonly IEmpresaLogada _empresaLogada;

    public TestesDaExtencoesParaCampoDeUsuario(TesteFixture fixture)
    {
        // xUnit builds a new instance for every test, so the migrations run before each test and
        // the OCRD table exists before any seeding or querying.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
        _templateDeString = fixture.Provider.GetRequiredService<ITodasAsTemplateDeString>();
        _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    }

    [Fact]
    public void Deve_preencher_o_campo_de_usuario_dos_registros_a_partir_da_tabela_informada()
    {
        // Clearing first leaves only the rows seeded here, so each Single lookup below finds
        // exactly one match.
        _banco.LimparTabela(TabelaOcrd);
        _banco.Inserir(TabelaOcrd, DadosDeParceiroComCampoDeUsuarioParaTeste.ObterLinhaOcrd("F000001", "U_IB_Sexo", "M"));
        _banco.Inserir(TabelaOcrd, DadosDeParceiroComCampoDeUsuarioParaTeste.ObterLinhaOcrd("F000002", "U_IB_Sexo", "F"));
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001"), DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000002") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // Traced example: key CardCode and field U_IB_Sexo are read from OCRD, so F000001 should
        // get "M" and F000002 should get "F", each from its own row and not from list order.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], ["U_IB_Sexo"], _templateDeString, TabelaOcrd);

        Assert.Equal(2, resultado.Count);
        var primeiro = resultado.Single(r => r.Codigo == "F000001");
        var segundo = resultado.Single(r => r.Codigo == "F000002");
        Assert.Equal("M", primeiro.CamposDeUsuario["U_IB_Sexo"]);
        Assert.Equal("F", segundo.CamposDeUsuario["U_IB_Sexo"]);
    }

    [Fact]
    public void Deve_usar_o_nome_da_tabela_do_mapeamento_quando_nenhuma_tabela_for_informada()
    {
        _banco.LimparTabela(TabelaOcrd);
        _banco.Inserir(TabelaOcrd, DadosDeParceiroComCampoDeUsuarioParaTeste.ObterLinhaOcrd("F000001", "U_IB_Sexo", "M"));
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // With no table argument the extension falls back to the table name from the Parceiro
        // mapping, and this test expects that name to resolve to OCRD, where the row was seeded.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], ["U_IB_Sexo"], _templateDeString);

        Assert.Single(resultado);
        Assert.Equal("M", resultado.First().CamposDeUsuario["U_IB_Sexo"]);
    }

    [Fact]
    public void Deve_retornar_a_propria_lista_quando_nenhum_campo_de_usuario_for_informado()
    {
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // Assert.Same checks that an empty field list returns the same list instance, not a copy,
        // so nothing is queried or changed.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], [], _templateDeString, TabelaOcrd);

        Assert.Same(registros, resultado);
    }

    [Fact]
    public void Deve_retornar_a_propria_lista_quando_os_campos_de_usuario_forem_nulos()
    {
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // A null field list is expected to behave like an empty one and hand back the input
        // instance.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], null, _templateDeString, TabelaOcrd);

        Assert.Same(registros, resultado);
    }

    [Fact]
    public void Deve_retornar_a_lista_vazia_quando_nenhum_registro_for_informado()
    {
        var registros = new List<Parceiro>();

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // No rows are seeded here; with no records there is nothing to look up, and an empty
        // result is expected.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], ["U_IB_Sexo"], _templateDeString, TabelaOcrd);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_a_lista_de_registros_for_nula()
    {
        List<Parceiro>? registros = null;

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // Extension methods can be called on a null reference, so this checks that a null list
        // comes back as null rather than throwing.
        var resultado = registros.ComCamposDeUsuarios(db, [ColunaCardCode], ["U_IB_Sexo"], _templateDeString, TabelaOcrd);

        Assert.Null(resultado);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_a_template_de_string_nao_for_informada()
    {
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);

        // The null-forgiving operator only silences the compiler; at run time the extension is
        // expected to reject the missing template with ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() =>
            registros.ComCamposDeUsuarios(db, [ColunaCardCode], ["U_IB_Sexo"], null!, TabelaOcrd));
    }

    [Fact]
    public void Deve_envolver_o_nome_do_objeto_entre_aspas_duplas()
    {
        var resultado = InvocarQuotedObject(ColunaCardCode);

        Assert.Equal("\"CardCode\"", resultado);
    }

    [Fact]
    public void Deve_envolver_o_valor_entre_aspas_simples()
    {
        var resultado = InvocarQuotedValue("F000001");

        Assert.Equal("'F000001'", resultado);
    }

    [Fact]
    public void Deve_montar_a_clausula_where_com_os_valores_da_chave_de_cada_registro()
    {
        var registros = new List<Parceiro> { DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001"), DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000002") };

        using var db = _fabricaDeConexao.Crie(_empresaLogada.CompanyDb);
        var entityDescriptor = db.MappingSchema.GetEntityDescriptor(typeof(Parceiro));

        // Expected result for two records: the column quoted by QuotedObject, then IN, then each
        // key value quoted by QuotedValue, joined with a comma and space in list order.
        var resultado = InvocarObterClausulaWhere(registros, [ColunaCardCode], entityDescriptor);

        Assert.Equal("\"CardCode\" IN ('F000001', 'F000002')", resultado);
    }

    [Fact]
    public void Deve_obter_o_valor_da_propriedade_quando_o_campo_informado_corresponde_a_uma_propriedade_existente()
    {
        var parceiro = DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001");

        // Reads a property by its name through reflection on the generic type argument.
        var valor = parceiro.ObterValordAPropriedade<Parceiro>("Codigo");

        Assert.Equal("F000001", valor);
    }

    [Fact]
    public void Deve_obter_o_valor_nulo_da_propriedade_quando_propriedade_inexistente()
    {
        // A fresh Parceiro has Codigo unset, so the value read back is expected to be null.
        var parceiro = new Parceiro();

        var valor = parceiro.ObterValordAPropriedade<Parceiro>("Codigo");

        Assert.Equal(null, valor);
    }

    [Fact]
    public void Deve_obter_o_valor_da_propriedade_por_meio_do_nome_antigo_do_campo_quando_a_propriedade_nao_existe_diretamente()
    {
        var mockTemplateDeString = new Mock<ITodasAsTemplateDeString>();
        // The mock maps an old field name to "Codigo", so a direct lookup fails and the fallback
        // through ObterTrocarCampoAntigoParaNovo finds the current property.
        mockTemplateDeString.Setup(x => x.ObterTrocarCampoAntigoParaNovo("CampoQueNaoExisteMais")).Returns("Codigo");

        var campoEstatico = ObterCampoEstaticoTemplateDeString();
        // The original value is kept so the finally block can restore the shared static field.
        var valorOriginal = campoEstatico.GetValue(null);
        campoEstatico.SetValue(null, mockTemplateDeString.Object);
        var parceiro = DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001");
        try
        {
            var valor = parceiro.ObterValordAPropriedade<Parceiro>("CampoQueNaoExisteMais");

            Assert.Equal("F000001", valor);
        }
        finally
        {
            // Restoring in finally keeps the mock from leaking into other tests even when the
            // assertion fails.
            campoEstatico.SetValue(null, valorOriginal);
        }
    }

    [Fact]
    public void Deve_obter_o_valor_nulo_quando_a_propriedade_nao_existe_nem_diretamente_nem_pelo_nome_antigo()
    {
        var mockTemplateDeString = new Mock<ITodasAsTemplateDeString>();
        // The mapped name is also missing on Parceiro, so both the direct and the fallback lookup
        // fail and null is expected.
        mockTemplateDeString.Setup(x => x.ObterTrocarCampoAntigoParaNovo("CampoQueNaoExisteEmLugarNenhum")).Returns("OutroCampoQueTambemNaoExiste");

        var campoEstatico = ObterCampoEstaticoTemplateDeString();
        var valorOriginal = campoEstatico.GetValue(null);
        campoEstatico.SetValue(null, mockTemplateDeString.Object);
        var parceiro = DadosDeParceiroComCampoDeUsuarioParaTeste.ObterParceiro("F000001");
        try
        {
            var valor = parceiro.ObterValordAPropriedade<Parceiro>("CampoQueNaoExisteEmLugarNenhum");

            Assert.Null(valor);
        }
        finally
        {
            campoEstatico.SetValue(null, valorOriginal);
        }
    }

    private static FieldInfo ObterCampoEstaticoTemplateDeString()
    {
        // The field is looked up by its literal name; if it is renamed, GetField returns null and
        // the null-forgiving operator lets the caller fail with NullReferenceException.
        return typeof(ExtencoesParaCampoDeUsuario).GetField("_templateDeString", BindingFlags.Static | BindingFlags.NonPublic)!;
    }

    private static string InvocarQuotedObject(string nomeDoObjeto)
    {
        var metodo = typeof(ExtencoesParaCampoDeUsuario).GetMethod("QuotedObject", BindingFlags.Static | BindingFlags.NonPublic)!;

        // A null target is passed because the method is static; the argument array must match its
        // single parameter.
        return (string)metodo.Invoke(null, [nomeDoObjeto])!;
    }

    private static string InvocarQuotedValue(object valor)
    {
        var metodo = typeof(ExtencoesParaCampoDeUsuario).GetMethod("QuotedValue", BindingFlags.Static | BindingFlags.NonPublic)!;

        return (string)metodo.Invoke(null, [valor])!;
    }

    private static string InvocarObterClausulaWhere(List<Parceiro> registros, string[] nomeDosCampos, LinqToDB.Mapping.EntityDescriptor entityDescriptor)
    {
        // ObterClausulaWhere is generic, so it must be closed over Parceiro before Invoke, which
        // cannot run an open generic method.
        var metodo = typeof(ExtencoesParaCampoDeUsuario).GetMethod("ObterClausulaWhere", BindingFlags.Static | BindingFlags.NonPublic)!.MakeGenericMethod(typeof(Parceiro));

        return (string)metodo.Invoke(null, [registros, nomeDosCampos, entityDescriptor])!;
    }
}
