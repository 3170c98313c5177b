using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using SAPbobsCOM;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;

/// <summary>
/// One unit of work: each company handed out by Company is opened in a DI API transaction, which
/// Complete commits and RollBack (or Dispose without Complete) rolls back. The connections handed out
/// by DataConnection are closed on Dispose (a query still to be read reopens its own); their
/// transactions stay with their callers.
/// </summary>
public class ControleDeTransacoes : IControleDeTransacao
{
    private readonly ISboCompanyFactory _companyFactory;
    private readonly IDataConnectionFactory _dataConnectionFactory;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly List<ICompany> _companies = new List<ICompany>();
    private readonly List<LinqToDB.Data.DataConnection> _dataConnections = new List<LinqToDB.Data.DataConnection>();

    public ControleDeTransacoes(ISboCompanyFactory companyFactory, IDataConnectionFactory dataConnectionFactory, IEmpresaDoSapConectada empresaDoSapConectada)
    {
        _companyFactory = companyFactory;
        _dataConnectionFactory = dataConnectionFactory;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    public IControleDeTransacao Crie()
    {
        return new ControleDeTransacoes(_companyFactory, _dataConnectionFactory, _empresaDoSapConectada);
    }

    public T Company<T>(IEmpresaDoSapConectada empresaDoSap = null, IUsuarioConectado usuEmpresaDoSap = null) where T : class
    {
        var company = _companyFactory.Crie(empresaDoSap, usuEmpresaDoSap);
        if (!company.InTransaction)
            company.StartTransaction();

        if (!_companies.Contains(company))
            _companies.Add(company);

        return company as T;
    }

    public T DataConnection<T>(IEmpresaDoSapConectada empresaDoSap = null) where T : class
    {
        return DataConnection<T>((empresaDoSap ?? _empresaDoSapConectada).CompanyDb);
    }

    public T DataConnection<T>(string database) where T : class
    {
        var dataConnection = _dataConnectionFactory.Crie(database);
        _dataConnections.Add(dataConnection);
        return dataConnection as T;
    }

    public void Complete()
    {
        EncerrarTransacoes(BoWfTransOpt.wf_Commit);
    }

    public void RollBack()
    {
        EncerrarTransacoes(BoWfTransOpt.wf_RollBack);
    }

    public void Dispose()
    {
        EncerrarTransacoes(BoWfTransOpt.wf_RollBack);
        _dataConnections.ForEach(dataConnection => dataConnection.Close());
        _dataConnections.Clear();
    }

    private void EncerrarTransacoes(BoWfTransOpt tipoDeEncerramento)
    {
        foreach (var company in _companies.Where(company => company.InTransaction))
            company.EndTransaction(tipoDeEncerramento);

        _companies.Clear();
    }
}
