/*
 * Builds Moq doubles for the SAPbobsCOM internal reconciliation service and for a transaction
 * control, then wires them into a TodasAsReconciliacaoInternaSap so a test can inspect what the
 * repository sets and reads. CriarCenarioDeInclusao fills a new CenarioDeInclusao with these
 * doubles and with the lists they record into. It then calls CriarRepositorio, which builds the
 * company and transaction-control chain the repository is constructed with. Each call creates its
 * own scenario, so recorded partners and indices never carry over between tests.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesInterna;

public partial class TestesTodasAsReconciliacaoInternaSap
{
    /// <summary>
    /// The service hands out open-transaction parameters that keep what is set on them, answers
    /// them with QuantidadeDeTransacoesEmAbertoNoSap open rows (recording each index read), and
    /// creates the reconciliation numbered NumeroDaReconciliacaoCriadaNoSap.
    /// </summary>
    private CenarioDeInclusao CriarCenarioDeInclusao()
    {
        var cenario = new CenarioDeInclusao();

        var parceiros = new Mock<InternalReconciliationBPs>();
        // Returns with a lambda runs on every Add call, so each call yields a new partner and
        // appends it to ParceirosAdicionados in call order; for example, two Add calls give two
        // entries.
        parceiros.Setup(x => x.Add()).Returns(() =>
        {
            var parceiro = new Mock<InternalReconciliationBP>();
            parceiro.SetupAllProperties();
            cenario.ParceirosAdicionados.Add(parceiro.Object);
            return parceiro.Object;
        });
        // SetupAllProperties runs before the explicit InternalReconciliationBPs setup because Moq
        // lets it replace earlier property setups; placed after it, the partner collection would
        // no longer be returned.
        cenario.ParametrosDasTransacoesEmAberto.SetupAllProperties();
        cenario.ParametrosDasTransacoesEmAberto.Setup(x => x.InternalReconciliationBPs).Returns(parceiros.Object);

        // The rows are made up front and kept so a test can read what the repository wrote onto
        // the exact objects Item hands out; when the count is zero, the list stays empty.
        for (var indice = 0; indice < QuantidadeDeTransacoesEmAbertoNoSap; indice++)
        {
            var linha = new Mock<InternalReconciliationOpenTransRow>();
            linha.SetupAllProperties();
            cenario.LinhasDasTransacoesEmAberto.Add(linha.Object);
        }
        var linhas = new Mock<InternalReconciliationOpenTransRows>();
        linhas.Setup(x => x.Count).Returns(QuantidadeDeTransacoesEmAbertoNoSap);
        // The index is recorded before the list lookup, so an out-of-range read is still logged
        // before it throws; reading 0 and then 1 records [0, 1], and a non-int index fails the
        // cast.
        linhas.Setup(x => x.Item(It.IsAny<object>())).Returns<object>(indice =>
        {
            cenario.IndicesDasLinhasAcessadas.Add((int)indice);
            return cenario.LinhasDasTransacoesEmAberto[(int)indice];
        });
        cenario.TransacoesEmAberto.Setup(x => x.InternalReconciliationOpenTransRows).Returns(linhas.Object);

        var parametrosDaReconciliacao = new Mock<InternalReconciliationParams>();
        parametrosDaReconciliacao.Setup(x => x.ReconNum).Returns(NumeroDaReconciliacaoCriadaNoSap);

        // These setups match only these exact objects, so the chain answers only when the
        // repository passes back the parameters and transactions it received from the previous
        // call.
        cenario.ServicoDeReconciliacao
            .Setup(x => x.GetDataInterface(InternalReconciliationsServiceDataInterfaces.irsInternalReconciliationOpenTransParams))
            .Returns(cenario.ParametrosDasTransacoesEmAberto.Object);
        cenario.ServicoDeReconciliacao
            .Setup(x => x.GetOpenTransactions(cenario.ParametrosDasTransacoesEmAberto.Object))
            .Returns(cenario.TransacoesEmAberto.Object);
        cenario.ServicoDeReconciliacao
            .Setup(x => x.Add(cenario.TransacoesEmAberto.Object))
            .Returns(parametrosDaReconciliacao.Object);

        cenario.Repositorio = CriarRepositorio(cenario.ServicoDeReconciliacao, cenario.ControleDeTransacao);
        return cenario;
    }

    /// <summary>
    /// The repository over a simulated company whose company service hands out the given
    /// reconciliation service; Crie of the given transaction control hands back itself.
    /// </summary>
    private TodasAsReconciliacaoInternaSap CriarRepositorio(Mock<InternalReconciliationsService> servicoDeReconciliacao,
        Mock<IControleDeTransacao> controleDeTransacao)
    {
        var companyService = new Mock<CompanyService>();
        companyService.Setup(x => x.GetBusinessService(ServiceTypes.InternalReconciliationsService))
            .Returns(servicoDeReconciliacao.Object);
        var company = new Mock<ICompany>();
        company.Setup(x => x.GetCompanyService()).Returns(companyService.Object);

        // Crie hands back the same mock, so setups and verifications made on ControleDeTransacao
        // also cover the object the repository obtains through Crie.
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        // Any company and user arguments match, so the repository always gets the company double.
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);

        return new TodasAsReconciliacaoInternaSap(controleDeTransacao.Object, _empresaDoSapConectada, _usuarioConectado);
    }
}
