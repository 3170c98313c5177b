using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Renegociacoes;

/// <summary>
/// Approval of renegotiations: the connected user of the company's rule in force signs the open
/// renegotiations within his limit, and the rule's last signature approves them.
/// </summary>
public class TestesDoServicoRenegociacao
{
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly ServicoRenegociacao _servico;
    private readonly Renegociacao _renegociacao = new() { Codigo = 3, Status = StatusRenegociacaoEnum.Aberta, ValorTotalRenegociado = 800m };

    public TestesDoServicoRenegociacao()
    {
        // Every collaborator of the service is a loose mock; the ones the approval reads are set up below.
        var construtor = typeof(ServicoRenegociacao).GetConstructors().Single();
        var argumentos = construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray();
        _servico = (ServicoRenegociacao)construtor.Invoke(argumentos);

        Mock<IUsuarioConectado>().Setup(x => x.UserName).Returns("ana");
        Mock<IServicoDeAdministracaoAprovacaoCobranca>().Setup(x => x.ObterAdmAprovacaoDataVigenciaAtual(It.IsAny<EmpresaLocal>()))
            .Returns(new AdministracaoAprovacaoCobranca
            {
                QuantidadeAssinaturas = 1,
                Linhas = new List<AdministracaoAprovacaoCobrancaLinha> { new() { Usuario = "ana", ValorLimite = 1000m } }
            });
        Mock<ITodasAsRenegociacao>().Setup(x => x.ObterPor(It.IsAny<List<int>>(), StatusRenegociacaoEnum.Aberta))
            .Returns(() => new List<Renegociacao> { _renegociacao });
        Mock<ITodasAsRenegociacao>().Setup(x => x.ObterPor(It.IsAny<List<int>>(), StatusRenegociacaoEnum.EmAndamento))
            .Returns(() => new List<Renegociacao>());
        Mock<ITodasAsAssinaturasAprovacaoCobranca>().Setup(x => x.ObterPor(It.IsAny<List<string>>(), "ana"))
            .Returns(new List<AssinaturasAprovacaoCobranca>());
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(Mock<IControleDeTransacao>().Object);
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Ultima_assinatura_da_regra_aprova_a_renegociacao_com_o_motivo_no_historico()
    {
        _servico.AprovarRenegociacao(new EmpresaLocal(), new List<Renegociacao> { new() { Codigo = 3 } }, "acordo");

        Mock<ITodasAsRenegociacao>().Verify(x => x.Atualizar(It.Is<List<Renegociacao>>(l =>
            l.Single().Status == StatusRenegociacaoEnum.Aprovada && l.Single().QuantidadeAssinaturas == 1)));
        Mock<ITodasAsAssinaturasAprovacaoCobranca>().Verify(x => x.Adicionar(It.Is<List<AssinaturasAprovacaoCobranca>>(l =>
            l.Single().DocumentoId == "3" && l.Single().Usuario == "ana")));
        Mock<ITodasAsRenegociacaoHistorico>().Verify(x => x.Incluir(It.Is<List<RenegociacaoHistorico>>(l =>
            l.Single().OrigemOcorrenciaEnum == RenegociacaoOrigemOcorrenciaEnum.Aprovacao && l.Single().Ocorrencia.Contains("acordo"))));
    }

    [Fact]
    public void Renegociacao_acima_do_limite_do_usuario_nao_e_aprovada()
    {
        _renegociacao.ValorTotalRenegociado = 1200m;

        var erro = Assert.Throws<Exception>(() => _servico.AprovarRenegociacao(new EmpresaLocal(), new List<Renegociacao> { new() { Codigo = 3 } }, null));

        Assert.Contains("acima do valor limite", erro.Message);
        Mock<ITodasAsRenegociacao>().Verify(x => x.Atualizar(It.IsAny<List<Renegociacao>>()), Times.Never);
    }
}
