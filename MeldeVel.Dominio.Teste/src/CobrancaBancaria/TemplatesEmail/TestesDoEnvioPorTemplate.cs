/*
 * Tests ServicoDeTemplateEmail and ServicoDeBaixarContaAReceber, built by reflection with every
 * constructor dependency mocked. Criar must run first: it stores each mock in _mocks by parameter
 * type, and Mock<T> later fetches it by that type to add setups or verify calls. A type that is
 * not among the constructor's parameters therefore throws KeyNotFoundException. The send case
 * stubs the company, e-mail factory, partner and document lookups so that one instalment leads to
 * exactly one e-mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.TemplatesEmail;

/// <summary>
/// The e-mail templates: a new one is registered when it is saved, and the receivables template
/// sends each instalment's e-mail (the --mult-envio-email-template job).
/// </summary>
public class TestesDoEnvioPorTemplate
{
    /// <summary>
    /// Keyed by the constructor parameter's declared type, and filled only by Criar.
    /// </summary>
    private readonly Dictionary<Type, Mock> _mocks = new();

    private T Criar<T>()
    {
        // Single throws if the service has more than one public constructor.
        var construtor = typeof(T).GetConstructors().Single();
        return (T)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            // Builds Mock<P> for the parameter's type at run time, since that type is known only
            // through reflection.
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            // Members without a setup return whatever ListasVazias supplies, instead of Moq's
            // usual default value.
            mock.DefaultValueProvider = new ListasVazias();
            // Assignment through the indexer, so two parameters of the same type keep only the
            // last mock.
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Template_novo_e_gravado_com_a_data_de_cadastro()
    {
        var servico = Criar<ServicoDeTemplateEmail>();
        // Crie returns the transaction mock itself, so calls that Salvar makes on the created
        // transaction reach the same recorded mock.
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(() => Mock<IControleDeTransacao>().Object);
        // The company link lookup returns an empty list for any code.
        Mock<ITodosOsTemplateEmailVinculoEmpresa>().Setup(x => x.ObterTodosPor(It.IsAny<int>())).Returns(new List<TemplateEmailVinculoEmpresa>());

        servico.Salvar(new TemplateEmail { Descricao = "Lembrete", TipoEnum = TemplateEmailTipoEnum.ContaAReceber, EmailAssuntoCustomizado = "Vence", EmailMensagemCustomizada = "Sua parcela vence" });

        // Only the date part of DataCadastro is compared, against today.
        Mock<ITodosOsTemplateEmail>().Verify(x => x.Adicionar(It.Is<TemplateEmail>(t => t.DataCadastro.Date == DateTime.Today)));
    }

    [Fact]
    public void Template_de_contas_a_receber_envia_o_email_da_parcela_de_nota_sem_query_de_nfse()
    {
        var servico = Criar<ServicoDeBaixarContaAReceber>();
        // The sender is a separate mock returned by the factory, so it is not in _mocks and is
        // verified directly.
        var envio = new Mock<ITodosOsEnvioDeEmail>();
        var empresa = new EmpresaLocal { Codigo = 1, NomeDaEmpresa = "Tortaria", EnviarEmail = true, EnviarEmailParceiro = true, Email = "cobranca@tortaria.com.br" };
        Mock<IServicoDeEmpresaLocal>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<EmpresaLocal> { empresa });
        Mock<IFabricaEnvioDeEmail>().Setup(x => x.ObterEnvioDeEmail(It.IsAny<TipoEnvioEmailEnum>())).Returns(envio.Object);
        Mock<ITodosOsParceiros>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<string>()))
            .Returns(new List<Parceiro> { new() { Codigo = "C0002", Email = "contas@bompreco.com.br" } });
        // U_TX_QueryPrint is present but null, which is the document without an NFS-e query that
        // the test name describes.
        Mock<ITodosOsDocumentosDoSap>().Setup(x => x.ObterComCampoDeUsuario(It.IsAny<EmpresaLocal>(), It.IsAny<IdDoDocumento>(), It.IsAny<string[]>()))
            .Returns(new DocumentoDoSap { DocumentoId = 102, DocumentoTipo = 13, CamposDeUsuario = { ["U_TX_QueryPrint"] = null } });
        var template = new TemplateEmail
        {
            Codigo = 1, TipoEnum = TemplateEmailTipoEnum.ContaAReceber, EmailAssuntoCustomizado = "Vence", EmailMensagemCustomizada = "Sua parcela vence",
            TemplateEmailVinculoEmpresas = { new TemplateEmailVinculoEmpresa { EmpresaId = 1 } }
        };

        // The returned list holds the instalments that failed to send, each with its LogErro.
        var comErro = servico.EnviarEmail(new List<BaixarContaAReceberParcela>
        {
            new() { EmpresaId = 1, CodigoParceiro = "C0002", NomeParceiro = "Bom Preço", DocumentoId = 102, TipoDocumento = 13, ParcelaId = 1 }
        }, template, empresa);

        Assert.Empty(comErro.Select(p => p.LogErro));
        // Exactly one send, with one recipient: the single address registered for the partner.
        envio.Verify(x => x.EnviarEmail(It.Is<ParametroEmail>(p => p.Mensagem.Para.Count == 1)), Times.Once);
    }
}
