using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Infra.Arquivos.Arquivos;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The statements' automatic import, as the service's --mult-extrato-leitura job calls it: a file
/// that fails is moved to the errors and reported to the job as an error ("Erro:"), which the
/// job writes to the processing log.
/// </summary>
public class TestesDoServicoDeProcessamentoDeExtrato
{
    [Fact]
    public void ImportacaoAutomaticaInformaOArquivoQueFalhaComoErro()
    {
        var arquivos = new Mock<IServicoDeInfraArquivo>();
        arquivos.Setup(x => x.BuscarArquivos("in", "*.ofx", 0)).Returns(new[] { "in/extrato.ofx" });
        var construtor = typeof(ServicoDeProcessamentoDeExtrato).GetConstructors().Single();
        var servico = (ServicoDeProcessamentoDeExtrato)construtor.Invoke(construtor.GetParameters()
            .Select(p => p.ParameterType == typeof(IServicoDeInfraArquivo) ? arquivos.Object
                : ((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))).Object).ToArray());
        var mensagens = new List<string>();

        servico.ImportacaoAutomatica(new ExtratoConfiguracao { Id = 1, DiretorioRetorno = "in", FiltroParaArquivo = "*.ofx" }, (m, e) => mensagens.Add(m));

        Assert.StartsWith("Erro:", Assert.Single(mensagens));
        arquivos.Verify(x => x.MoverParaErros("in/extrato.ofx"));
    }
}
