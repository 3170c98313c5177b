/*
 * A linq2db connection that also exposes the IDbConnectionString it was built with and gives
 * commands no time limit, since ADO.NET treats a timeout of zero as waiting indefinitely.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using LinqToDB;
using LinqToDB.Common;
using LinqToDB.Data;
using System;
using System.Collections.Concurrent;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public class DataConnection : LinqToDB.Data.DataConnection
    {
        public DataConnection(DataOptions options, IDbConnectionString dbConnectionString) : base(options)
        {
            DbConnectionString = dbConnectionString;
            CommandTimeout = 0;
            // This is a process-wide linq2db setting, so each new connection sets it again for
            // every connection.
            Configuration.Linq.CacheSlidingExpiration = TimeSpan.FromDays(360);

        }
        public IDbConnectionString DbConnectionString { get; }
    }

    
}
