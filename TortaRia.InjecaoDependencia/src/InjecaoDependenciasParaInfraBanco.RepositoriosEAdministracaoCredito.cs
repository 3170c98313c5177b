/*
 * Registers the data-access repositories, file-layout classes and query filters with the Microsoft
 * dependency-injection container, all with scoped lifetime.
 * AdicionarScopedParaInfraBancoRepositorios adds three user-preference and dynamic-filter
 * repositories itself. It then passes the same IServiceCollection through a chain of per-module
 * helpers, ending with AdicionarScopedDosRepositoriosAdministracaoCredito, defined here. Most
 * calls map a domain interface to an implementation class; SerasaCob130LayoutRec and
 * LayoutDadosCadastraisXml are registered under their own concrete types. Because every lifetime
 * is scoped, each DI scope builds at most one instance of each service and shares it among all
 * consumers in that scope.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.DadosCadastraisXml;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.FiltrosDinamicos;
using MeldeVel.Dominio.PreferenciasDosUsuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.DadosCadastrais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.FiltrosDinamicos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.PreferenciasDosUsuarios;

namespace TortaRia.InjecaoDependencia
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Entry point for repository registration in this partial class. It changes the passed
        /// collection in place and returns nothing, so it must run before the service provider is
        /// built: a provider built earlier does not see registrations added afterwards.
        /// </summary>
        private static void AdicionarScopedParaInfraBancoRepositorios(IServiceCollection serviceCollection)
        {
            // These three cross-module repositories are added before the module helpers. With
            // Microsoft DI, if a later helper registered one of these interfaces again, resolving
            // a single instance would return that later registration, so call order decides which
            // one wins.
            serviceCollection.AddScoped<ITodasAsPreferenciasDoUsuario, TodasAsPreferenciasDoUsuario>();
            serviceCollection.AddScoped<ITodosOsFiltrosDinamicos, TodosOsFiltrosDinamicos>();
            serviceCollection.AddScoped<ITodosOsFiltrosDinamicosPadrao, TodosOsFiltrosDinamicosPadrao>();
            // Each helper gets the same collection and only appends to it. The calls are
            // independent unless two helpers register the same service type; then the one called
            // later supplies the single resolved instance, while an IEnumerable of that type
            // returns both.
            AdicionarScopedDosRepositoriosSbo(serviceCollection);
            AdicionarScopedDosRepositoriosOutros(serviceCollection);
            AdicionarScopedDosRepositoriosDoModuloCobrancabancaria(serviceCollection);
            AdicionarScopedDosRepositoriosDoModuloPagamento(serviceCollection);
            AdicionarScopedDosRepositoriosDoTaxOne(serviceCollection);
            AdicionarScopedDosRepositoriosNfesTerceiro(serviceCollection);
            AdicionarScopedDosRepositoriosDoModuloConciliacaoBancaria(serviceCollection);
            AdicionarScopedDosRepositoriosDoModuloConciliacaoDeCartao(serviceCollection);
            AdicionarScopedDosRepositoriosDoModuloConfiguracoesGerais(serviceCollection);
            AdicionarScopedDosRepositoriosMigracaoDados(serviceCollection);
            AdicionarScopedDosRepositoriosIntegracaoVanOnline(serviceCollection);
            AdicionarScopedDosRepositoriosAnaliseFinanceira(serviceCollection);
            // Credit administration comes last in the chain; its body follows below.
            AdicionarScopedDosRepositoriosAdministracaoCredito(serviceCollection);
        }

        /// <summary>
        /// Registrations fall into blocks: agreements and outgoing batches, incoming returns and
        /// their occurrences, score data, registration-data batches with their file layouts, and
        /// then filters for each of those areas. Every call is AddScoped, so a repository and the
        /// filters it depends on, resolved within one request scope, get the same instances. A
        /// singleton that takes any of these would fail when scope validation is enabled.
        /// </summary>
        private static void AdicionarScopedDosRepositoriosAdministracaoCredito(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<ITodosOsConvenioAdminCredito, TodosOsConvenioAdminCredito>();
            serviceCollection.AddScoped<ITodosOsAdminCreditoLayout, TodosOsConvenioAdminCreditoLayout>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessa, TodasAsAdminCreditoRemessa>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessaLinha, TodasAsAdminCreditoRemessaLinha>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessaArquivo, TodasAsAdminCreditoRemessaArquivo>();

            // Return-side repositories: the return itself, its occurrences, and the reasons and
            // errors attached to an occurrence. Each is a separate registration, so a consumer
            // that needs several of them must inject each interface.
            serviceCollection.AddScoped<ITodasAsAdminCreditoRetorno, TodasAsAdminCreditoRetorno>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRetornoOcorrencia, TodasAsAdminCreditoRetornoOcorrencia>();
            serviceCollection
                .AddScoped<ITodasAsAdminCreditoRetornoOcorrenciaMotivo, TodasAsAdminCreditoRetornoOcorrenciaMotivo>();
            serviceCollection
                .AddScoped<ITodasAsAdminCreditoRetornoOcorrenciaErro, TodasAsAdminCreditoRetornoOcorrenciaErro>();
            serviceCollection.AddScoped<ITodosOsAdminCreditoFilial, TodosOsConvenioAdminCreditoFilial>();
            serviceCollection.AddScoped<ITodosOsArquivosAdminCredito, TodosOsArquivosAdminCredito>();
            serviceCollection.AddScoped<ITodosOsArquivosAdminCreditoHistorico, TodosOsArquivosAdminCreditoHistorico>();
            // Score repositories, one interface per section of a score result, such as debts,
            // partners, addresses and payment history. Removing any one of these makes every
            // constructor that asks for that interface fail at resolution time.
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreProtesto, TodosOsAdministracaoCreditoScoreProtesto>();
            serviceCollection.AddScoped<ITodosOsParceiroAtualizarDados, TodosOsParceiroAtualizarDados>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScore, TodosOsAdministracaoCreditoScore>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreDebito, TodosOsAdministracaoCreditoScoreDebito>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreCadastro, TodosOsAdministracaoCreditoScoreCadastro>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreAtividade, TodosOsAdministracaoCreditoScoreAtividade>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreContato, TodosOsAdministracaoCreditoScoreContato>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreEmpresa, TodosOsAdministracaoCreditoScoreEmpresa>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreEndereco, TodosOsAdministracaoCreditoScoreEndereco>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreSocio, TodosOsAdministracaoCreditoScoreSocio>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreUltimaConsulta, TodosOsAdministracaoCreditoScoreUltimaConsulta>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreCobrancaEmAberto, TodosOsAdministracaoCreditoScoreCobrancaEmAberto>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreEmpresasAntecessora, TodosOsAdministracaoCreditoScoreEmpresasAntecessora>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreFaturamentoPositivo, TodosOsAdministracaoCreditoScoreFaturamentoPositivo>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreParticipacoes, TodosOsAdministracaoCreditoScoreParticipacoes>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreParticipantes, TodosOsAdministracaoCreditoScoreParticipantes>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreHistoricoPagamento, TodosOsAdministracaoCreditoScoreHistoricoPagamento>();
            serviceCollection.AddScoped<ITodosOsRelatoriosScore, TodosOsRelatoriosScore>();

            // The registration-data batch interface maps to a class named
            // TodasAsAdminCreditoRemessaDadosCadastrais, not to a TodasAsRemessaDadosParceiros
            // class.
            serviceCollection.AddScoped<ITodasAsRemessaDadosParceiros, TodasAsAdminCreditoRemessaDadosCadastrais>();
            serviceCollection.AddScoped<ITodasAsRemessaDadosParceirosArquivo, TodasAsRemessaDadosParceirosArquivo>();
            serviceCollection.AddScoped<ITodasAsRemessaDadosParceirosLinha, TodasAsRemessaDadosParceirosLinha>();
            // Both layout classes are registered under their concrete types with no interface.
            // Consumers must therefore request SerasaCob130LayoutRec and LayoutDadosCadastraisXml
            // directly. Replacing either one means changing those consumers or adding an interface
            // registration.
            serviceCollection.AddScoped<SerasaCob130LayoutRec>();
            serviceCollection.AddScoped<LayoutDadosCadastraisXml>();

            // Filters are registered like repositories: one scoped instance per interface per
            // scope. A new filter interface needs its own line here; otherwise resolving anything
            // that depends on it throws InvalidOperationException at runtime.
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorConvenio, FiltraAdministracaoDeCreditoPorConvenio>();
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorEmissao, FiltraAdministracaoDeCreditoPorEmissao>();
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorEmpressaId, FiltraAdministracaoDeCreditoPorEmpressaId>();
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorParceiro, FiltraAdministracaoDeCreditoPorParceiro>();
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorStatus, FiltraAdministracaoDeCreditoPorStatus>();
            serviceCollection.AddScoped<IFiltraAdministracaoDeCreditoPorVencimento, FiltraAdministracaoDeCreditoPorVencimento>();

            // Filters for returns, by agreement, date and status. Two more return filters are
            // registered in the batch-line block further down; all five are distinct interfaces.
            serviceCollection.AddScoped<IFiltraAdminCreditoRetornoPorConvenio, FiltraAdminCreditoRetornoPorConvenio>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRetornoPorData, FiltraAdminCreditoRetornoPorData>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRetornoPorStatus, FiltraAdminCreditoRetornoPorStatus>();

            // Score filters, by date, entity, partner, risk type, agreement and CNPJ, each bound
            // to the class of the same name without the leading I.
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorData, FiltroAdministracaoCreditoScorePorData>();
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorEntidade, FiltroAdministracaoCreditoScorePorEntidade>();
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorParceiro, FiltroAdministracaoCreditoScorePorParceiro>();
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorTipoRisco, FiltroAdministracaoCreditoScorePorTipoRisco>();
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorConvenio, FiltroAdministracaoCreditoScorePorConvenio>();
            serviceCollection.AddScoped<IFiltroAdministracaoCreditoScorePorCnpj, FiltroAdministracaoCreditoScorePorCnpj>();

            // Filters over batch lines, covering operation, issue date, payment method, partner,
            // due date, the two status kinds, payment and movement, plus a partner-list variant.
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorOperacao, FiltraAdminCreditoRemessaLinhaPorOperacao>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorEmissao, FiltraAdminCreditoRemessaLinhaPorEmissao>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorMeioDePagamento, FiltraAdminCreditoRemessaLinhaPorMeioDePagamento>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorParceiro, FiltraAdminCreditoRemessaLinhaPorParceiro>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorVencimento, FiltraAdminCreditoRemessaLinhaPorVencimento>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorStatusAdmCredito, FiltraAdminCreditoRemessaLinhaPorStatusAdmCredito>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorStatusBoleto, FiltraAdminCreditoRemessaLinhaPorStatusBoleto>();
            // These two return filters sit among the batch-line filters but are separate service
            // types. Moving them to the return block above would not change resolution, because
            // registration order only matters for duplicate service types.
            serviceCollection.AddScoped<IFiltraAdminCreditoRetornoPorVinculoRemessa, FiltraAdminCreditoRetornoPorVinculoRemessa>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRetornoPorTipoMovimento, FiltraAdminCreditoRetornoPorTipoMovimento>();
            // This one combines status with accounts receivable and is its own interface. A
            // consumer that wants both checks must inject it; it cannot get them by asking for the
            // separate status filters.
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorStatusEContasAReceber, FiltraAdminCreditoRemessaLinhaPorStatusEContasAReceber>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorPagamento, FiltraAdminCreditoRemessaLinhaPorPagamento>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorListaParceiros, FiltraAdminCreditoRemessaLinhaPorListaParceiros>();
            serviceCollection.AddScoped<IFiltraAdminCreditoRemessaLinhaPorMovimento, FiltraAdminCreditoRemessaLinhaPorMovimento>();
        }
    }
}
