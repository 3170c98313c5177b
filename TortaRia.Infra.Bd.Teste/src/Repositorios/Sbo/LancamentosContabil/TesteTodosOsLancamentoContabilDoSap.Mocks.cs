using System.Collections.Generic;
using System.Linq;
using System.Text;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil
{
    public partial class TesteTodosOsLancamentoContabilDoSap
    {
        /// <summary>
        /// A transaction control whose Crie hands back itself and whose company is the given one.
        /// </summary>
        private static Mock<IControleDeTransacao> ConfigurarControleDeTransacao(Mock<ICompany> company)
        {
            Mock<IControleDeTransacao> controleDeTransacao = new Mock<IControleDeTransacao>();
            controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
            controleDeTransacao
                .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
                .Returns(company.Object);
            return controleDeTransacao;
        }

        /// <summary>
        /// The company hands out the given journal entry, whose Add, Update and Cancel all answer
        /// retornoDoSap, whose GetByKey answers encontraOLancamento and which holds
        /// quantidadeDeLinhas lines; a refusal reads CodigoDeErroDoSap and DescricaoDoErroDoSap.
        /// </summary>
        private static Mock<IControleDeTransacao> ConfigurarLancamentoDoSap(Mock<ICompany> company, Mock<JournalEntries> journalEntries,
            int retornoDoSap, int quantidadeDeLinhas, bool encontraOLancamento = true)
        {
            Mock<JournalEntries_Lines> linhas = new Mock<JournalEntries_Lines>();
            linhas.Setup(x => x.Count).Returns(quantidadeDeLinhas);
            journalEntries.Setup(x => x.Lines).Returns(linhas.Object);
            journalEntries.Setup(x => x.Browser).Returns(new Mock<DataBrowser>().Object);
            journalEntries.Setup(x => x.Add()).Returns(retornoDoSap);
            journalEntries.Setup(x => x.Update()).Returns(retornoDoSap);
            journalEntries.Setup(x => x.Cancel()).Returns(retornoDoSap);
            journalEntries.Setup(x => x.GetByKey(It.IsAny<int>())).Returns(encontraOLancamento);

            company.Setup(x => x.GetBusinessObject(BoObjectTypes.oJournalEntries)).Returns(journalEntries.Object);
            company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDeErroDoSap);
            company.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoErroDoSap);
            return ConfigurarControleDeTransacao(company);
        }

        /// <summary>
        /// Each query the company's recordset runs answers with the next of the given result sets
        /// (the last one repeats); the returned StringBuilder holds every SQL text run.
        /// </summary>
        private static StringBuilder ConfigurarRecordset(Mock<ICompany> company, params List<Dictionary<string, object>>[] resultados)
        {
            StringBuilder consultaExecutada = new StringBuilder();
            int consultas = 0;
            List<Dictionary<string, object>> linhas = new List<Dictionary<string, object>>();
            int linhaAtual = 0;

            Mock<Fields> campos = new Mock<Fields>();
            campos.Setup(x => x.Count).Returns(() => linhas[linhaAtual].Count);
            campos.Setup(x => x.Item(It.IsAny<object>()))
                .Returns<object>(indice => MontarCampo(linhas[linhaAtual].Keys.ToList(), linhas[linhaAtual], indice));

            Mock<Recordset> recordset = new Mock<Recordset>();
            recordset.Setup(x => x.DoQuery(It.IsAny<string>())).Callback<string>(sql =>
            {
                consultaExecutada.Append(sql);
                linhas = resultados[System.Math.Min(consultas++, resultados.Length - 1)];
                linhaAtual = 0;
            });
            recordset.Setup(x => x.Fields).Returns(campos.Object);
            recordset.Setup(x => x.EoF).Returns(() => linhaAtual >= linhas.Count);
            recordset.Setup(x => x.MoveNext()).Callback(() => linhaAtual++);

            company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(recordset.Object);
            return consultaExecutada;
        }
    }
}
