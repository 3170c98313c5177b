/*
 * Supplies SAP Business One DI API Company objects. Crie reuses the company already logged in the
 * client when no company is given or its CompanyDb matches the connected one ignoring case;
 * otherwise it logs in anew. ObterEmpresa always logs in anew. A new login takes server and
 * database credentials from IDbConnectionString and the user's SAP credentials. It uses HANA as
 * server type when the connection string says so, and otherwise copies the logged company's type.
 * Both paths set XML export to single-document strings.
 */
using MeldeVel.Dominio.Integridade;
using SAPbobsCOM;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class SboCompanyFactory: ISboCompanyFactory
{
    private readonly ISboCompany<ICompany> _companyFromTelas;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IDbConnectionString _dbConnectionString;

    public SboCompanyFactory(ISboCompany<ICompany> companyFromTelas,IEmpresaDoSapConectada empresaDoSapConectada, IDbConnectionString dbConnectionString)
    {
        _companyFromTelas = companyFromTelas;
        _empresaDoSapConectada = empresaDoSapConectada;
        _dbConnectionString = dbConnectionString;
    }

    public ICompany Crie(IEmpresaDoSapConectada empresaDoSap,IUsuarioConectado usuarioDoSap)
    {
        // Example: "SBO_A" matches a connected "sbo_a" here, but ObterEmpresaDoSapConectada then
        // compares case-sensitively with the logged company's CompanyDB.
        if (empresaDoSap == null || string.Equals(empresaDoSap.CompanyDb, _empresaDoSapConectada.CompanyDb, StringComparison.OrdinalIgnoreCase))
            return ObterEmpresaDoSapConectada();

        return ObterPorLoggin(empresaDoSap, usuarioDoSap);
    }
    public ICompany ObterEmpresa(IEmpresaDoSapConectada empresaDoSap,IUsuarioConectado usuarioDoSap)
    {
        var result = ObterPorLoggin(empresaDoSap, usuarioDoSap);
        return result;
    }

    private ICompany ObterPorLoggin(IEmpresaDoSapConectada empresaDoSap,IUsuarioConectado usuarioDoSap)
    {
        var result = new SAPbobsCOM.Company();
        result.Server = _dbConnectionString.Server;
        result.CompanyDB = empresaDoSap.CompanyDb;
        result.DbServerType = _dbConnectionString.IsHana  ? BoDataServerTypes.dst_HANADB : ObterServerType();
        result.DbUserName = _dbConnectionString.DbUser;
        result.DbPassword = _dbConnectionString.DbPassword;
        result.UserName =  usuarioDoSap.UserName;
        result.Password = usuarioDoSap.Password;
        result.UseTrusted = false;
        result.XmlExportType = BoXmlExportTypes.xet_SingleDocument;
        result.XMLAsString   = true;
        //Retorno é diferente de 0 quando ocorre algum problema na conexão.
        if (result.Connect() != 0)
        {
            throw new Exception( result.ObterUltimaMensagem("SAP DI API"));
        }
        return result;
    }
    private BoDataServerTypes ObterServerType()
    {
        return _companyFromTelas.EmpresaSboLogada.DbServerType;
    }

    private ICompany ObterEmpresaDoSapConectada()
    {
        var result = _companyFromTelas.EmpresaSboLogada;
        // Checks that the company logged in the client is the one configured as connected before
        // handing it out.
        if (!_empresaDoSapConectada.CompanyDb.Equals(result.CompanyDB))
            throw new Exception("A empresa do SAP e o usuário não foi passado!");

        result.XmlExportType = BoXmlExportTypes.xet_SingleDocument;
        result.XMLAsString = true;
        return result;
    }
}
