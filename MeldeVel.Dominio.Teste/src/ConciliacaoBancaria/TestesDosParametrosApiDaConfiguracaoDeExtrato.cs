/*
 * Tests how ServicoDeExtratoConfiguracao handles API parameters, backed by an in-memory list,
 * _parametrosGravados. Adicionar appends to that list and ObterTodosPor filters it by
 * IdDaCategoria. The constructor sets empty defaults for every lookup the service makes, and each
 * test then overrides the configurations and categories it needs. Both listing and saving must key
 * the parameters by the configuration's id rather than a category's id.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The API parameters of a statement configuration, which the API import sends to the bank. They
/// belong to the configuration: IdDaCategoria holds the configuration's id.
/// </summary>
public class TestesDosParametrosApiDaConfiguracaoDeExtrato
{
    private readonly Mock<ITodosOsExtratoConfiguracao> _configuracoes = new();
    private readonly Mock<ITodosOsExtratoConfiguracaoCategoria> _categorias = new();
    private readonly Mock<ITodosOsExtratoConfiguracaoParametroApi> _parametros = new();
    /// <summary>
    /// Shared by the Adicionar and ObterTodosPor setups. xUnit creates a new instance for each
    /// test, so every test starts with an empty list.
    /// </summary>
    private readonly List<ExtratoConfiguracaoParametroApi> _parametrosGravados = new();
    private readonly ServicoDeExtratoConfiguracao _servico;

    public TestesDosParametrosApiDaConfiguracaoDeExtrato()
    {
        var contas = new Mock<ITodosOsExtratoConfiguracaoContas>();
        contas.Setup(x => x.ObterTodosPor(It.IsAny<int[]>())).Returns(new List<ExtratoConfiguracaoContas>());
        var contasDasCategorias = new Mock<ITodosOsExtratoConfiguracaoCategoriaConta>();
        contasDasCategorias.Setup(x => x.ObterTodosPor(It.IsAny<int[]>())).Returns(new List<ExtratoConfiguracaoCategoriaConta>());
        var extratoBancario = new Mock<IServicoDeExtratoBancario>();
        extratoBancario.Setup(x => x.ObterBancosComLayouties()).Returns(new List<Banco>());
        _configuracoes.Setup(x => x.ObterTodas()).Returns(new List<ExtratoConfiguracao>());
        // Returns only the stored parameters whose IdDaCategoria is among the requested ids. A
        // lookup by category id instead of configuration id therefore finds nothing.
        _parametros.Setup(x => x.ObterTodosPor(It.IsAny<List<int>>()))
            .Returns((List<int> ids) => _parametrosGravados.Where(p => ids.Contains(p.IdDaCategoria)).ToList());
        // Every list passed to Adicionar is appended, so repeated saves accumulate.
        _parametros.Setup(x => x.Adicionar(It.IsAny<List<ExtratoConfiguracaoParametroApi>>()))
            .Callback((List<ExtratoConfiguracaoParametroApi> parametros) => _parametrosGravados.AddRange(parametros));

        // An InlineValidator with no rules accepts every object. DefaultValue.Mock returns mocks
        // from the transaction control's members instead of null.
        _servico = new ServicoDeExtratoConfiguracao(new Mock<IControleDeTransacao> { DefaultValue = DefaultValue.Mock }.Object,
            new InlineValidator<ExtratoConfiguracao>(), _configuracoes.Object, new InlineValidator<ExtratoConfiguracaoCategoria>(),
            new InlineValidator<ExtratoConfiguracaoCategoriaConta>(), _categorias.Object, extratoBancario.Object, contasDasCategorias.Object,
            Mock.Of<IEmpresaLogada>(), Mock.Of<IServicoLogCadastro>(), Mock.Of<IServicoApiDeExtratoBancarioOnline>(),
            Mock.Of<ITodosOsExtratoConfiguracaoHistoricoContaContabil>(), contas.Object, _parametros.Object);
    }

    [Fact]
    public void ConfiguracaoListadaTrazOsParametrosApiGravadosParaEla()
    {
        // Replaces the constructor's empty default with a single configuration, id 7.
        _configuracoes.Setup(x => x.ObterTodas()).Returns(new List<ExtratoConfiguracao> { new() { Id = 7, BancoCodigo = "001" } });
        // The category id 30 differs from the configuration id 7, so the parameter is found only
        // when the listing asks by 7.
        _categorias.Setup(x => x.ObterTodosPor(It.IsAny<int[]>()))
            .Returns(new List<ExtratoConfiguracaoCategoria> { new() { Id = 30, ConfiguracaoId = 7, CategoriaCodigo = "01" } });
        _parametrosGravados.Add(new ExtratoConfiguracaoParametroApi { IdDaCategoria = 7, Nome = "convenio", Valor = "123" });

        // Exactly one configured configuration must come back.
        var configuracao = Assert.Single(_servico.ObterTodos(configurados: true));

        // The parameter stored under 7 must be attached to that configuration, and it must be the
        // only one.
        Assert.Equal("convenio", Assert.Single(configuracao.ParametrosApi).Nome);
    }

    [Fact]
    public void NovaConfiguracaoGravaOsParametrosApiComOIdDela()
    {
        // Incluir returns 42 as the new configuration's id.
        _configuracoes.Setup(x => x.Incluir(It.IsAny<ExtratoConfiguracao>())).Returns(42);
        // The saved category reads back with id 5. A parameter stored under 5 would fail the
        // assertion.
        _categorias.Setup(x => x.ObterTodosPor(It.IsAny<int[]>()))
            .Returns(new List<ExtratoConfiguracaoCategoria> { new() { Id = 5, ConfiguracaoId = 42, CategoriaCodigo = "01" } });
        // A new configuration with no Id, one category and one parameter whose IdDaCategoria is
        // left unset.
        var nova = new ExtratoConfiguracao
        {
            BancoCodigo = "001",
            FoiEditado = true,
            Categorias = new List<ExtratoConfiguracaoCategoria> { new() { CategoriaCodigo = "01" } },
            ParametrosApi = new List<ExtratoConfiguracaoParametroApi> { new() { Nome = "convenio", Valor = "123" } }
        };

        _servico.Salvar(new List<ExtratoConfiguracao> { nova });

        // Exactly one parameter is stored, carrying 42, the id Incluir returned, rather than the
        // category's 5.
        Assert.Equal(42, Assert.Single(_parametrosGravados).IdDaCategoria);
    }
}
