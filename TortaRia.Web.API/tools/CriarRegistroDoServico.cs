// Creates the LiteDB registry entry that TortaRia.Web.API reads with --registered_service_id <id>,
// through the program's own registry types (stubs/InventApp.Client). The web host listens where the
// entry says (Schema, Host, Port), so the entry names this machine and the port given here:
//   INVENTAPP_DATA=/tmp/inventapp dotnet run TortaRia.Web.API/tools/CriarRegistroDoServico.cs -- 5710
// It prints the id of the new entry. The SAP connection points at this machine too: SQL Server's form, or,
// when CONEXAO_HANA holds a HANA connection string (the database stand-in: CONEXAO_HANA="$(bash .ci/pg-start)"),
// HANA's form with that string's SERVERNODE, UID, PWD and CURRENTSCHEMA (the company database). SERVICE_LAYER,
// when set, is the Service Layer address (the stand-in's, stubs/ServiceLayer: http://127.0.0.1:50000/b1s/v1).
#:project ../../stubs/InventApp.Client/InventApp.Client.csproj
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;
using System.Linq;

var servico = new Service
{
    Name = "TortaRiaWebAPI",
    AppName = "TortaRia.Web.API",
    AppVersion = "1.0.0",
    Schema = "http",
    Host = "127.0.0.1",
    Port = int.Parse(args.Length > 0 ? args[0] : "5710"),
    Connection = new ServiceConnection
    {
        Id = 1,
        Name = "localhost",
        ServerName = "127.0.0.1",
        DBProvider = (int)SapDBProvider.SQL2014,
        DBName = "SBODEMOBR",
        DBUser = "sa",
        SAPUserName = "manager",
        SAPHost = "127.0.0.1",
        ServiceLayer = System.Environment.GetEnvironmentVariable("SERVICE_LAYER") ?? "https://127.0.0.1:50000/b1s/v1"
    }
};
var hana = System.Environment.GetEnvironmentVariable("CONEXAO_HANA");
if (!string.IsNullOrEmpty(hana))
{
    var partes = hana.Split(';').Select(parte => parte.Split(new[] { '=' }, 2)).Where(parte => parte.Length == 2)
        .ToDictionary(parte => parte[0].Trim().ToUpperInvariant(), parte => parte[1].Trim());
    servico.Connection.DBProvider = (int)SapDBProvider.HANA;
    servico.Connection.ServerName = partes["SERVERNODE"];
    servico.Connection.DBUser = partes["UID"];
    servico.Connection.DBPassword = partes["PWD"];
    servico.Connection.DBName = partes["CURRENTSCHEMA"];
}
servico.ServiceConnectionId = servico.Connection.Id;
System.Console.WriteLine(new ServiceLiteDbRepositorio().Inserir(servico).AsInt32);
