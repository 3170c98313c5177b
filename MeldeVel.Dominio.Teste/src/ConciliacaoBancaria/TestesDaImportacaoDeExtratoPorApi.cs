/*
 * Runs the automatic API import of ServicoDeProcessamentoDeExtrato with two API sources supplied
 * by the factory mock. It counts how many times the online statement is sent to the bank's web
 * service. Every repository returns an empty list, so the factory's dictionary is the only input
 * that varies. Criar wires the given mocks by type and creates loose mocks for the remaining
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The service's automatic import of statements through the banks' APIs: each API source set to
/// be processed by the service asks its bank for yesterday's statement once per run.
/// </summary>
public class TestesDaImportacaoDeExtratoPorApi
{
    [Fact]
    public void CadaOrigemApiConsultaOBancoUmaVezPorExecucao()
    {
        var extratoOnline = new Mock<IExtratoBancarioOnline>();
        // No transactions come back from the bank, so each source contributes only its request.
        extratoOnline.Setup(x => x.ExtratoTransacoes).Returns(new List<ExtratoTransacao>());
        var parametrosApi = new Mock<ITodosOsExtratoConfiguracaoParametroApi>();
        // No API parameters and no stored configurations are found for any list of ids.
        parametrosApi.Setup(x => x.ObterTodosPor(It.IsAny<List<int>>())).Returns(new List<ExtratoConfiguracaoParametroApi>());
        var configuracoes = new Mock<IServicoDeExtratoConfiguracao>();
        configuracoes.Setup(x => x.ObterTodasPorIds(It.IsAny<List<int>>())).Returns(new List<ExtratoConfiguracao>());
        var fabrica = new Mock<IFabricaDeOrigemDeImportacaoDeExtratoApi>();
        // Two sources for two different banks, each with its own configuration id and each marked
        // to be processed by the service.
        fabrica.Setup(x => x.OrigemDeImportacaoDeExtratoApi).Returns(new Dictionary<string, OrigemDeImportacaoDeExtratoApi>
        {
            ["001-CNAB240-V1"] = Origem(1, "001"),
            ["237-CNAB240-V1"] = Origem(2, "237")
        });
        var servico = Criar(extratoOnline.Object, parametrosApi.Object, configuracoes.Object, fabrica.Object);

        // Passes null as the first argument and a callback that ignores the messages it receives.
        servico.ImportacaoAutomaticaPorApi(null, (m, e) => { });

        // Exactly two calls, one per source. A third call would mean a bank was asked twice in the
        // same run.
        extratoOnline.Verify(x => x.ProcessarNoWebService(It.IsAny<List<IDocumento>>(), It.IsAny<EnumTipoProcessoWebService>()), Times.Exactly(2));
    }

    /// <summary>
    /// Builds a source whose bank code matches its configuration's and whose API client is a loose
    /// mock.
    /// </summary>
    private static OrigemDeImportacaoDeExtratoApi Origem(int id, string banco) => new()
    {
        BancoCodigo = banco,
        ExtratoBancarioOnlineApi = Mock.Of<IExtratoBancarioOnlineApi>(),
        ExtratoConfiguracao = new ExtratoConfiguracao { Id = id, BancoCodigo = banco, ProcessarPeloServico = true }
    };

    /// <summary>
    /// Builds the service through its single public constructor, using the first given dependency
    /// assignable to each parameter type and a loose mock where none fits.
    /// </summary>
    private static ServicoDeProcessamentoDeExtrato Criar(params object[] dependencias)
    {
        var construtor = typeof(ServicoDeProcessamentoDeExtrato).GetConstructors().Single();
        return (ServicoDeProcessamentoDeExtrato)construtor.Invoke(construtor.GetParameters()
            .Select(p => dependencias.FirstOrDefault(p.ParameterType.IsInstanceOfType)
                ?? ((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))).Object).ToArray());
    }
}
