using System.Collections.Generic;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers
{
    public partial class TesteTodosOsContasAReceberDoSap
    {
        /// <summary>
        /// A simulated company of the connected database: the payment it creates records the XML
        /// it reads, its recordset records the SQL it runs, and a successful Add hands back the key
        /// 7801. The general parameters do not allow the budget warning to be ignored.
        /// </summary>
        public TesteTodosOsContasAReceberDoSap()
        {
            _empresaDoSapConectada = new Mock<IEmpresaDoSapConectada>();
            _empresaDoSapConectada.Setup(x => x.CompanyDb).Returns(DadosDeContaReceberDaDiApiParaTeste.BancoDaEmpresaConectada);
            _tiposDeConexao = new Mock<ITiposDeConexaoComBancoDeDados>();
            _contasContabeis = new Mock<ITodasAsContaContabilDoSap>();
            _lancamentosContabeis = new Mock<ITodosOsLancamentoContabilDoSap>();

            _navegadorDoPagamento = new Mock<DataBrowser>();
            _navegadorDoPagamento.Setup(x => x.ReadXml(It.IsAny<string>(), DadosDeContaReceberDaDiApiParaTeste.IndiceDoXml))
                .Callback<string, int>((xml, _) => _xmlLido = xml);
            _pagamento = new Mock<Payments>();
            _pagamento.Setup(x => x.Browser).Returns(_navegadorDoPagamento.Object);

            _consulta = new Mock<Recordset>();
            _consulta.Setup(x => x.DoQuery(It.IsAny<string>())).Callback<string>(sql => _consultaExecutada = sql);

            _company = new Mock<ICompany>();
            _company.Setup(x => x.CompanyDB).Returns(DadosDeContaReceberDaDiApiParaTeste.BancoDaEmpresaConectada);
            _company.Setup(x => x.GetBusinessObject(BoObjectTypes.oIncomingPayments)).Returns(_pagamento.Object);
            _company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(_consulta.Object);
            _company.Setup(x => x.GetNewObjectKey()).Returns(DadosDeContaReceberDaDiApiParaTeste.ChaveGeradaPeloSap);

            _controleDeTransacao = new Mock<IControleDeTransacao>();
            _controleDeTransacao.Setup(x => x.Crie()).Returns(_controleDeTransacao.Object);
            _controleDeTransacao
                .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
                .Returns(_company.Object);

            _conversaoEmXml = new ConversaoDeContasAReceberEmXml();
            _repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral());
        }

        /// <summary>
        /// The query answers with the given row (column name and value pairs), or with no row when
        /// it is null.
        /// </summary>
        private void ConfigurarConsulta(List<(string, object)> registro)
        {
            var fimDaConsulta = registro == null;
            var campos = new Mock<Fields>();
            campos.Setup(x => x.Count).Returns(registro?.Count ?? 0);
            campos.Setup(x => x.Item(It.IsAny<object>())).Returns<object>(indice =>
            {
                var (nome, valor) = registro![(int)indice];
                var campo = new Mock<Field>();
                campo.Setup(x => x.Name).Returns(nome);
                campo.Setup(x => x.Value).Returns(valor);
                return campo.Object;
            });
            _consulta.Setup(x => x.Fields).Returns(campos.Object);
            _consulta.Setup(x => x.EoF).Returns(() => fimDaConsulta);
            _consulta.Setup(x => x.MoveNext()).Callback(() => fimDaConsulta = FimDaConsulta);
        }

        /// <summary>
        /// The payment to cancel is found and SAP accepts its cancellation.
        /// </summary>
        private void ConfigurarCancelamentoBemSucedido()
        {
            _pagamento.Setup(x => x.GetByKey(It.IsAny<int>())).Returns(EncontrouOPagamento);
            _pagamento.Setup(x => x.Cancel()).Returns(DadosDeContaReceberDaDiApiParaTeste.SemErro);
        }
    }
}
