/*
 * Unit test of the invoice report repository using Moq, with no database: the field lookup returns
 * an empty dictionary, both template steps return "SELECT 1" unchanged, executing that query
 * returns an empty DataTable, and the general parameters are null, and under these inputs
 * ObterRelatorioPdf must return null.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RelatoriosModeloDeFatura;
using Moq;
using System.Data;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    public class TestesDeTodosOsRelatorioModeloDeFaturamento
    {
        [Fact]
        public void Deve_retornar_nulo_quando_a_consulta_do_relatorio_nao_retornar_dados()
        {
            var boletoRepMock = new Mock<ITodosOsBoletosDeCobranca>();
            var execucaoRepMock = new Mock<ITodasAsExecucaoDeQuery>();
            var templateDaStringRepMock = new Mock<ITodasAsTemplateDeString>();
            // Mock.Of yields a mock with no setups, so its members return default values.
            var empresaLocalMock = Mock.Of<ITodasAsEmpresaLocal>();
            var parametroRepMock = new Mock<ITodosOsParametrosGerais>();
            var contratoBancario = DadosDeBoletosDeCobrancaParaTeste.ObterContratoBancario("SELECT 1");
            var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca();
            var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal();
            // The setup matches these exact boleto and empresa instances, the same ones passed to
            // ObterRelatorioPdf below.
            boletoRepMock
                .Setup(x => x.ObterCamposDoBoletoEValor(boleto, empresa, It.IsAny<bool>()))
                .Returns(new Dictionary<string, object>());
            // Both template setups return "SELECT 1" so the text reaching ObterExecucaoDeQuery
            // matches its setup; any other text would get the loose mock's default null instead of
            // an empty table.
            templateDaStringRepMock.Setup(x => x.ObterConversaoDeTemplateDeCamposAntigos("SELECT 1", It.IsAny<List<string>>()))
                .Returns("SELECT 1");
            templateDaStringRepMock.Setup(x => x.ObterTemplateDaString(It.IsAny<Dictionary<string, object>>(), "SELECT 1"))
                .Returns("SELECT 1");
            execucaoRepMock
                .Setup(x => x.ObterExecucaoDeQuery("SELECT 1"))
                .Returns(new DataTable());
            parametroRepMock.Setup(x => x.Obter()).Returns((ParametroGeral)null!);
            var consulta = new TodosOsRelatorioModeloDeFaturamento(boletoRepMock.Object, execucaoRepMock.Object, templateDaStringRepMock.Object, empresaLocalMock, parametroRepMock.Object);

            var resultado = consulta.ObterRelatorioPdf(contratoBancario, boleto, empresa);

            Assert.Null(resultado);
        }
    }
}
