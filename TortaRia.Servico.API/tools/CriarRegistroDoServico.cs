// Creates the LiteDB registry entry that TortaRia.Servico.API reads with --registered_service_id=<id>,
// through the program's own registry types (stubs/InventApp.Client): the address it listens on
// (Host, Port), the LiteDB log file beside the registry (BancoDadosLog), the SAP connection and the
// client id and secret its login takes. Run with Mono's
// C# shell, with the assemblies that the net48 build of 001 copies beside its program:
//   B=MeldeVel.Service/bin/Debug/net48
//   INVENTAPP_DATA=/tmp/inventapp-api csharp -r:$B/System.Buffers.dll -r:$B/LiteDB.dll -r:$B/InventApp.Client.dll TortaRia.Servico.API/tools/CriarRegistroDoServico.cs
// It prints the id of the new entry. The connection points at this machine: SQL Server's form, or,
// when CONEXAO_HANA holds a HANA connection string (the database stand-in: CONEXAO_HANA="$(bash .ci/pg-start)"),
// HANA's form with that string's SERVERNODE, UID, PWD and CURRENTSCHEMA (the company database).
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;

var servico = new Service
{
    Name = "TortaRiaServicoApi",
    AppName = "TortaRia.Servico.API",
    Schema = "http",
    Host = "127.0.0.1",
    Port = 5011,
    BancoDadosLog = "TortaRiaServicoApi-log.db",
    Connection = new ServiceConnection
    {
        Id = 1,
        Name = "localhost",
        ServerName = "127.0.0.1",
        DBProvider = (int)SapDBProvider.SQL2014,
        DBName = "SBODEMOBR",
        DBUser = "sa",
        SAPUserName = "manager",
        SAPHost = "127.0.0.1"
    }
};
servico.Parametros.Add(new Parametro { Nome = "CLIENT_ID", Valor = "cliente-local" });
servico.Parametros.Add(new Parametro { Nome = "CLIENT_SECRET", Valor = "segredo-local" });
var hana = System.Environment.GetEnvironmentVariable("CONEXAO_HANA");
if (!string.IsNullOrEmpty(hana))
{
    var partes = hana.Split(';').Select(parte => parte.Split(new[] { '=' }, 2)).Where(parte => parte.Length == 2)
        .ToDictionary(parte => parte[0].Trim().ToUpperInvariant(), parte => parte[1].Trim());
    servico.Connection.DBProvider = (int)SapDBProvider.HANA;
    servico.Connection.ServerName = partes["SERVERNODE"];
    servico.Connection.SAPHost = partes["SERVERNODE"]; // the DI API's server on HANA (SboApiCompany)
    servico.Connection.DBUser = partes["UID"];
    servico.Connection.DBPassword = partes["PWD"];
    servico.Connection.DBName = partes["CURRENTSCHEMA"];
}
servico.ServiceConnectionId = servico.Connection.Id;
System.Console.WriteLine(new ServiceLiteDbRepositorio().Inserir(servico).AsInt32);
