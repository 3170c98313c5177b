/*
 * Exposes the connection string held by the registered IDbConnectionString and throws when it is
 * null. ConnectionStringBuilder is an independent settable property that this class never fills.
 */
namespace MeldeVel.UI.Inicializacao.Migracoes;

using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using System;
using System.Data.Common;

public class StringDeConexaoCorrente : IStringDeConexaoCorrente
{
    private readonly IDbConnectionString _dbConnectionString;

    public StringDeConexaoCorrente(IDbConnectionString dbConnectionString)
    {
        _dbConnectionString = dbConnectionString;
    }

    public string StringDeConexao
    {
        get
        {
            // Read on every access rather than cached, so it reflects the current value of the
            // underlying IDbConnectionString.
            if (_dbConnectionString.ConnectionString == null)
                throw new Exception("ConnectionStringBuilder não pode ser nulo");
            return _dbConnectionString.ConnectionString;
        }
    }

    public DbConnectionStringBuilder ConnectionStringBuilder { get; set; }
}
