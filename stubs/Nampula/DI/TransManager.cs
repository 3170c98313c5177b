// Stand-in for Nampula.DI (the add-on framework's data layer, not served): a transaction scope
// on the add-on's connection. Scopes nest; the outermost one commits when every scope was
// completed and rolls back otherwise.
using System;

namespace Nampula.DI
{
    public class TransManager : IDisposable
    {
        private static int _depth;
        private static bool _incomplete;
        private bool _completed;
        private bool _disposed;

        private TransManager()
        {
        }

        public static TransManager GetTrans()
        {
            var connection = Connection.Instance;
            if (_depth == 0)
            {
                connection.Transaction = connection.OpenConnection().BeginTransaction();
                _incomplete = false;
            }
            _depth++;
            return new TransManager();
        }

        public void Complete()
        {
            _completed = true;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (!_completed) _incomplete = true;
            if (--_depth > 0) return;

            var connection = Connection.Instance;
            var transaction = connection.Transaction;
            connection.Transaction = null;
            if (_incomplete) transaction.Rollback();
            else transaction.Commit();
            transaction.Dispose();
        }
    }
}
