// Creates the company database and the add-on's database (IntegrationBank) as HANA schemas where
// CONEXAO_HANA points (the database stand-in: CONEXAO_HANA="$(bash .ci/pg-start)", CURRENTSCHEMA the
// company) and runs MeldeVel.Infra.BancoDeDados.Linq2Db's migration runners on them, set up by the service's own registrations
// (InjecaoDependenciaInfraServico, SetStartup), as the service does before its licence check. The
// SAP-side migrations connect the DI API company of the service's entry (IInformacoesAmbiente): one
// that names this connection, with its log beside the registry (INVENTAPP_DATA), as CarregarInicio does.
// Run with Mono's C# shell beside the net48 build, after the company's SAP tables are made
// (stubs/Sap.Data.Hana/EmpresaDoSap.sql):
//   B=MeldeVel.Service/bin/Debug/net48; R=""
//   for a in System.Buffers LiteDB InventApp.Client Sap.Data.Hana.v4.5 MeldeVel.Infra.BancoDeDados.Linq2Db MeldeVel.Dominio FluentMigrator.Runner.Core \
//     Microsoft.Extensions.DependencyInjection.Abstractions Microsoft.Extensions.DependencyInjection; do R="$R -r:$B/$a.dll"; done
//   CONEXAO_HANA="$(bash .ci/pg-start)" csharp -r:System.Data -r:$B/MeldeVel.Service.exe $R MeldeVel.Service/tools/MigrarBancoDaEmpresa.cs
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sap.Data.Hana;

var partes = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = System.Environment.GetEnvironmentVariable("CONEXAO_HANA") };
var conexao = new DbConnectionString
{
    IsHana = true,
    Server = (string)partes["SERVERNODE"],
    DbUser = (string)partes["UID"],
    DbPassword = (string)partes["PWD"],
    CompanyDb = (string)partes["CURRENTSCHEMA"],
    UserName = "manager",
    BancoDoAddon = "IntegrationBank"
};
using (var banco = new HanaConnection(conexao.ConnectionStringSemBanco))
{
    banco.Open();
    foreach (var esquema in new[] { conexao.CompanyDb, conexao.BancoDoAddon })
    {
        var consulta = banco.CreateCommand();
        consulta.CommandText = "SELECT COUNT(*) FROM SYS.SCHEMAS WHERE SCHEMA_NAME = :nome";
        consulta.Parameters.Add(new HanaParameter("nome", esquema));
        if (System.Convert.ToInt32(consulta.ExecuteScalar()) > 0)
            continue;
        var criacao = banco.CreateCommand();
        criacao.CommandText = "CREATE SCHEMA \"" + esquema + "\"";
        criacao.ExecuteNonQuery();
    }
}
var services = new ServiceCollection();
services.CarregarInjecaoDependencia();
var startup = new SetStartup();
startup.AtribuirConnectString(conexao, services);
startup.AtribuirBancoDeDadosAddOn(conexao.CompanyDb, conexao.BancoDoAddon, false, services);
startup.AtribuirEmpresaLogada(conexao.CompanyDb, false, true, services);
startup.AtribuirUsuarioConectado(1, conexao.UserName, null, services);
startup.AtribuirSboCompany(services);
startup.AtribuirEmpresaLocalLogada(conexao.CompanyDb, services);
var servico = new Service
{
    Name = "MigrarBancoDaEmpresa",
    BancoDadosLog = "MigrarBancoDaEmpresa-log.db",
    Connection = new ServiceConnection
    {
        DBProvider = (int)SapDBProvider.HANA, ServerName = conexao.Server, DBName = conexao.CompanyDb,
        DBUser = conexao.DbUser, DBPassword = conexao.DbPassword, SAPUserName = conexao.UserName, SAPHost = conexao.Server
    }
};
var registro = new ServiceLiteDbRepositorio();
var comAmbiente = services.AddScoped<IInformacoesAmbiente>(x => new InformacoesAmbiente { NomeMaquina = System.Environment.MachineName, ServicoDeConexao = servico });
var comLog = services.AddScoped<RepositorioLiteDb<EventoLog>>(x => new EventoLogLiteDbRepository(servico.BancoDadosLog, registro));
services.AtualizarProvider();
var provedor = PadraoParaInjecaoDependeciaDb.ServiceProvider = InjecaoDependenciaInfraServico.ServiceProvider;
new TortaRiaCobrancaPreMigrationRunner(conexao, provedor.GetRequiredService<ITipoDeAmbiente>()).GetMigrationRunner().MigrateUp();
provedor.GetRequiredService<IMeldeVelMigrationRunner>().GetMigrationRunner().MigrateUp();
provedor.GetRequiredService<IMeldeVelCobrancaMigrationRunner>().GetMigrationRunner().MigrateUp();
