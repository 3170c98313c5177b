/*
 * Shared names for the database layer: connection-string keys, the common database name per
 * engine, the add-on database name, and engine labels for providers and migrations.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class ConstantesDoBancoDados
{
    public const string CONECTION_STRING = "B1Connection";
    public const string CONECTION_STRING_ADDON = "AddOnConnection";
    /// <summary>
    /// DbConnectionString.CommonDb chooses between these two by IsHana.
    /// </summary>
    public const string COMMONDB_NAME_SQL = "SBO-COMMON";
    public const string COMMONDB_NAME_HANA = "SBOCOMMON";
    public const string BancoDeDadosDoAddOn = "IntegrationBank";

    public static string Hana = "Hana";
    public static string Sql = "Sql";
    public static string SqlServerForMigration = "SqlServer";
    public static string HanaForMigration = "Hana";
}
