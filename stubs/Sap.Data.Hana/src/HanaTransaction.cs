// Stand-in for Sap.Data.Hana.HanaTransaction: the transaction of the PostgreSQL connection behind a
// HanaConnection.
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    /// <summary>
    /// Forwards commit, rollback, isolation level and disposal to the wrapped inner DbTransaction,
    /// while reporting its HanaConnection as the connection.
    /// </summary>
    public sealed class HanaTransaction : DbTransaction
    {
        private readonly HanaConnection _conexao;

        internal HanaTransaction(HanaConnection conexao, DbTransaction interna)
        {
            _conexao = conexao;
            Interna = interna;
        }

        internal DbTransaction Interna { get; }

        public override IsolationLevel IsolationLevel => Interna.IsolationLevel;

        protected override DbConnection DbConnection => _conexao;

        public override void Commit() => Interna.Commit();

        public override void Rollback() => Interna.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Interna.Dispose();
            base.Dispose(disposing);
        }
    }
}
