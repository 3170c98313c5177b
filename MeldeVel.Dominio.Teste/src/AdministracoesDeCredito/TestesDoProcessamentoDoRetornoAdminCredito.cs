/*
 * Checks that when updating a title's status throws, ProcessarRetorno saves the return once, with
 * the error flagged, one attempt counted and the exception message logged on the occurrence. The
 * service is built by reflection with a Moq mock for every constructor parameter, and the local
 * Mock<T> helper finds those mocks by type so they can be set up.
 */
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.Integridade;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.AdministracoesDeCredito;

/// <summary>
/// Processing a credit administration return applies each occurrence's status to its title; a
/// title that cannot be updated keeps the return open for another run.
/// </summary>
public class TestesDoProcessamentoDoRetornoAdminCredito
{
    [Fact]
    public void Titulo_que_falha_ao_atualizar_deixa_o_retorno_com_erro_e_nao_processado()
    {
        var mocks = new Dictionary<Type, Mock>();
        var construtor = typeof(ServicoAdminCreditoRetorno).GetConstructors().Single();
        // Each parameter gets a new Mock of its own type, recorded by type; if a type appeared
        // twice, only the last mock would be reachable through the dictionary.
        var servico = (ServicoAdminCreditoRetorno)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
        // T must be a constructor parameter type, or the dictionary lookup throws.
        Mock<T> Mock<T>() where T : class => (Mock<T>)mocks[typeof(T)];

        Mock<ITodasAsAdminCreditoRetorno>().Setup(x => x.ObterPor(5)).Returns(() => new AdminCreditoRetorno { Codigo = 5 });
        Mock<ITodasAsAdminCreditoRetornoOcorrencia>().Setup(x => x.ObterPor(5)).Returns(() => new List<AdminCreditoRetornoOcorrencia>
        {
            new() { Codigo = 1, RetornoId = 5, NossoNumero = "123", Identificado = true, StatusEnum = AdminCreditoStatusEnum.Negativado }
        });
        Mock<ITodasAsAdminCreditoRetornoOcorrenciaMotivo>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<AdminCreditoRetornoOcorrenciaMotivo>());
        Mock<ITodasAsAdminCreditoRetornoOcorrenciaErro>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<AdminCreditoRetornoErro>());
        Mock<IServicoDeAdminCredito>().Setup(x => x.ObterPorNossoNumero(It.IsAny<List<string>>()))
            .Returns(new List<ArquivosAdministracaoDeCredito> { new() { NossoNumero = "123", AdminCreditoStatusEnum = AdminCreditoStatusEnum.EmRemessa } });
        // Every status update throws, which is the failure under test; its message "bloqueado" is
        // what the occurrence's log must hold.
        Mock<IServicoDeAdminCredito>().Setup(x => x.AtualizarStatusAdminCredito(It.IsAny<List<ArquivosAdministracaoDeCredito>>(), It.IsAny<AdminCreditoStatusEnum>(), It.IsAny<bool>(), It.IsAny<string>()))
            .Throws(new Exception("bloqueado"));
        // Crie returns the same loose mock, so any transaction the service opens does nothing.
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(Mock<IControleDeTransacao>().Object);
        var salvos = new List<AdminCreditoRetorno>();
        // Capture.In collects every argument passed to Atualizar, so Assert.Single below also
        // proves the return is saved exactly once.
        Mock<ITodasAsAdminCreditoRetorno>().Setup(x => x.Atualizar(Capture.In(salvos)));

        servico.ProcessarRetorno(new AdminCreditoRetorno { Codigo = 5 });

        var salvo = Assert.Single(salvos);
        Assert.NotEqual(AdminCreditoRetornoStatusEnum.Processado, salvo.StatusEnum);
        Assert.True(salvo.ErroProcessamento);
        Assert.Equal(1, salvo.NrTentativaProcessamento);
        Assert.Equal("bloqueado", Assert.Single(salvo.Ocorrencias).LogDoProcessamento);
    }
}
