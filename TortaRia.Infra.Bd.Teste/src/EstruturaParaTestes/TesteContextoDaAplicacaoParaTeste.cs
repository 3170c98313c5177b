/*
 * Supplies test doubles for the application context. One is an SBO company built lazily from the
 * configured CompanyDb. The other is a Service Layer API that returns whatever connection the test
 * assigns.
 */
using System.Security.Cryptography;
using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class SboCompanyParaTeste : ISboCompany<Company>
{
    private readonly IDbConnectionString _db;

    public Company _company;

    public SboCompanyParaTeste(IDbConnectionString db)
    {
        _db = db;
    }

    /// <summary>
    /// The company is built on first access and reused until Invalidate sets the field back to
    /// null, so the next access builds a fresh one.
    /// </summary>
    public Company EmpresaSboLogada
        => _company ??= new CompanyClass
        {
            CompanyDB = _db.CompanyDb,
            UserName = "manager",
            DbServerType = BoDataServerTypes.dst_MSSQL2016
        };

    public void Invalidate() => _company = null;
}

public class ServiceLayerApiConfiguravelParaTeste : IServiceLayerApi
{
    public SLConnection ConexaoParaRetornar { get; set; }

    /// <summary>
    /// Both methods ignore their argument and return ConexaoParaRetornar, which stays null until a
    /// test sets it.
    /// </summary>
    public SLConnection ObterServiceLayer(IDbConnectionStringApi dbConnectionStringApi = null)
        => ConexaoParaRetornar;

    public SLConnection CriarServiceLayerDoUsuario(IDbConnectionStringApi dbConnectionStringApi)
        => ConexaoParaRetornar;
}
