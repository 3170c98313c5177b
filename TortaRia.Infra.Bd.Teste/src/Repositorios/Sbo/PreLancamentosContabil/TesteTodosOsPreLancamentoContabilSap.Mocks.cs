using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PreLancamentosContabil
{
    public partial class TesteTodosOsPreLancamentoContabilSap
    {
        /// <summary>
        /// The repository over a simulated company that hands out the given voucher (none when it
        /// is null) and reports CodigoDoErroDoSap and DescricaoDoErroDoSap as its last error. The
        /// transaction control is a mock that the tests verify; its database connections are the
        /// test database's, so the batch read after the inclusion finds the seeded drafts.
        /// </summary>
        private AmbienteDoSap MontarAmbiente(Mock<SAPbobsCOM.JournalVouchers>? preLancamentoDoSap,
            Mock<SAPbobsCOM.JournalEntries>? lancamento, Mock<SAPbobsCOM.JournalEntries_Lines>? linhasDoLancamento)
        {
            var company = new Mock<SAPbobsCOM.ICompany>();
            company.Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalVouchers)).Returns(preLancamentoDoSap?.Object!);
            company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoErroDoSap);
            company.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoErroDoSap);

            var controleDeTransacao = new Mock<IControleDeTransacao>();
            controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
            controleDeTransacao
                .Setup(x => x.Company<SAPbobsCOM.ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
                .Returns(company.Object);
            controleDeTransacao
                .Setup(x => x.DataConnection<DataConnection>(It.IsAny<string>()))
                .Returns<string>(bancoDeDados => _controleDeTransacaoReal.DataConnection<DataConnection>(bancoDeDados));

            return new AmbienteDoSap
            {
                ControleDeTransacao = controleDeTransacao,
                Company = company,
                Lancamento = lancamento!,
                LinhasDoLancamento = linhasDoLancamento!,
                PreLancamentoDoSap = preLancamentoDoSap!,
                Repositorio = new TodosOsPreLancamentoContabilSap(_empresaDoSapConectada, controleDeTransacao.Object,
                    _usuarioConectado, _mapeamentoCache)
            };
        }
    }
}
