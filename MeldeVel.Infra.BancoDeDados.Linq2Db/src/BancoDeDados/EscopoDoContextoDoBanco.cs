/*
 * Keeps a connection-string source and a string-keyed set of database contexts for one scope, and
 * follows the standard dispose pattern so cleanup runs only once.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public class EscopoDoContextoDoBanco : IEscopoDoContextoDoBanco, IDisposable
    {
        private readonly IDbConnectionString _dbConnectionString;
        private readonly Dictionary<string, ContextoDoBancoDoSap> _contextos = new();
        /// <summary>
        /// Set at the end of Dispose(Boolean), so a second Dispose call skips the managed-cleanup
        /// branch.
        /// </summary>
        private Boolean _disposed;

        public EscopoDoContextoDoBanco(IDbConnectionString dbConnectionString)
        {
            _dbConnectionString = dbConnectionString;
        }

        
        public ContextoDoBancoDoSap Crie(String bancoDeDados)
        {
            return null;
        }


        /// <summary>
        /// disposing is true when reached through the public Dispose().
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    foreach (var contexto in _contextos)
                    {
                    }
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this instance, since cleanup already ran.
            GC.SuppressFinalize(this);
        }
    }
}
