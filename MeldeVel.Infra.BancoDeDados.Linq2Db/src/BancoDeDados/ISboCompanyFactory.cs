/*
 * Produces SAPbobsCOM ICompany objects from a connected SAP company and user. Crie and
 * ObterEmpresa share one signature.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public interface ISboCompanyFactory
    {
        ICompany Crie(IEmpresaDoSapConectada empresaDoSap, IUsuarioConectado usuarioDoSap);
        ICompany ObterEmpresa(IEmpresaDoSapConectada empresaDoSap, IUsuarioConectado usuarioDoSap);
    }
}
