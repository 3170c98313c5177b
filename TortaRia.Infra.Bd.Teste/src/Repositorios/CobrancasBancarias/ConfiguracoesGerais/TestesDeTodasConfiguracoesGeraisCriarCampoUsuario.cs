/*
 * Checks that the private DefinirExtrutura step of TodasConfiguracoesGeraisCriarCampoUsuario runs
 * without throwing when given a fresh linq2db FluentMappingBuilder. The repository is built from
 * mocks and a new MapeamentoCache, and the method is reached by reflection because it is not
 * public.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ConfiguracoesGerais;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ConfiguracoesGerais;

public class TestesDeTodasConfiguracoesGeraisCriarCampoUsuario
{
    private const string TabelaDeParceirosDeNegocio = "CRD1";

    [Fact]
    public void Deve_definir_estrutura_da_criacao_de_campos_de_usuario()
    {
        // Comportamento
        var repositorio = CriarRepositorio(Mock.Of<ITodosOsCamposDeUsuariosDoSap>());

        const BindingFlags metodosPrivados = BindingFlags.NonPublic | BindingFlags.Instance;
        // The method is looked up by exact name among non-public instance methods. If the name
        // changes, GetMethod returns null and Invoke throws, which Record.Exception captures as a
        // failure.
        var metodo = typeof(TodasConfiguracoesGeraisCriarCampoUsuario).GetMethod("DefinirExtrutura", metodosPrivados);

        var mapeamento = new LinqToDB.Mapping.FluentMappingBuilder(new LinqToDB.Mapping.MappingSchema());

        // Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException;
        // look at its InnerException when this assertion fails.
        var ex = Record.Exception(() => metodo.Invoke(repositorio, new object[] { mapeamento }));

        // Validação
        Assert.Null(ex);
    }

    private static TodasConfiguracoesGeraisCriarCampoUsuario CriarRepositorio(
        ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap) =>
        new(Mock.Of<MeldeVel.Dominio.Integridade.IControleDeTransacao>(), todosOsCamposDeUsuariosDoSap,
            new MapeamentoCache());

    private static void AssertCamposIncluidos(CampoDeUsuarioDoSap[] camposIncluidos)
    {
        // Assert.Collection requires exactly these three fields, in this order.
        Assert.Collection(camposIncluidos,
            campo => AssertCampo(campo, "PagadorBoleto", "Pagador do Boleto", TiposDeCamposDoSap.Smallint, 5, "0",
                new Dictionary<string, string>
                {
                    {"0", "Não"},
                    {"1", "Sim"}
                }),
            campo => AssertCampo(campo, "CnpjCpfPagadorBoleto", "Cpf/Cnpj Pagador do Boleto", TiposDeCamposDoSap.Alfa,
                30),
            campo => AssertCampo(campo, "RazaoSocialPagadorBoleto", "Razão Social Pagador do Boleto",
                TiposDeCamposDoSap.Alfa, 100)
        );
    }

    /// <summary>
    /// Fields given no valorPadrao or valoresValidos must have null in both, since that is the
    /// default here.
    /// </summary>
    private static void AssertCampo(CampoDeUsuarioDoSap campo, string alias, string descricao,
        TiposDeCamposDoSap tipo,
        short tamanho, string valorPadrao = null, Dictionary<string, string> valoresValidos = null)
    {
        Assert.Equal(TabelaDeParceirosDeNegocio, campo.TableID);
        Assert.Equal(alias, campo.AliasID);
        Assert.Equal(descricao, campo.Descr);
        Assert.Equal(tipo, campo.Type);
        Assert.Equal(SubTiposDeCamposDoSap.Nenhum, campo.SubType);
        Assert.Equal(tamanho, campo.EditSize);
        Assert.Equal(valorPadrao, campo.ValorPadrao);
        Assert.Equal(valoresValidos, campo.ValoresValidos);
    }
}
