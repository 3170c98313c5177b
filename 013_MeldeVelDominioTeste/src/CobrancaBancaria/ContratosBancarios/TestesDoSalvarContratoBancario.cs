using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ContratosBancarios;

/// <summary>
/// The bank contract's save as 010's salvarContrato runs it: the contract the screen edited comes
/// back as JSON (the guarantor's CPF/CNPJ kind as the number 010's contract DTO gives it) and is
/// saved over the stored one, neither holding cheque-custody parameters.
/// </summary>
public class TestesDoSalvarContratoBancario
{
    [Fact]
    public void Contrato_editado_pela_tela_e_atualizado_sobre_o_contrato_guardado()
    {
        var mocks = new Dictionary<Type, Mock>();
        var construtor = typeof(ServicoDeContratoBancario).GetConstructors().Single();
        var servico = (ServicoDeContratoBancario)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mock.DefaultValueProvider = new ListasVazias();
            mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
        var controle = (Mock<IControleDeTransacao>)mocks[typeof(IControleDeTransacao)];
        controle.Setup(x => x.Crie()).Returns(() => controle.Object);
        var repositorio = (Mock<ITodosOsContratoBancario>)mocks[typeof(ITodosOsContratoBancario)];
        repositorio.Setup(x => x.ObterPor(1)).Returns(new ContratoBancario { Codigo = 1, Descricao = "Cobrança", BancoNumero = "237", LayoutDeRemessa = "237_CNAB400" });

        var editado = JsonSerializer.Deserialize<ContratoBancario>(
            "{\"codigo\":1,\"descricao\":\"Cobrança revista\",\"bancoNumero\":\"237\",\"layoutDeRemessa\":\"237_CNAB400\",\"sacadorAvalistaTipoCnpjCpf\":2}",
            new JsonSerializerOptions(JsonSerializerDefaults.Web));
        servico.Salvar(editado);

        repositorio.Verify(x => x.Atualizar(It.Is<ContratoBancario>(c => c.Descricao == "Cobrança revista" && c.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.Cnpj)));
    }
}
