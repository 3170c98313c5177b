using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using FluentValidation;
using FluentValidation.Results;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ContratosBancario;

/// <summary>
/// Saving a billing contract that the contract screen edited: the stored copy is read again and the
/// changed header is written.
/// </summary>
public class TestesDoServicoDeContratoBancario
{
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly ServicoDeContratoBancario _servico;

    public TestesDoServicoDeContratoBancario()
    {
        // Every collaborator is a loose mock whose lists come back empty, as for a contract with no lines.
        var construtor = typeof(ServicoDeContratoBancario).GetConstructors().Single();
        var argumentos = construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mock.DefaultValueProvider = new ListasVazias();
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray();
        _servico = (ServicoDeContratoBancario)construtor.Invoke(argumentos);

        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(Mock<IControleDeTransacao>().Object);
        Mock<IValidator<ContratoBancario>>().Setup(x => x.Validate(It.IsAny<IValidationContext>())).Returns(new ValidationResult());
        Mock<ITodosOsBancos>().Setup(x => x.ObterPor(It.IsAny<string>(), It.IsAny<string>())).Returns(new Banco { Id = 9, Codigo = "237", Nome = "Bradesco" });
        Mock<ITodosOsContratoBancario>().Setup(x => x.ObterPor(2)).Returns(() => new ContratoBancario { Codigo = 2, Descricao = "Bradesco" });
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Salvar_atualiza_o_contrato_sem_parametro_de_custodia_de_cheque()
    {
        var contrato = _servico.ObterPor(2);
        contrato.Descricao = "Bradesco carteira 09";

        _servico.Salvar(contrato);

        Mock<ITodosOsContratoBancario>().Verify(x => x.Atualizar(It.Is<ContratoBancario>(c => c.Descricao == "Bradesco carteira 09")));
    }

    /// <summary>
    /// The contract as TortaRia.Web.API's salvarContrato hands it on: the screen's edit comes back as JSON (the
    /// guarantor's CPF/CNPJ kind as the number TortaRia.Web.API's contract DTO gives it) and is saved over the
    /// stored one, neither holding cheque-custody parameters.
    /// </summary>
    [Fact]
    public void Contrato_editado_pela_tela_e_atualizado_sobre_o_contrato_guardado()
    {
        Mock<ITodosOsContratoBancario>().Setup(x => x.ObterPor(1)).Returns(new ContratoBancario { Codigo = 1, Descricao = "Cobrança", BancoNumero = "237", LayoutDeRemessa = "237_CNAB400" });

        var editado = JsonSerializer.Deserialize<ContratoBancario>(
            "{\"codigo\":1,\"descricao\":\"Cobrança revista\",\"bancoNumero\":\"237\",\"layoutDeRemessa\":\"237_CNAB400\",\"sacadorAvalistaTipoCnpjCpf\":2}",
            new JsonSerializerOptions(JsonSerializerDefaults.Web));
        _servico.Salvar(editado);

        Mock<ITodosOsContratoBancario>().Verify(x => x.Atualizar(It.Is<ContratoBancario>(c => c.Descricao == "Cobrança revista" && c.SacadorAvalistaTipoCnpjCpfEnum == TipoDeCpfCnpjEnum.Cnpj)));
    }

    [Fact]
    public void Duplicar_copia_o_contrato_como_novo()
    {
        Mock<ITodosOsContratoBancario>().Setup(x => x.ObterPor(2)).Returns(() => new ContratoBancario
            { Codigo = 2, Descricao = "Bradesco", ContratoLayout = new ContratoBancarioLayout { Id = 2 } });

        var copia = _servico.Duplicar(new ContratoBancario { Codigo = 2 });

        Assert.Equal((0, "Bradesco", 0), (copia.Codigo, copia.Descricao, copia.ContratoLayout.Id));
    }
}
