// Creates the LiteDB registry entry that MeldeVel.Service.exe reads with registered_service_id=<id>,
// through the program's own registry types (stubs/InventApp.Client). Run with Mono's C# shell, with
// the assemblies that the net48 build copies beside the program (LiteDB needs System.Buffers):
//   B=001_MeldeVelService/bin/Debug/net48
//   INVENTAPP_DATA=/tmp/inventapp csharp -r:$B/System.Buffers.dll -r:$B/LiteDB.dll -r:$B/InventApp.Client.dll 001_MeldeVelService/tools/CriarRegistroDoServico.cs
// It prints the id of the new entry. The connection points at this machine.
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.ServicesConnection;

var servico = new Service
{
    Name = "MeldeVelGeracaoCobranca",
    AppName = "MeldeVel.Service",
    AppVersion = "1.0.0",
    Arguments = "--mult-geracao-cobranca",
    IntervaloEmMinutos = 5,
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
servico.ServiceConnectionId = servico.Connection.Id;
System.Console.WriteLine(new ServiceLiteDbRepositorio().Inserir(servico).AsInt32);
