/*
 * Wraps another user-field repository and forwards each query to it, while Incluir and
 * CriarTabelaUsuario do nothing, so tests can ask which SAP user fields and tables exist without
 * anything being created. The wrapped instance comes in through the constructor and is used for
 * every lookup.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class CamposDeUsuariosDoSapSemDiApiParaTeste : ITodosOsCamposDeUsuariosDoSap
{
    private readonly ITodosOsCamposDeUsuariosDoSap _camposDeUsuariosDoSap;

    public CamposDeUsuariosDoSapSemDiApiParaTeste(
        ITodosOsCamposDeUsuariosDoSap camposDeUsuariosDoSap)
    {
        _camposDeUsuariosDoSap = camposDeUsuariosDoSap;
    }

    public List<CampoDeUsuarioDoSap> ObterTodos(IEmpresaLogada empresa, params string[] tabelas)
        => _camposDeUsuariosDoSap.ObterTodos(empresa, tabelas);

    public bool ExisteCampo(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
        => _camposDeUsuariosDoSap.ExisteCampo(empresa, tabela, nomeDoCampo);

    public bool ExisteCampoIgual(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
        => _camposDeUsuariosDoSap.ExisteCampoIgual(empresa, tabela, nomeDoCampo);

    public bool ExisteCampos(IEmpresaLocal empresaLocal, CampoDeUsuarioDoSap camposDeUsuarioDoSap)
        => _camposDeUsuariosDoSap.ExisteCampos(empresaLocal, camposDeUsuarioDoSap);

    /// <summary>
    /// Empty body: the fields passed in are discarded and never reach the wrapped instance, so a
    /// test run adds no user fields.
    /// </summary>
    public void Incluir(EmpresaLocal empresaLocal = default!, params CampoDeUsuarioDoSap[] camposDeUsuarioDoSap)
    {
    }

    /// <summary>
    /// Also empty: no user table is created, even though ExisteTabelaDeUsuario still asks the
    /// wrapped instance.
    /// </summary>
    public void CriarTabelaUsuario(string nomeDaTabela, string descricaoDaTabela, EmpresaLocal empresaLocal = default!)
    {
    }

    public bool ExisteTabelaDeUsuario(string nomeDaTabela, EmpresaLocal empresaLocal = default!)
        => _camposDeUsuariosDoSap.ExisteTabelaDeUsuario(nomeDaTabela, empresaLocal);
}
