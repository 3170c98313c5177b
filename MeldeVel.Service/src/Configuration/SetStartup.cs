/*
 * Registers per-session values (company database, add-on database, environment type, logged user,
 * connection strings) as scoped services and builds the SAP Business One DI API connection.
 * AtribuirSboCompany rebuilds the provider to resolve the ITiposDeConexaoComBancoDeDados and
 * IEmpresaDoSapConectada registered by AtribuirEmpresaLogada, so that method must run first. It
 * then registers one SboCompany that every scope shares, and rebuilds again to resolve the
 * factories handed to ControleDeTransacoes. SboCompany connects on first use, picking HANA or a
 * SQL Server version, and starts a transaction. The connection lasts until DesconectarDiApi
 * resolves that shared instance and invalidates it.
 */
using System;
using SAPbobsCOM;
using BancoDeDadosLinq2Db = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum;
using System.Runtime.InteropServices;
using InventApp.Client.LiteDbLoggers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Company = SAPbobsCOM.Company;


namespace MeldeVel.Service.Configuration
{
    public interface ISetStartup
    {
        void AtribuirBancoDeDadosAddOn(string companyDb, string bancoDeDadosAddon, bool ambienteCloud, IServiceCollection services);
        void AtribuirEmpresaLogada(string companyDb, bool ambienteCloud, bool isHana, IServiceCollection services);
        void AtribuirUsuarioConectado(int userId, string userName, string userPassw, IServiceCollection services);
        void AtribuirConnectString(DbConnectionString dbConnectionString, IServiceCollection services);
        void AtribuirSboCompany(IServiceCollection services);
        void AtribuirEmpresaLocalLogada(string companyDb, IServiceCollection services);


        void DesconectarDiApi();
        void AtribuirConnectStringApi(DbConnectionStringApi dbConnectionStringApi, IServiceCollection services);



    }

    public class SetStartup : ISetStartup
    {
        public void AtribuirEmpresaLocalLogada(string companyDb, IServiceCollection services)
        {
            // Both registrations carry the same companyDb; each scope gets fresh objects holding
            // that one value.
            services.AddScoped<IEmpresaLocal>(x => new EmpresaLocal
            {
                BancoDeDados = companyDb
            });

            services.AddScoped<IEmpresaLocalLogada>(c => new EmpresaLocalLogada
            {
                BancoDeDados = companyDb
            });


        }

        public void DesconectarDiApi()
        {
            var sboCompany = InjecaoDependenciaInfraServico.Resolve<ISboCompany<SAPbobsCOM.ICompany>>(this);

            // When resolution yields null there is nothing to disconnect.
            if (sboCompany == null)
                return;

            sboCompany.Invalidate();
        }


        public void AtribuirBancoDeDadosAddOn(string companyDb, string bancoDeDadosAddon, bool ambienteCloud, IServiceCollection services)
        {
            // In a cloud environment the company database name is used and bancoDeDadosAddon is
            // ignored; e.g. ambienteCloud true, companyDb "SBO_A", bancoDeDadosAddon "ADDON" gives
            // "SBO_A", while false gives "ADDON".
            services.AddScoped<IBancoDeDadosAddon>(c => new BancoDeDadosAddon
            {
                BancoDeDados = ambienteCloud ? companyDb : bancoDeDadosAddon
            });


            services.AddScoped<ITipoDeAmbiente>(c => new TipoDeAmbiente
            {
                AmbienteCloud = ambienteCloud
            });
        }

        public void AtribuirEmpresaLogada(string companyDb, bool ambienteCloud, bool isHana, IServiceCollection services)
        {
            services.AddScoped<ITiposDeConexaoComBancoDeDados>(c => new TiposDeConexaoComBancoDeDados()
            {
                EhHana = isHana
            });

            services.AddScoped<IEmpresaLogada>(c => new EmpresaLogada
            {
                CompanyDb = companyDb
            });



            // Both flags go through the constructor, and the database name goes through the
            // initializer.
            services.AddScoped<IEmpresaDoSapConectada>(c => new EmpresaDoSapConectada(ambienteCloud, isHana)
            {
                CompanyDb = companyDb
            });

        }

        public void AtribuirSboCompany(IServiceCollection services)
        {
            // Rebuilt so registrations made so far, including the connection type from
            // AtribuirEmpresaLogada, can be resolved here.
            InjecaoDependenciaInfraServico.AtualizarProvider(services);
            var tiposDeConexaoComBancoDeDados = InjecaoDependenciaInfraServico.Resolve<ITiposDeConexaoComBancoDeDados>(this);

            var sboCompany = new SboCompany(tiposDeConexaoComBancoDeDados);
            // The lambda returns the same captured instance, so despite AddScoped every scope
            // shares one DI API connection and one transaction.
            services.AddScoped<ISboCompany<SAPbobsCOM.ICompany>>(x => sboCompany);


            // Rebuilt again so the new ISboCompany registration is visible to later Resolve calls,
            // such as the one in DesconectarDiApi.
            InjecaoDependenciaInfraServico.AtualizarProvider(services);

            // Resolved once here and captured; every ControleDeTransacoes built later receives
            // these same instances.
            var companyFactory = InjecaoDependenciaInfraServico.Resolve<ISboCompanyFactory>(this);
            var dataConnectionFactory = InjecaoDependenciaInfraServico.Resolve<IDataConnectionFactory>(this);
            var empresaDoSapConectada = InjecaoDependenciaInfraServico.Resolve<IEmpresaDoSapConectada>(this);


            services.AddScoped<IControleDeTransacao>(x =>
                new ControleDeTransacoes(companyFactory, dataConnectionFactory, empresaDoSapConectada));


        }
        public void AtribuirUsuarioConectado(int userId, string userName, string userPassw, IServiceCollection services)
        {
            services.AddScoped<IUsuarioConectado>(c => new UsuarioConectado()
            {
                UserId = userId,
                UserName = userName,
                Password = userPassw
            });
        }

        public void AtribuirConnectString(DbConnectionString dbConnectionString, IServiceCollection services)
        {
            // The caller's object is returned as is to every scope, so changes to it are seen
            // everywhere.
            services.AddScoped<IDbConnectionString>(c => dbConnectionString);
        }

        public void AtribuirConnectStringApi(DbConnectionStringApi dbConnectionStringApi, IServiceCollection services)
        {
            services.AddScoped<IDbConnectionStringApi>(c => dbConnectionStringApi);
        }


    }


    public class UsuarioConectado : IUsuarioConectado
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
    public class SboCompany : ISboCompany<Company>
    {
        /// <summary>
        /// Null until the first read of EmpresaSboLogada and again after Invalidate.
        /// </summary>
        private Company _company;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        /// <summary>
        /// Filled in GetDiCompany before PreencherDadosDeConexaoDeAcordoComServidor, which may call
        /// ObterTipoDeServidorSql that reads it.
        /// </summary>
        private ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;

        public SboCompany(ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados)
        {
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        }

        /// <summary>
        /// Connects lazily; after Invalidate the next read opens a new connection.
        /// </summary>
        public Company EmpresaSboLogada { get { _company = _company ?? GetDiCompany(); return _company; } }
        public void Invalidate()
        {
            // Nothing to release when never connected or already invalidated.
            if (_company == null)
                return;

            // Only a live connection is disconnected. Either way the company is released as a
            // COM object and cleared.
            if (_company.Connected)
                _company.Disconnect();
            Marshal.ReleaseComObject(_company);
            _company = null;
        }

        private Company GetDiCompany()
        {
            _todasAsVersaoDoBancoDeDados = InjecaoDependenciaInfraServico.Resolve<ITodasAsVersaoDoBancoDeDados>(this);

            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            var servico = informacoesAmbiente.ServicoDeConexao;
            // With no stored Connection an empty ServiceConnection is used, so every login field
            // comes from its defaults.
            var conexaoServico = servico.Connection ?? new InventApp.Client.ServicesConnection.ServiceConnection();


            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<InventApp.Client.InfrasLiteDb.RepositorioLiteDb<InventApp.Client.LiteDbLoggers.EventoLog>>(this);

            // A new factory is built on each connection attempt, writing Debug and higher entries
            // to the LiteDB event log repository.
            var loggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(c =>
            {

                c.AddDbLiteProvider(todoOsEventoLogRepositorio, Microsoft.Extensions.Logging.LogLevel.Debug);
            });

            var logger = loggerFactory.CreateLogger<SboCompany>();

            logger.LogInformation($"Tentando Connectar com a Empresa [{conexaoServico.DBName}]");


            Company sboCompany = new Company()
            {
                CompanyDB = conexaoServico.DBName,
                DbPassword = conexaoServico.DBPassword,
                DbUserName = conexaoServico.DBUser,
                Password = conexaoServico.SAPUserPassword,
                UserName = conexaoServico.SAPUserName,
                UseTrusted = false,
                language = BoSuppLangs.ln_Portuguese_Br,
            };

            // Must follow the initializer and precede Connect, since it sets the server and
            // database type that Connect uses.
            PreencherDadosDeConexaoDeAcordoComServidor(sboCompany, conexaoServico);


            // Set only when given; otherwise the Company object keeps its own SLDServer.
            if (!string.IsNullOrEmpty(conexaoServico.SLDServer))
                sboCompany.SLDServer = conexaoServico.SLDServer;


            //Conecta na empresa do Sap
            int intConexao = sboCompany.Connect();
            // Connect returns 0 on success. Any other code is logged with the DI API's last error
            // text and thrown, so _company stays null and the next access tries again.
            if (intConexao != 0)
            {
                var msg = "Não foi possível conectar a empresa : " + sboCompany.CompanyDB + " \nError : " + sboCompany.GetLastErrorDescription();
                logger.LogError(msg);
                throw new Exception(msg);
            }
            logger.LogInformation("Conexão com a empresa [" + conexaoServico.DBName + "] estabelecida com sucesso!");

            // Callers receive the company already inside a transaction.
            if (!sboCompany.InTransaction)
                sboCompany.StartTransaction();


            return sboCompany;


        }


        private void PreencherDadosDeConexaoDeAcordoComServidor(Company sboCompany, InventApp.Client.ServicesConnection.ServiceConnection conexaoServico)
        {
            // HANA uses SAPHost and XML as strings; SQL Server uses FullServerName, a
            // version-specific server type and export/import XML mode.
            if (_tiposDeConexaoComBancoDeDados.IsHana())
            {
                sboCompany.Server = conexaoServico.SAPHost;
                sboCompany.DbServerType = BoDataServerTypes.dst_HANADB;
                sboCompany.XMLAsString = true;
            }
            else
            {
                sboCompany.Server = conexaoServico.FullServerName;
                sboCompany.DbServerType = ObterTipoDeServidorSql();
                sboCompany.XmlExportType = BoXmlExportTypes.xet_ExportImportMode;
            }
        }

        private BoDataServerTypes ObterTipoDeServidorSql()
        {
            // Reads the version through the repository resolved in GetDiCompany, so this runs only
            // after that assignment.
            var versaoDoBancoDeDados = _todasAsVersaoDoBancoDeDados.Obter();

            // Maps the version code to the DI API enum; e.g. "15" gives dst_MSSQL2019, and any
            // unlisted code such as "17" or "9" falls back to dst_MSSQL2014.
            switch (versaoDoBancoDeDados.Codigo)
            {
                case "16": return BoDataServerTypes.dst_MSSQL2022;
                case "15": return BoDataServerTypes.dst_MSSQL2019;
                case "14": return BoDataServerTypes.dst_MSSQL2017;
                case "13": return BoDataServerTypes.dst_MSSQL2016;
                case "12": return BoDataServerTypes.dst_MSSQL2014;
                case "11": return BoDataServerTypes.dst_MSSQL2012;
                case "10": return BoDataServerTypes.dst_MSSQL2008;
                default:
                    return BoDataServerTypes.dst_MSSQL2014;

            }
        }

    }
}
