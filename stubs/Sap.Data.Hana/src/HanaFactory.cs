// Stand-in for Sap.Data.Hana.HanaFactory: the provider factory that FluentMigrator's Hana runner
// takes from this assembly (its static Instance).
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaFactory : DbProviderFactory
    {
        public static readonly HanaFactory Instance = new HanaFactory();

        public override DbConnection CreateConnection() => new HanaConnection();

        public override DbCommand CreateCommand() => new HanaCommand();

        public override DbParameter CreateParameter() => new HanaParameter();

        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }
}
