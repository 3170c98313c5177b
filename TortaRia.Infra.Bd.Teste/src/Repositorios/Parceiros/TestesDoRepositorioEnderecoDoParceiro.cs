/*
 * Integration tests for the partner-address repository against CRD1, plus two mapping tests that
 * build the repository by hand. Data tests call Preparar to empty and reseed the table, then query
 * by partner, address type, address code and database name. The mapping tests go through
 * ObterDescritor. It mocks the user-field lookup so that U_PagadorBoleto can be reported as
 * present or missing, invokes the private DefinirExtrutura by reflection on a fresh MappingSchema,
 * and returns the resulting descriptor for EnderecoDoParceiro.
 */
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioEnderecoDoParceiro
{
    private const string Tabela = "CRD1";

    private readonly ITodosOsEnderecosDoParceiro _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IEmpresaLogada _empresa;

    public TestesDoRepositorioEnderecoDoParceiro(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsEnderecosDoParceiro>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresa = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    }

    [Fact]
    public void Deve_obter_enderecos_do_parceiro()
    {
        Preparar();

        var enderecos = _repositorio.ObterPor("F000001");

        Assert.Equal(2, enderecos.Count);
    }

    [Fact]
    public void Deve_obter_enderecos_por_parceiro_e_tipo()
    {
        Preparar();

        // Of F000001's two addresses, only the one with code ENTREGA is expected for type Entrega.
        var enderecos = _repositorio.ObterPor("F000001", TipoDeEnderecoEnum.Entrega, _empresa.CompanyDb);

        Assert.Single(enderecos);
        Assert.Equal("ENTREGA", enderecos[0].CodigoDoEndereco);
    }

    [Fact]
    public void Deve_obter_endereco_pela_chave_completa()
    {
        Preparar();

        // The full key is partner, address code and type; COBRANCA is looked up as a Pagamento
        // address.
        var endereco = _repositorio.ObterPor("F000001", "COBRANCA", TipoDeEnderecoEnum.Pagamento);

        Assert.NotNull(endereco);
        Assert.Equal("Rua Dois", endereco.Logradouro);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_endereco_nao_existir()
    {
        Preparar();

        // An unmatched address code gives null instead of throwing.
        Assert.Null(_repositorio.ObterPor("F000001", "NAO_EXISTE", TipoDeEnderecoEnum.Entrega));
    }

    [Fact]
    public void Deve_obter_todos_os_enderecos()
    {
        Preparar();

        Assert.Equal(3, _repositorio.ObterTodosPor(_empresa.CompanyDb).Count);
    }

    [Fact]
    public void Deve_obter_enderecos_por_lista_de_parceiros_e_tipo()
    {
        Preparar();

        // Entrega addresses for both partners; two rows are expected in total.
        var enderecos = _repositorio.ObterTodosPor(["F000001", "F000002"], TipoDeEnderecoEnum.Entrega);

        Assert.Equal(2, enderecos.Count);
    }

    [Fact]
    public void Deve_mapear_campos_de_pagador_quando_existirem()
    {
        // With the field check mocked as present, the three payer properties must map to their U_
        // columns on CRD1.
        var descritor = ObterDescritor(true);

        Assert.Equal(Tabela, descritor.TableName);
        Assert.Equal("U_PagadorBoleto", Coluna(descritor, "PagadorBoleto").ColumnName);
        Assert.Equal("U_CnpjCpfPagadorBoleto", Coluna(descritor, "CnpjCpfPagadorBoleto").ColumnName);
        Assert.Equal("U_RazaoSocialPagadorBoleto", Coluna(descritor, "RazaoSocialPagadorBoleto").ColumnName);
    }

    [Fact]
    public void Deve_ignorar_mapeamento_de_pagador_quando_os_campos_nao_existirem()
    {
        var descritor = ObterDescritor(false);

        // With the field reported missing, PagadorBoleto must not be mapped at all.
        Assert.DoesNotContain(descritor.Columns, c => c.MemberName == "PagadorBoleto");
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela);
        DadosDeEnderecoDoParceiroParaTeste.ObterEnderecosParaTeste().ForEach(x => _banco.Inserir(Tabela, x));
    }

    private static EntityDescriptor ObterDescritor(bool camposExistem)
    {
        // The empresa mock has no setups. The same instance is passed to both the repository and
        // the ExisteCampo setup, so the setup's argument match succeeds.
        var empresa = new Mock<IEmpresaLogada>();
        var sbo = new Mock<ITodosOsCamposDeUsuariosDoSap>();
        // Only this exact table and field are set up. Under Moq's default loose behaviour, any
        // other ExisteCampo call returns false.
        sbo.Setup(x => x.ExisteCampo(empresa.Object, Tabela, "U_PagadorBoleto")).Returns(camposExistem);

        // Built directly rather than taken from the provider so that the mocked user-field lookup
        // is the one consulted.
        var repositorio = new TodosOsEnderecosDoParceiro(
            Mock.Of<MeldeVel.Dominio.Integridade.IControleDeTransacao>(),
            empresa.Object,
            sbo.Object,
            new MapeamentoCache());
        var schema = new MappingSchema();
        var builder = new FluentMappingBuilder(schema);

        var metodo = typeof(TodosOsEnderecosDoParceiro)
            .GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic);
        metodo!.Invoke(repositorio, [builder]);
        // Build applies the fluent definitions to the schema; the descriptor is read only after
        // it.
        builder.Build();

        return schema.GetEntityDescriptor(typeof(EnderecoDoParceiro));
    }

    /// <summary>
    /// Single throws when the member is unmapped, so a missing column fails the test at this point.
    /// </summary>
    private static ColumnDescriptor Coluna(EntityDescriptor d, string nome) =>
        d.Columns.Single(c => c.MemberName == nome);
}
