using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NotasFiscal
{
    public partial class TestesTodasAsNotasFiscalXmlDoSap
    {
        private const string ChaveDaNotaFiscalCriada = "4321";

        /// <summary>
        /// The repository over a simulated company that hands out one invoice object: its browser
        /// records every XML it reads, its tax extension keeps the main usage set on it, and a
        /// successful Add leaves ChaveDaNotaFiscalCriada as the new key.
        /// </summary>
        private (TodasAsNotasFiscalXmlDoSap, Mock<Documents>, Mock<ICompany>, Mock<IControleDeTransacao>, List<string>) CriarRepositorioParaIncluir()
        {
            var xmlsLidos = new List<string>();
            var navegador = new Mock<DataBrowser>();
            navegador.Setup(x => x.ReadXml(It.IsAny<string>(), It.IsAny<int>())).Callback<string, int>((xml, _) => xmlsLidos.Add(xml));

            var extensaoFiscal = new Mock<TaxExtension>();
            extensaoFiscal.As<ITaxExtension>().SetupProperty(x => x.MainUsage);

            var documento = new Mock<Documents>();
            documento.Setup(x => x.Browser).Returns(navegador.Object);
            documento.Setup(x => x.TaxExtension).Returns(extensaoFiscal.Object);

            var (repositorio, company, controle) = CriarRepositorio(documento);
            company.Setup(x => x.GetNewObjectKey()).Returns(ChaveDaNotaFiscalCriada);
            return (repositorio, documento, company, controle, xmlsLidos);
        }

        /// <summary>
        /// The repository over a simulated company whose invoice is found by any key and creates
        /// the given cancellation document.
        /// </summary>
        private (TodasAsNotasFiscalXmlDoSap, Mock<Documents>, Mock<Documents>, Mock<ICompany>, Mock<IControleDeTransacao>) CriarRepositorioParaCancelar()
        {
            var documentoDeCancelamento = new Mock<Documents>();
            var documento = new Mock<Documents>();
            documento.Setup(x => x.GetByKey(It.IsAny<int>())).Returns(true);
            documento.Setup(x => x.CreateCancellationDocument()).Returns(documentoDeCancelamento.Object);

            var (repositorio, company, controle) = CriarRepositorio(documento);
            return (repositorio, documento, documentoDeCancelamento, company, controle);
        }

        private (TodasAsNotasFiscalXmlDoSap, Mock<ICompany>, Mock<IControleDeTransacao>) CriarRepositorio(Mock<Documents> documento)
        {
            var company = new Mock<ICompany>();
            company.Setup(x => x.GetBusinessObject(BoObjectTypes.oInvoices)).Returns(documento.Object);

            var controle = new Mock<IControleDeTransacao>();
            controle.Setup(x => x.Crie()).Returns(controle.Object);
            controle
                .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
                .Returns(company.Object);

            return (new TodasAsNotasFiscalXmlDoSap(controle.Object, _empresaDoSapConectada, _usuarioConectado), company, controle);
        }
    }
}
