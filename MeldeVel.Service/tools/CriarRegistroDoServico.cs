// Creates the LiteDB registry entry that MeldeVel.Service.exe reads with registered_service_id=<id>,
// through the program's own registry types (stubs/InventApp.Client). Run with Mono's C# shell, with
// the assemblies that the net48 build copies beside the program (LiteDB needs System.Buffers):
//   B=MeldeVel.Service/bin/Debug/net48
//   INVENTAPP_DATA=/tmp/inventapp csharp -r:$B/System.Buffers.dll -r:$B/LiteDB.dll -r:$B/InventApp.Client.dll MeldeVel.Service/tools/CriarRegistroDoServico.cs
// It prints the id of the new entry. The job's log goes to the LiteDB file that BancoDadosLog names,
// beside the registry. The connection points at this machine: SQL Server's form, or,
// when CONEXAO_HANA holds a HANA connection string (the database stand-in: CONEXAO_HANA="$(bash .ci/pg-start)"),
// HANA's form with that string's SERVERNODE, UID, PWD and CURRENTSCHEMA (the company database).
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;

var servico = new Service
{
    Name = "MeldeVelGeracaoCobranca",
    AppName = "MeldeVel.Service",
    AppVersion = "1.0.0",
    Arguments = "--mult-geracao-cobranca",
    IntervaloEmMinutos = 5,
    BancoDadosLog = "MeldeVelGeracaoCobranca-log.db",
    Connection = new ServiceConnection
    {
        Id = 1,
        Name = "localhost",
        ServerName = "localhost",
        DBProvider = (int)SapDBProvider.SQL2014,
        DBName = "SBODEMOBR",
        DBUser = "sa",
        SAPUserName = "manager",
        SAPHost = "localhost"
    }
};
var hana = System.Environment.GetEnvironmentVariable("CONEXAO_HANA");
if (!string.IsNullOrEmpty(hana))
{
    var partes = hana.Split(';').Select(parte => parte.Split(new[] { '=' }, 2)).Where(parte => parte.Length == 2)
        .ToDictionary(parte => parte[0].Trim().ToUpperInvariant(), parte => parte[1].Trim());
    servico.Connection.DBProvider = (int)SapDBProvider.HANA;
    servico.Connection.ServerName = partes["SERVERNODE"];
    servico.Connection.SAPHost = partes["SERVERNODE"]; // the DI API's server on HANA (SetStartup)
    servico.Connection.DBUser = partes["UID"];
    servico.Connection.DBPassword = partes["PWD"];
    servico.Connection.DBName = partes["CURRENTSCHEMA"];
}
servico.ServiceConnectionId = servico.Connection.Id;
System.Console.WriteLine(new ServiceLiteDbRepositorio().Inserir(servico).AsInt32);
