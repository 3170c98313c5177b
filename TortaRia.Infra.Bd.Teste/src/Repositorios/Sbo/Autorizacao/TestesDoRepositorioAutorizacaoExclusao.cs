/*
 * Tests that AutorizacaoExclusao removes a user permission entry through mocked SAP DI API objects
 * when that entry exists.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Autorizacao;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Autorizacao;

public class TestesDoRepositorioAutorizacaoExclusao
{
    /// <summary>
    /// This is the key passed to GetByKey, and the stub answers true only for this exact value.
    /// </summary>
    private const string PermissaoDeAdmCreditoComErro = "IB2_CBE_ADC_CF";

    private readonly Mock<IUsuarioConectado> _usuarioDoSapConectado;
    private readonly Mock<IEmpresaDoSapConectada> _empresaDoSapConectada;
    private readonly Mock<IControleDeTransacao> _controleDeTransacao;
    private readonly Mock<ICompany> _company;
    private readonly Mock<UserPermissionTree> _userPermissionTree;
    private readonly AutorizacaoExclusao _autorizacaoExclusao;

    /// <summary>
    /// The stubs make GetByKey find the key and make Remove return 0, the DI API success code. The
    /// test then expects one call to Remove and one transaction ended with a rollback.
    /// </summary>
    [Fact]
    public void Deve_remover_a_autorizacao_quando_ela_existir()
    {
        _userPermissionTree.Setup(x => x.GetByKey(PermissaoDeAdmCreditoComErro)).Returns(true);
        _userPermissionTree.Setup(x => x.Remove()).Returns(0);

        _autorizacaoExclusao.ExcluirAutorizacaoSeNecessario();

        _userPermissionTree.Verify(x => x.Remove(), Times.Once());
        _company.Verify(x => x.EndTransaction(BoWfTransOpt.wf_RollBack), Times.Once());
    }

    private void ExcluirAutorizacao()
    {
        _autorizacaoExclusao.ExcluirAutorizacaoSeNecessario();
    }
}
