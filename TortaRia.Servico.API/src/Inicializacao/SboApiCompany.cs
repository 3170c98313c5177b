/*
 * Provides a lazily connected SAPbobsCOM company per instance. The first read of EmpresaSboLogada
 * runs GetDiCompany, which resolves its helpers through PadraoParaInjecaoDependeciaDb and fills
 * the connection fields for HANA or SQL Server. It then connects and opens a transaction. The
 * result is cached until Invalidate disconnects it and releases it.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using System;
using System.Runtime.InteropServices;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace TortaRia.Servico.API.Inicializacao;

public class SboApiCompany(ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados) : ISboCompany<SAPbobsCOM.Company>
{
    private SAPbobsCOM.Company? _company;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;

    /// <summary>
    /// Assigned at the start of GetDiCompany; ObterTipoDeServidorSql reads it, so it only works
    /// after that assignment.
    /// </summary>
    private ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;

    /// <summary>
    /// If GetDiCompany throws, _company stays null and the next read tries to connect again.
    /// </summary>
    public SAPbobsCOM.Company EmpresaSboLogada
    {
        get
        {
            _company ??= GetDiCompany();
            return _company;
        }
    }

    /// <summary>
    /// Does nothing when there is no company; one that is already disconnected is released and
    /// cleared without calling Disconnect.
    /// </summary>
    public void Invalidate()
    {
        if (_company == null)
            return;

        if (_company.Connected)
            _company.Disconnect();
        // Releasing the COM object before clearing the field means the next EmpresaSboLogada read
        // builds a fresh CompanyClass.
        Marshal.ReleaseComObject(_company);
        _company = null;
    }

    private SAPbobsCOM.Company GetDiCompany()
    {
        _todasAsVersaoDoBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITodasAsVersaoDoBancoDeDados>(this);
        var informacoesAmbiente = PadraoParaInjecaoDependeciaDb.ResolveParaDb<IInformacoesAmbiente>(this);

        var serviceDoLiteDb = informacoesAmbiente.ServicoDeConexao;
        // A missing Connection is replaced by an empty ServiceConnection, so the fields below get
        // default values instead of failing here.
        var serviceConnection = serviceDoLiteDb.Connection ?? new ServiceConnection();

        var todoOsEventoLogRepositorio = PadraoParaInjecaoDependeciaDb.ResolveParaDb<RepositorioLiteDb<EventoLog>>(this);

        // A new logger factory writes Debug and higher entries to the event-log repository.
        var loggerLite = LoggerFactory.Create(c => { c.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug); });
        var log = loggerLite.CreateLogger<SboApiCompany>();

        var company = new SAPbobsCOM.CompanyClass();

        // The branch follows _tiposDeConexaoComBancoDeDados.IsHana(), not the Service record. HANA
        // uses SAPHost and XMLAsString; SQL Server uses FullServerName, the server type from
        // ObterTipoDeServidorSql and the import/export XML mode.
        if (_tiposDeConexaoComBancoDeDados.IsHana())
        {
            company.CompanyDB = serviceConnection.DBName;
            company.DbPassword = serviceConnection.DBPassword;
            company.DbUserName = serviceConnection.DBUser;
            company.Password = serviceConnection.SAPUserPassword;
            company.Server = serviceConnection.SAPHost;
            company.UserName = serviceConnection.SAPUserName;
            company.UseTrusted = false;
            company.DbServerType = SAPbobsCOM.BoDataServerTypes.dst_HANADB;
            company.language = SAPbobsCOM.BoSuppLangs.ln_Portuguese_Br;
            company.XMLAsString = true;
        }
        else
        {
            log.LogInformation($"Tentando Connectar com a Empresa [{serviceConnection.DBName}]");
            company.CompanyDB = serviceConnection.DBName;
            company.DbPassword = serviceConnection.DBPassword;
            company.DbUserName = serviceConnection.DBUser;
            company.Password = serviceConnection.SAPUserPassword;
            company.Server = serviceConnection.FullServerName;
            company.UserName = serviceConnection.SAPUserName;
            company.UseTrusted = false;
            company.DbServerType = ObterTipoDeServidorSql();
            company.language = SAPbobsCOM.BoSuppLangs.ln_Portuguese_Br;
            company.XmlExportType = SAPbobsCOM.BoXmlExportTypes.xet_ExportImportMode;
        }


        // Connect returns 0 on success; any other value is logged together with
        // GetLastErrorDescription and thrown.
        if (company.Connect() != 0)
        {
            var erro = $"Não foi possível conectar a empresa : {company.CompanyDB} \nError : {company.GetLastErrorDescription()}";
            log.LogError(erro);
            throw new Exception(erro);
        }

        log.LogInformation($"Conexão com a empresa [{serviceConnection.DBName}] estabelecida com sucesso!");

        // Every company handed out is already inside a transaction started here.
        if (!company.InTransaction)
            company.StartTransaction();

        return company;
    }

    /// <summary>
    /// Maps the database version code to a server type, e.g. "15" gives dst_MSSQL2019; any unlisted
    /// code falls back to dst_MSSQL2014.
    /// </summary>
    private SAPbobsCOM.BoDataServerTypes ObterTipoDeServidorSql()
    {
        var codigoServidor = _todasAsVersaoDoBancoDeDados.Obter();
        switch (codigoServidor.Codigo)
        {
            case "16":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2022;
            case "15":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2019;
            case "14":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2017;
            case "13":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2016;
            case "12":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2014;
            case "11":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2012;
            case "10":
                return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2008;
        }

        return SAPbobsCOM.BoDataServerTypes.dst_MSSQL2014;
    }
}
