/*
 * Checks that ConsultarCobrancaOnlineComRetornoSimulado refuses a slip still in the Gerado status.
 * It must report a single exception with the unavailable-status message and never ask
 * IServicoDeContaCorrente for an account. The service gets a mock per constructor parameter, each
 * with ListasVazias as its default value provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// The consult of charges with a simulated bank reply: a charge whose status the consult does not
/// take (only generated, never sent) is reported as unavailable and not consulted at the bank.
/// </summary>
public class TestesDaConsultaOnlineComRetornoSimulado
{
    [Fact]
    public void Cobranca_apenas_gerada_e_recusada_sem_consulta_ao_banco()
    {
        var mocks = new Dictionary<Type, Mock>();
        var construtor = typeof(ServicoDeBoletoDeCobranca).GetConstructors().Single();
        var servico = (ServicoDeBoletoDeCobranca)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            // Members not set up below take their return values from ListasVazias instead of Moq's
            // own defaults.
            mock.DefaultValueProvider = new ListasVazias();
            mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
        var gerada = new BoletoDeCobranca { Codigo = 7, EmpresaId = 1, ContratoId = 1, StatusEnum = StatusDeBoletoEnum.Gerado };
        ((Mock<ITodosOsBoletosDeCobranca>)mocks[typeof(ITodosOsBoletosDeCobranca)]).Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<BoletoDeCobranca> { gerada });
        var contratos = (Mock<IServicoDeContratoBancario>)mocks[typeof(IServicoDeContratoBancario)];
        // The contract registers slips through the online API, so the refusal can come only from
        // the slip's status and not from the contract.
        contratos.Setup(x => x.ObterPor(It.IsAny<List<int>>(), It.IsAny<bool>(), It.IsAny<bool>()))
            .Returns(new List<ContratoBancario> { new() { Codigo = 1, EmpresaId = 1, Descricao = "Cobrança", RegistrarBoletoOnlineApi = true } });

        // One simulated reply, an empty JSON object, is given for the one slip; the return service
        // is a bare mock.
        var excecoes = servico.ConsultarCobrancaOnlineComRetornoSimulado(new Mock<IServicoDeRetornoDeCobranca>().Object, new List<BoletoDeCobranca> { gerada }, new List<string> { "{}" });

        // The Times.Never check on ObterContaCorrente shows that the slip was turned away before
        // any bank account was looked up for it.
        Assert.Contains("Status não disponivel para a consulta online", Assert.Single(excecoes).MensagemErro);
        ((Mock<IServicoDeContaCorrente>)mocks[typeof(IServicoDeContaCorrente)]).Verify(x => x.ObterContaCorrente(It.IsAny<ContratoBancario>(), It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<ContratoBancarioLicenca>(), It.IsAny<bool>()), Times.Never);
    }
}
