/*
 * Registers the web API's scoped services in two stages: first the Service Layer implementations
 * behind the SAP domain interfaces, then the per-request connection and context objects. One
 * DbConnectionString per scope is the shared state. It is exposed under three interfaces and read
 * by factories that build the company, environment, add-on database, Hana flag and user objects.
 * Each factory reads the connection data when its object is first resolved in a scope, so that
 * object reflects what DbConnectionString held at that moment. With Microsoft's container the last
 * registration of an interface wins for single resolution, so call order matters relative to other
 * registration sets.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.InjecaoDependencia.Licenciamentos;
using TortaRia.Web.API.Inicializacao.ServiceLayers;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Service.Servicos.Licenciamento;

namespace TortaRia.Web.API.Inicializacao;

public static class InjecaoDependenciasParaInfraBancoWeb
{
    /// <summary>
    /// Public entry point, called as an extension from Startup after the shared infrastructure
    /// registrations. For any interface registered both there and here, a single resolution gets
    /// the implementation added here.
    /// </summary>
    public static void AdicionarBindingsScopedParaInfraWeb(this IServiceCollection serviceCollection)
    {
        AdicionarScopedParaInfraBancoIntegridade(serviceCollection);
    }
    
    private static void AdicionarScopedParaInfraBancoIntegridade(this IServiceCollection serviceCollection)
    {
        // The Service Layer implementations are registered first. The connection services below do
        // not depend on this order, because the container resolves services only when they are
        // requested.
        AdicionarScopedParaSboComServiceLayer(serviceCollection);

        serviceCollection.AddScoped<ILoginApi, LoginDeApi>();
        // Registered by its class once per scope. The three interface lines below forward to this
        // same instance, so a value set through one of them during a request is visible through
        // the others and to every factory that reads it.
        serviceCollection.AddScoped<DbConnectionString>();
        serviceCollection.AddScoped<IDbConnectionString>(ctx => ctx.GetRequiredService<DbConnectionString>());
        serviceCollection.AddScoped<IDbConnectionStringApi>(ctx => ctx.GetRequiredService<DbConnectionString>());
        serviceCollection.AddScoped<IDbConnectionStringByRequest>(ctx => ctx.GetRequiredService<DbConnectionString>());
        serviceCollection.AddScoped<IDataConnectionFactory, DataConnectionFactory>();
        serviceCollection.AddScoped<MapeamentoCache>();
        
        serviceCollection.AddScoped<IControleDeTransacao, ControleDeTransacaoByRequest>();
        // Captures the host machine name for each scope.
        serviceCollection.AddScoped<IInformacoesAmbiente>(ctx => new InformacoesAmbiente
        {
            NomeMaquina = Environment.MachineName
        });
        // This factory and the ones after it copy fields from the scope's DbConnectionString when
        // first resolved and do not follow later changes. For example, if CompanyDb is set after
        // IEmpresaLogada was resolved, IEmpresaLogada keeps the earlier value.
        serviceCollection.AddScoped<ITiposDeConexaoComBancoDeDados>(ctx => new TiposDeConexaoComBancoDeDados
        {
            EhHana = ctx.GetRequiredService<DbConnectionString>().IsHana
        });
        serviceCollection.AddScoped<IEmpresaLogada>(ctx => new EmpresaLogada
        {
            CompanyDb = ctx.GetRequiredService<DbConnectionString>().CompanyDb
        });
        // Receives the cloud flag and the Hana flag through its constructor and CompanyDb through
        // an initializer, reading the same scoped DbConnectionString each time.
        serviceCollection.AddScoped<IEmpresaDoSapConectada>(ctx => new EmpresaDoSapConectada(
            ctx.GetRequiredService<DbConnectionString>().AmbienteCloud,
            ctx.GetRequiredService<DbConnectionString>().IsHana
        )
        {
            CompanyDb = ctx.GetRequiredService<DbConnectionString>().CompanyDb,
        });

        // Uses the add-on database name, whereas IEmpresaLocalLogada below is given CompanyDb.
        serviceCollection.AddScoped<IBancoDeDadosAddon>(ctx => new BancoDeDadosAddon
        {
            BancoDeDados = ctx.GetRequiredService<DbConnectionString>().BancoDeDadosDoAddon
        });

        serviceCollection.AddScoped<ITipoDeAmbiente>(ctx => new TipoDeAmbiente
        {
            AmbienteCloud = ctx.GetRequiredService<DbConnectionString>().AmbienteCloud
        });
        serviceCollection.AddScoped<IEmpresaLocalLogada>(ctx => new EmpresaLocalLogada
        {
            BancoDeDados = ctx.GetRequiredService<DbConnectionString>().CompanyDb
        });
        // UserId is not set here, so it stays 0; only the name and password come from the
        // connection data.
        serviceCollection.AddScoped<IUsuarioConectado>(ctx => new UsuarioConectado
        {
            UserName = ctx.GetRequiredService<DbConnectionString>().UserName,
            Password = ctx.GetRequiredService<DbConnectionString>().Password
        });
        serviceCollection.AddScoped<IServiceLayerApi, ServiceLayerApi>();

        serviceCollection.AddScoped<IServicoDeExtracaoDeDados, ServicoDeExtracaoDeDados>();
        
        serviceCollection.AddScoped<IValidadorDeLicenciamento, ValidadorDeLicenciamento>();
    }
    
    private static void AdicionarScopedParaSboComServiceLayer(IServiceCollection serviceCollection)
    {
        // Each interface maps to an Sl implementation, and as a scoped service each gets one
        // instance per request scope.
        serviceCollection.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.Documentos.ITodosOsDocumentosDoSap, TodosOsDocumentosDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ExtratosBancarios.ITodosOsSboExtratoBancario, TodosOsSboExtratoBancarioSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.Adiantamentos.ITodosOsAdiantamentoDeCliente, TodosOsAdiantamentoDeClienteSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ContasRecebers.ITodosOsContasAReceberDoSap, TodosOsContasAReceberDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilDoSap, TodosOsLancamentoContabilDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSapSl>();
        // The Service Layer journal entries take both line repositories by their classes.
        serviceCollection.AddScoped<TodosOsLancamentoContabilLinhaDoSap>();
        // This class registration is separate from the interface mapping above. Within one scope,
        // resolving the class and resolving ITodosOsLancamentoContabilLinhaDoSap therefore give
        // two different instances.
        serviceCollection.AddScoped<TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.NotasFiscal.ITodasAsNotasFiscalXmlDoSap, TodasAsNotasFiscalXmlDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ReconciliacoesInterna.ITodasAsReconciliacaoInternaSap, TodasAsReconciliacaoInternaSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.BoletosSap.ITodosOsBoletoReceberDoSap, TodosOsBoletoReceberDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ReconciliacoesExternas.ITodasAsReconciliacaoExternaSap, TodasAsReconciliacaoExternaSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.PreLancamentoContabil.ITodosOsPreLancamentoContabilSap, TodosOsPreLancamentoContabilSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ConsultasFormatada.ITodasAsConsultaFormatadaDoSap, TodasAsConsultaFormatadaDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.DepositosCheque.ITodosOsDepositoChequeSap, TodosOsDepositoChequeSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.AnexosDocumentos.ITodosOsAnexosSbo, TodosOsAnexosSboSl>();
        // These two lines repeat pairs registered earlier. A single resolution still returns the
        // Sl class, but resolving an IEnumerable of either interface yields two entries.
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilDoSap, TodosOsLancamentoContabilDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.Documentos.ITodasAsParcelasDosDocumentosDoSap, TodasAsParcelasDosDocumentosDoSapSl>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<Parceiro>, TodosOsParceirosSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ContasPagar.ITodosOsContaPagarDoSap, TodosOsContaPagarDoSapSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.Depositos.ITodosOsDepositoSap, TodosOsDepositoSapSl>();
        serviceCollection.AddScoped<ITodosOsParceiros, TodosOsParceirosSl>();
        serviceCollection.AddScoped<ITodasAsContasBancariasDoParceiro, TodasAsContasBancariasDoParceiroSl>();
        serviceCollection.AddScoped<ITodosOsParceiroContato, TodosOsParceiroContatoSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsContasAPagar, TodasAsContasAPagarSl>();
        serviceCollection.AddScoped<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixaSl>();
        serviceCollection.AddScoped<IPermissao, PermissaoSl>();
    }
}
