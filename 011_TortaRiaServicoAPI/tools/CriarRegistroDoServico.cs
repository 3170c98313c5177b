// Creates the LiteDB registry entry that TortaRia.Servico.API reads with --registered_service_id=<id>,
// through the program's own registry types (stubs/InventApp.Client): the address it listens on
// (Host, Port), the SAP connection and the client id and secret its login takes. Run with Mono's
// C# shell, with the assemblies that the net48 build of 001 copies beside its program:
//   B=001_MeldeVelService/bin/Debug/net48
//   INVENTAPP_DATA=/tmp/inventapp-api csharp -r:$B/System.Buffers.dll -r:$B/LiteDB.dll -r:$B/InventApp.Client.dll 011_TortaRiaServicoAPI/tools/CriarRegistroDoServico.cs
// It prints the id of the new entry. The connection points at this machine.
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;

var servico = new Service
{
    Name = "TortaRiaServicoApi",
    AppName = "TortaRia.Servico.API",
    Schema = "http",
    Host = "127.0.0.1",
    Port = 5011,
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
servico.ServiceConnectionId = servico.Connection.Id;
System.Console.WriteLine(new ServiceLiteDbRepositorio().Inserir(servico).AsInt32);
