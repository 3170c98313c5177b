/*
 * Builds the application's dependency-injection container and keeps the finished provider in a
 * static property, so code outside the container can resolve services. CarregarInjecaoDependencia
 * fills the service collection in groups: SAP Business One data access, general services, forms,
 * migrations and licensing, then the domain and database-infrastructure registrations from two
 * other static classes. Its last step, AtualizarProvider, builds the provider, stores it here and
 * hands both the provider and the collection to PadraoParaInjecaoDependeciaDb. GetProvider and
 * Resolve only read that stored provider, so they depend on CarregarInjecaoDependencia or
 * AtualizarProvider having run first.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.RelatoriosDesingner;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.Autorizacao;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Autorizacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using MeldeVel.Service.Servicos.Licenciamento;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using MeldeVel.UI.CobrancaEletronica.Configuracoes;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;
using MeldeVel.UI.CobrancaEletronica.Emails;
using MeldeVel.UI.CobrancaEletronica.EmpresasLocal;
using MeldeVel.UI.CobrancaEletronica.EncargosRecebidos;
using MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;
using MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;
using MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;
using MeldeVel.UI.CobrancaEletronica.RemessasCobranca;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;
using MeldeVel.UI.Inicializacao.Menus;
using MeldeVel.UI.Inicializacao.Migracoes;
using MeldeVel.UI.ParametrosGerais;
using MeldeVel.UI.ParametrosGerais.Certificados;
using MeldeVel.UI.AnalisesFinanceiras.Parametros;
using MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.UI.RelatoriosDesingner;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using MeldeVel.UI.Licenciamento;
using MeldeVel.UI.LogsServicos;
using MeldeVel.UI.Pagamentos.Bancos;
using System;
using MeldeVel.UI.AdministracoesDeCredito.Scores;
using MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.Configuracoes;
using TortaRia.InjecaoDependencia;
using MeldeVel.UI.Pagamentos;
using MeldeVel.UI.CobrancaEletronica.EncargosRecebidos;
using MeldeVel.UI.LogsServicos;
using MeldeVel.UI.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.UI.Pagamentos.OrdensDePagamento;
using MeldeVel.UI.ConciliacaoBancaria.Configuracoes;
using MeldeVel.UI.ConciliacaoBancaria.Processamentos;
using MeldeVel.UI.ConciliacaoDeCartao.Contratos;
using MeldeVel.UI.ConciliacaoDeCartao;
using MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;
using MeldeVel.UI.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.UI.IntegracaosVanOnline;
using MeldeVel.UI.IntegracaosVanOnline.Configurações;
using MeldeVel.UI.Pagamentos.AdministracoesAprovacao;
using MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.UI.Inicializacao.Menus.Linkes.Invent;

namespace MeldeVel.UI.Inicializacao
{
    public static partial class InjecaoDependenciaInfraUi
    {
        /// <summary>
        /// Static and shared by every caller. It stays null until AtualizarProvider assigns it, and
        /// each later call to AtualizarProvider replaces it.
        /// </summary>
        private static IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Returns null if called before AtualizarProvider has run.
        /// </summary>
        public static IServiceProvider GetProvider() => ServiceProvider;
        /// <summary>
        /// The receiver object is ignored, so this works as an extension on any instance and always
        /// resolves from the stored root provider. GetRequiredService throws when T has no
        /// registration. Scoped services resolved this way come from the root provider, so they
        /// live as long as that provider rather than a per-operation scope.
        /// </summary>
        public static T Resolve<T>(this object obj) where T : class => ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// Each call builds a new root provider with its own singleton instances. Singletons
        /// created by the previous provider are not shared with the new one. Registrations added to
        /// the collection after this call are not visible until it is called again.
        /// </summary>
        public static void AtualizarProvider(this IServiceCollection services)
        {
            ServiceProvider = services.BuildServiceProvider();
            // Gives PadraoParaInjecaoDependeciaDb the same provider and collection, so both
            // classes resolve from one container.
            PadraoParaInjecaoDependeciaDb.ServiceProvider = ServiceProvider;
            PadraoParaInjecaoDependeciaDb.ServiceCollection = services;
        }

        /// <summary>
        /// All registration steps must run before AtualizarProvider, which is why that call comes
        /// last. Microsoft DI resolves a single service from the last registration of its type. If
        /// the domain or infrastructure classes register an interface already added above, their
        /// registration wins for single resolves, and IEnumerable resolves return every
        /// registration.
        /// </summary>
        public static void CarregarInjecaoDependencia(this IServiceCollection servicesCollection)
        {
            AdicionarScopedParaSboSemServiceLayer(servicesCollection);
            AdicionarScopedParaServicosGerais(servicesCollection);
            // This is a partial method. If no part of the class gives it a body, this call has no
            // effect and no form types are registered.
            AdicionarScopedParaForms(servicesCollection);
            AdicionarScopedParaMigracoes(servicesCollection);
            AdicionarScopedParaLicenciamento(servicesCollection);
            InjecaoDependenciasParaDominio.CarregarInjecaoDependenciaDominio(servicesCollection);
            InjecaoDependenciasParaInfraBanco.CarregarInjecaoDependenciaParaInfra(servicesCollection);
            AtualizarProvider(servicesCollection);
        }

        /// <summary>
        /// Licensing services are scoped. ServicoDeExtracaoDeDados is qualified with the
        /// Licenciamento namespace to pick the UI licensing type.
        /// </summary>
        private static void AdicionarScopedParaLicenciamento(IServiceCollection servicesCollection)
        {
            servicesCollection.AddScoped<IServicoDeExtracaoDeDados, Licenciamento.ServicoDeExtracaoDeDados>();
            servicesCollection.AddScoped<IValidadorDeLicenciamento, ValidadorDeLicenciamento>();
        }

        /// <summary>
        /// Most of these registrations are singletons, so each provider builds one shared instance
        /// of the factories, caches, repositories and migration runners. Only the last three
        /// registrations are scoped.
        /// </summary>
        private static void AdicionarScopedParaMigracoes(IServiceCollection servicesCollection)
        {


            //Banco de dados
            servicesCollection.AddSingleton<IUserFieldRepository, UserFieldRepository>();
            servicesCollection.AddSingleton<ISboCompanyFactory, SboCompanyFactory>();
            servicesCollection.AddSingleton<IDataConnectionFactory, DataConnectionFactory>();
            // Registered under its concrete type only. Consumers must ask for MapeamentoCache
            // itself, and they all share the one instance per provider.
            servicesCollection.AddSingleton<MapeamentoCache>();
            //Infra
            servicesCollection.AddSingleton<IMeldeVelMigrationRunner, MeldeVelMigrationRunner>();
            servicesCollection.AddSingleton<IMeldeVelCobrancaMigrationRunner, MeldeVelCobrancaMigrationRunner>();
            servicesCollection.AddSingleton<IDefaultNamespace, DefaultNamespace>();
            servicesCollection.AddSingleton<ITableUserRepository, UserTableRepository>();
            servicesCollection.AddSingleton<IVersionInfoSbo, VersionInfoSbo>();
            servicesCollection.AddSingleton<IVersionRepositorySbo, VersionRepositorySbo>();
            servicesCollection.AddSingleton<ITortaRiaCobrancaPreMigrationRunner, TortaRiaCobrancaPreMigrationRunner>();
            // These are scoped, unlike the singletons above. When they are resolved through
            // Resolve from the root provider, each still behaves as a single instance for that
            // provider.
            servicesCollection.AddScoped<IValidadorDeLicenca, ValidadorDeLicenca>();
            servicesCollection.AddScoped<IMigrationProgress, ExtensaoMigracoes>();
            servicesCollection.AddScoped<SapMigration>();



        }

        private static void AdicionarScopedParaServicosGerais(IServiceCollection serviceCollection)
        {
            // The factory runs once per scope. GetCurrentClassLogger is called inside this lambda,
            // so the logger is named after this class, not after the class that receives the
            // logger.
            serviceCollection.AddScoped<NLog.ILogger>(context => LogManager.GetCurrentClassLogger());

            serviceCollection.AddScoped<Utilitarios.IMsgException, UI.Utilitarios.MsgException>();
            serviceCollection.AddScoped<IServiceProvider, Microsoft.Extensions.DependencyInjection.ServiceProvider>();
            // A singleton, so every scope shares one SAP company connection object per provider.
            serviceCollection.AddSingleton<ISboCompany<SAPbobsCOM.ICompany>, UI.Sbo.SboCompanyByApplication>();
            serviceCollection.AddScoped<IServicoDeInfraArquivo, ServicoDeInfraArquivo>();
            serviceCollection.AddScoped<IServicoLogCadastro, ServicoLogCadastro>();
            serviceCollection.AddScoped<ITodosOsRelatorioDesigner, TodosOsRelatorioDesigner>();
            serviceCollection.AddScoped<IAutorizacaoExclusao, AutorizacaoExclusao>();
            serviceCollection.AddScoped<IPermissao, Permissao>();
            // Both payment-method classes are registered as themselves, with no interface. They
            // can be requested only by their concrete types.
            serviceCollection.AddScoped<MeioDePagamentoBoleto>();
            serviceCollection.AddScoped<MeioDePagamentoTransferencia>();
        }
        /// <summary>
        /// Registers the SAP Business One data-access classes, all scoped. Each scope gets its own
        /// instance of each registered service type.
        /// </summary>
        private static void AdicionarScopedParaSboSemServiceLayer(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IControleDeTransacao, ControleDeTransacoes>();
            serviceCollection.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSap>();
            serviceCollection.AddScoped<ITodosOsDocumentosDoSap, TodosOsDocumentosDoSap>();
            serviceCollection.AddScoped<ITodosOsSboExtratoBancario, TodosOsSboExtratoBancario>();
            serviceCollection.AddScoped<ITodosOsAdiantamentoDeCliente, TodosOsAdiantamentoDeCliente>();
            serviceCollection.AddScoped<ITodosOsContasAReceberDoSap, TodosOsContasAReceberDoSap>();
            serviceCollection.AddScoped<ITodosOsLancamentoContabilDoSap, TodosOsLancamentoContabilDoSap>();
            serviceCollection.AddScoped<ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSap>();
            serviceCollection.AddScoped<ITodasAsNotasFiscalXmlDoSap, TodasAsNotasFiscalXmlDoSap>();
            serviceCollection.AddScoped<ITodasAsReconciliacaoInternaSap, TodasAsReconciliacaoInternaSap>();
            serviceCollection.AddScoped<ITodosOsBoletoReceberDoSap, TodosOsBoletoReceberDoSap>();
            serviceCollection.AddScoped<ITodasAsReconciliacaoExternaSap, TodasAsReconciliacaoExternaSap>();
            // Fully qualified to select the Linq2Db implementation type by its exact namespace.
            serviceCollection.AddScoped<ITodosOsPreLancamentoContabilSap, MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil.TodosOsPreLancamentoContabilSap>();
            serviceCollection.AddScoped<ITodasAsConsultaFormatadaDoSap, TodasAsConsultaFormatadaDoSap>();
            serviceCollection.AddScoped<ITodosOsDepositoChequeSap, TodosOsDepositoChequeSap>();
            serviceCollection.AddScoped<ITodosOsAnexosSbo, TodosOsAnexosSbo>();
            serviceCollection.AddScoped<ITodasAsParcelasDosDocumentosDoSap, TodasAsParcelasDosDocumentosDoSap>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<MeldeVel.Dominio.Parceiros.Parceiro>, TodosOsParceiros>();
            serviceCollection.AddScoped<ITodosOsContaPagarDoSap, TodosOsContaPagarDoSap>();
            serviceCollection.AddScoped<ITodosOsDepositoSap, TodosOsDepositoSap>();

            serviceCollection.AddScoped<ITodosOsParceiros, TodosOsParceiros>();
            serviceCollection.AddScoped<ITodasAsContasBancariasDoParceiro, TodasAsContasBancariasDoParceiro>();
            serviceCollection.AddScoped<ITodosOsParceiroContato, TodosOsParceiroContato>();
            // The domain namespace is written out for these contracts because the file imports
            // both domain and infrastructure namespaces.
            serviceCollection.AddScoped<Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsContasAPagar, TodasAsContasAPagar>();
            serviceCollection.AddScoped<Dominio.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixa>();



            // ConversaoParceiroEmXml is registered again at the end of this method. A single
            // resolve uses the last registration, and an IEnumerable resolve returns two
            // instances.
            serviceCollection.AddScoped<ConversaoParceiroEmXml>();
            // Registered as its concrete type as well as under its interface above. Consumers that
            // ask for the class get a different instance in the same scope than those asking for
            // the interface.
            serviceCollection.AddScoped<TodosOsLancamentoContabilLinhaDoSap>();
            serviceCollection.AddScoped<TodosOsParceiros>();
            serviceCollection.AddScoped<ConversaoParceiroEmXml>();
        }
        /// <summary>
        /// The declaration has no body, is implicitly private and returns void. That is what allows
        /// the call in CarregarInjecaoDependencia to have no effect when no body is supplied.
        /// </summary>
        static partial void AdicionarScopedParaForms(IServiceCollection serviceCollection);
    }


}
