/*
 * Exercises the licence checks of ServicoDeContaCorrente with mocked repositories. A contract
 * whose only licence has OrigemBanco false is refused a current account and gets no licence
 * properties. A contract is also refused when its bank licence does not cover the modality asked
 * for. The last case starts a licence server on a free local port that refuses every request,
 * points the service at it through an environment variable, and checks that ObterLicencaBanco
 * throws unless told to ignore portal errors.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using LicenseControlLib.ApiRequests;
using LicenseControlLib.ApiRequests.Exceptions;
using LicenseServer;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The licence of a billing contract stays in force: a licence that does not come from the bank is
/// read from a licence file, and a licence that cannot be read allows nothing.
/// </summary>
public class TestesDoServicoDeContaCorrente
{
    private readonly ServicoDeContaCorrente _servico =
        new(new Mock<ITodasAsImagensCobranca>().Object, new Mock<IServicoDeFilial>().Object);

    /// <summary>
    /// A new contract on each call, so a case that edits BancoNumero or the licence list does not
    /// affect the others.
    /// </summary>
    private static ContratoBancario ContratoComLicencaDeArquivo() => new()
    {
        Codigo = 7,
        Descricao = "Contrato de teste",
        ModalidadeId = 1,
        BancoNumero = "001",
        Licencas = new List<ContratoBancarioLicenca> { new() { ModalidadeId = 1, OrigemBanco = false } }
    };

    [Fact]
    public void Conta_corrente_de_contrato_com_licenca_de_arquivo_e_recusada()
    {
        var erro = Assert.Throws<Exception>(() => _servico.ObterContaCorrente(ContratoComLicencaDeArquivo(), 1, ehRemessa: true));

        Assert.Contains("sem licença válida", erro.Message);
    }

    [Fact]
    public void Conta_corrente_de_modalidade_sem_licenca_e_recusada_mesmo_com_licenca_do_banco_de_outra()
    {
        var contrato = ContratoComLicencaDeArquivo();
        contrato.BancoNumero = "756";
        contrato.EmpresaLocal = new EmpresaLocal { CodigoDaFilial = 3 };
        // The only licence now comes from the bank but is for modality 1, and the call below
        // passes 2 where the first case passed 1.
        contrato.Licencas[0] = new() { ModalidadeId = 1, OrigemBanco = true, LayoutRemessa = "756_CNAB240" };

        var erro = Assert.Throws<Exception>(() => _servico.ObterContaCorrente(contrato, 2));

        // The message must name the modality, which tells this refusal apart from the plain one
        // checked above.
        Assert.Contains("sem licença válida para a modalidade", erro.Message);
    }

    [Fact]
    public void Licenca_de_arquivo_nao_da_propriedades_ao_contrato()
    {
        var propriedade = _servico.ObterPropriedadeDaLicenca(ContratoComLicencaDeArquivo());

        Assert.Null(propriedade.AgenciaLabel);
        Assert.Null(propriedade.NomeDoCedente);
    }

    [Fact]
    public void Licencas_do_banco_vem_do_servidor_de_licenca_que_as_recusa()
    {
        // Binding port 0 lets the system pick a free port. The listener is stopped right away so
        // that the licence server can take the port.
        var livre = new TcpListener(IPAddress.Loopback, 0);
        livre.Start();
        var porta = ((IPEndPoint)livre.LocalEndpoint).Port;
        livre.Stop();
        using var servidor = new ServidorDeLicencaQueRecusa($"http://localhost:{porta}/");
        // The environment variable belongs to the whole process, so it stays set for later tests
        // in the same process.
        Environment.SetEnvironmentVariable(ServidorDeLicencaApi.VariavelDoEndereco, servidor.Url);
        var filial = new Mock<IServicoDeFilial>();
        // The mock answers only for branch 3 with null and false as the other arguments, matching
        // the EmpresaLocal built below.
        filial.Setup(f => f.ObterEntidadeFilial(3, null, false)).Returns(new EntidadeBancaria { CnpjCpf = "11222333000181" });
        var servico = new ServicoDeContaCorrente(new Mock<ITodasAsImagensCobranca>().Object, filial.Object);
        var empresa = new EmpresaLocal { CodigoDaFilial = 3 };

        Assert.Throws<LicencaServidorNaoEncontradaException>(() => servico.ObterLicencaBanco(empresa, "756"));
        // With ignorarErroDoPortal set, the same refusal yields an empty collection instead of the
        // exception.
        Assert.Empty(servico.ObterLicencaBanco(empresa, "756", ignorarErroDoPortal: true));
    }
}
