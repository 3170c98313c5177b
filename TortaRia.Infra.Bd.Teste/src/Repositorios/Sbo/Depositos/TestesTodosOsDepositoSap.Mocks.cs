using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Depositos;

public partial class TestesTodosOsDepositoSap
{
    /// <summary>
    /// The DI API repository over a simulated company whose recordset records every SQL it is
    /// asked to run; ehHana picks the database the connection types report.
    /// </summary>
    private (TodosOsDepositoSap, Mock<Recordset>, List<string>, Mock<IControleDeTransacao>) CriarRepositorioParaObterPor(
        bool ehHana = NaoEhHana)
    {
        var sqlPassadoParaExecutar = new List<string>();
        var recordset = new Mock<Recordset>();
        recordset.Setup(x => x.DoQuery(It.IsAny<string>())).Callback<string>(sqlPassadoParaExecutar.Add);

        var company = new Mock<ICompany>();
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(recordset.Object);

        var tiposDeConexao = new Mock<ITiposDeConexaoComBancoDeDados>();
        tiposDeConexao.Setup(x => x.IsHana()).Returns(ehHana);

        var controleDeTransacao = CriarControleDeTransacao(company);
        var todosOsDepositos = new TodosOsDepositoSap(controleDeTransacao.Object, _empresaDoSapConectada,
            _usuarioConectado, tiposDeConexao.Object, _todosSboVersion, _mapeamentoCache);

        return (todosOsDepositos, recordset, sqlPassadoParaExecutar, controleDeTransacao);
    }

    /// <summary>
    /// The recordset walks the given rows in order: EoF turns true after the last MoveNext, and
    /// each field answers with the name and value of its column in the current row.
    /// </summary>
    private static void ConfigurarLinhasDoRecordset(Mock<Recordset> recordset, List<Dictionary<string, object>> linhas)
    {
        var linhaAtual = 0;
        var colunas = linhas.FirstOrDefault()?.Keys.ToList() ?? new List<string>();

        var campos = new Mock<Fields>();
        campos.Setup(x => x.Count).Returns(colunas.Count);
        campos.Setup(x => x.Item(It.IsAny<object>())).Returns<object>(indice =>
        {
            var nome = indice is int posicao ? colunas[posicao] : indice.ToString()!;
            var campo = new Mock<Field>();
            campo.Setup(x => x.Name).Returns(nome);
            campo.Setup(x => x.Value).Returns(linhas[linhaAtual][nome]);
            return campo.Object;
        });

        recordset.Setup(x => x.Fields).Returns(campos.Object);
        recordset.Setup(x => x.EoF).Returns(() => linhaAtual >= linhas.Count);
        recordset.Setup(x => x.MoveNext()).Callback(() => linhaAtual++);
    }

    /// <summary>
    /// The DI API repository over a simulated company service: the deposit object keeps every
    /// value set on it, its credit lines are the given ones (or lines that all answer with one
    /// object), and AddDeposit hands back AbsEntryDoDepositoCriado.
    /// </summary>
    private (TodosOsDepositoSap, Mock<Deposit>, Mock<IDepositsService>, Mock<IControleDeTransacao>) CriarRepositorioParaIncluir(
        Mock<CreditLines>? linhasDeCredito = null)
    {
        linhasDeCredito ??= CriarLinhasDeCreditoPadrao();

        var deposito = new Mock<Deposit>();
        deposito.SetupAllProperties();
        deposito.Setup(x => x.Credits).Returns(linhasDeCredito.Object);

        var parametrosDoDeposito = new Mock<DepositParams>();
        parametrosDoDeposito.Setup(x => x.AbsEntry).Returns(AbsEntryDoDepositoCriado);

        var depositsService = new Mock<IDepositsService>();
        depositsService.Setup(x => x.GetDataInterface(DepositsServiceDataInterfaces.dsDeposit)).Returns(deposito.Object);
        depositsService.Setup(x => x.AddDeposit(deposito.Object)).Returns(parametrosDoDeposito.Object);

        var companyService = new Mock<CompanyService>();
        companyService.Setup(x => x.GetBusinessService(ServiceTypes.DepositsService)).Returns(depositsService.Object);

        var company = new Mock<ICompany>();
        company.Setup(x => x.GetCompanyService()).Returns(companyService.Object);

        var controleDeTransacao = CriarControleDeTransacao(company);
        var todosOsDepositos = new TodosOsDepositoSap(controleDeTransacao.Object, _empresaDoSapConectada,
            _usuarioConectado, _tiposDeConexaoComBancoDeDados, _todosSboVersion, _mapeamentoCache);

        return (todosOsDepositos, deposito, depositsService, controleDeTransacao);
    }

    private static Mock<IControleDeTransacao> CriarControleDeTransacao(Mock<ICompany> company)
    {
        var controleDeTransacao = new Mock<IControleDeTransacao>();
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);
        return controleDeTransacao;
    }
}
