using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;

/// <summary>
/// Transaction control of the web APIs, one per request: the connections are opened on the company
/// of the request and closed on Dispose. Those APIs write to the ERP through the Service Layer, so
/// there is no DI API company to hand out.
/// </summary>
public class ControleDeTransacaoByRequest : IControleDeTransacao
{
    private readonly IDataConnectionFactory _dataConnectionFactory;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly List<LinqToDB.Data.DataConnection> _dataConnections = new List<LinqToDB.Data.DataConnection>();

    public ControleDeTransacaoByRequest(IDataConnectionFactory dataConnectionFactory, IEmpresaDoSapConectada empresaDoSapConectada)
    {
        _dataConnectionFactory = dataConnectionFactory;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    public IControleDeTransacao Crie()
    {
        return new ControleDeTransacaoByRequest(_dataConnectionFactory, _empresaDoSapConectada);
    }

    public T Company<T>(IEmpresaDoSapConectada empresaDoSap = null, IUsuarioConectado usuEmpresaDoSap = null) where T : class
    {
        throw new NotSupportedException("A API acessa o SAP pela Service Layer: não há conexão da DI API por requisição.");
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
    }

    public void RollBack()
    {
    }

    public void Dispose()
    {
        _dataConnections.ForEach(dataConnection => dataConnection.Close());
        _dataConnections.Clear();
    }
}
