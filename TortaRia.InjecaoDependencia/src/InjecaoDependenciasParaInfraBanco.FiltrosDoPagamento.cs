/*
 * Registers the payment module's query filters in a Microsoft.Extensions.DependencyInjection
 * service collection, each bound to the interface its consumers request and each with a scoped
 * lifetime. The interfaces come from the domain namespaces and the implementations from the
 * Linq2Db infrastructure namespaces, so code that asks for a filter depends only on the
 * abstraction. A single private method does all the work and keeps no state of its own. It only
 * adds service descriptors to the collection it receives, and no filter object is created until a
 * provider built from that collection resolves one.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Being private in a partial class, this method can be called only from members in this
        /// class's parts. It has to run before the service provider is built, because a provider
        /// built earlier does not see descriptors added to the collection later. The AddScoped
        /// extension rejects a null collection with an ArgumentNullException, so a null argument
        /// fails on the first registration.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloDoPagamento(IServiceCollection serviceCollection)
        {
            #region Parcelas

            #region Linq2Db
            /// Parcela
            serviceCollection.AddScoped<IFiltroPorChave, FiltroPorChave>();
            // With AddScoped, each resolution inside one scope returns the same instance, so every
            // consumer of IFiltroPorChaveDeNfe within a scope shares one object. A new scope
            // creates a new instance.
            serviceCollection.AddScoped<IFiltroPorChaveDeNfe, FiltroPorChaveDeNfe>();
            // If IFiltroPorFilial were registered again anywhere, a constructor that takes one
            // IFiltroPorFilial would get the last descriptor added. An
            // IEnumerable<IFiltroPorFilial> would get both. Registering each interface once keeps
            // the choice unambiguous.
            serviceCollection.AddScoped<IFiltroPorFilial, FiltroPorFilial>();
            serviceCollection.AddScoped<IFiltroPorFornecedor, FiltroPorFornecedor>();
            serviceCollection.AddScoped<IFiltroPorLancamento, FiltroPorLancamento>();
            serviceCollection.AddScoped<IFiltroPorNumeroDaNota, FiltroPorNumeroDaNota>();
            serviceCollection.AddScoped<IFiltroPorPagamento, FiltroPorPagamento>();
            serviceCollection.AddScoped<IFiltroPorPagamentoVinculado, FiltroPorPagamentoVinculado>();
            // The generic constraint on AddScoped requires the implementation type to implement
            // the interface, so a wrong pairing fails at compile time, not when the service is
            // resolved.
            serviceCollection.AddScoped<IFiltroPorStatusDaParcela, FiltroPorStatusDaParcela>();
            serviceCollection.AddScoped<IFiltroPorVencimento, FiltroPorVencimento>();
            serviceCollection.AddScoped<IFiltroPorNumeroDoDocumento, FiltroPorNumeroDoDocumento>();
            serviceCollection.AddScoped<IFiltroPorProjeto, FiltroPorProjeto>();
            serviceCollection.AddScoped<IFiltroPorFormaPagamento, FiltroPorFormaPagamento>();
            serviceCollection.AddScoped<IFiltroPorNumRefFornecedor, FiltroPorNumRefFornecedor>();
            serviceCollection.AddScoped<IFiltroPorBloqueioDePagamento, FiltroPorBloqueioDePagamento>();
            serviceCollection.AddScoped<IFiltroPorGrupoParceiro, FiltroPorGrupoParceiro>();
            serviceCollection.AddScoped<IFiltroPorCodigosDoFornecedor, FiltroPorCodigosDoFornecedor>();
            // The interface name here lacks the "Por" that the class name has. The binding is by
            // type, not by name, so renaming either side means changing this line too.
            serviceCollection.AddScoped<IFiltroStatusProcessamento, FiltroPorStatusProcessamento>();
            // This is the last installment filter. The boleto group starts after the blank
            // separator.
            serviceCollection.AddScoped<IFiltroPorDataPagamento, FiltroPorDataPagamento>();
            
            /// Boleto
            serviceCollection.AddScoped<IFiltroBoletoPorContrato, FiltroBoletoPorContrato>();
            // The boleto group has sixteen interfaces. They line up one for one with the payment
            // group further down, except that this group filters by supplier where that one
            // filters by partner.
            serviceCollection.AddScoped<IFiltroBoletoPorFornecedor, FiltroBoletoPorFornecedor>();
            serviceCollection.AddScoped<IFiltroBoletoPorNumero, FiltroBoletoPorNumero>();
            serviceCollection.AddScoped<IFiltroBoletoPorSituacao, FiltroBoletoPorSituacao>();
            serviceCollection.AddScoped<IFiltroBoletoPorStatus, FiltroBoletoPorStatus>();
            // The class name adds "De" compared with its interface (TipoDePagamento against
            // TipoPagamento). The same pairing appears in the payment group.
            serviceCollection.AddScoped<IFiltroBoletoPorTipoPagamento, FiltroBoletoPorTipoDePagamento>();
            serviceCollection.AddScoped<IFiltroBoletoPorFormaDePagamentoBanco, FiltroBoletoPorFormaDePagamentoBanco>();
            serviceCollection.AddScoped<IFiltroBoletoPorVencimento, FiltroBoletoPorVencimento>();
            serviceCollection.AddScoped<IFiltroBoletoPorCodigoDeBarras, FiltroBoletoPorCodigoDeBarras>();
            // The filter by ids is resolved like every other filter here. Each filter is a
            // separate registration, so a consumer that needs several takes each interface as its
            // own dependency.
            serviceCollection.AddScoped<IFiltroBoletoPorIds, FiltroBoletoPorIds>();
            serviceCollection.AddScoped<IFiltroBoletoPorGeradoPeloAddOn, FiltroBoletoPorGeradoPeloAddOn>();
            serviceCollection.AddScoped<IFiltroBoletoPorFilial, FiltroBoletoPorFilial>();
            serviceCollection.AddScoped<IFiltroBoletoPorMeiosDePagamento, FiltroBoletoPorMeiosDePagamento>();
            serviceCollection.AddScoped<IFiltroBoletoPorProjeto, FiltroBoletoPorProjeto>();
            serviceCollection.AddScoped<IFiltroBoletoPorProtocoloPagamentoOnline, FiltroBoletoPorProtocoloPagamentoOnline>();
            // This closes the boleto group. Grouping only affects readability, since registration
            // order matters only when an interface is registered more than once.
            serviceCollection.AddScoped<IFiltroBoletoPorGrupoParceiro, FiltroBoletoPorGrupoParceiro>();
            
            ///DDA
            serviceCollection.AddScoped<IFiltroDdaPorContrato, FiltroDdaPorContrato>();
            // This DDA group has contract, supplier, status, due date and branch filters. One more
            // DDA filter, for the automatic linking service, is added at the very end of the
            // method under a second DDA heading.
            serviceCollection.AddScoped<IFiltroDdaPorFornecedor, FiltroDdaPorFornecedor>();
            serviceCollection.AddScoped<IFiltroDdaPorStatus, FiltroDdaPorStatus>();
            serviceCollection.AddScoped<IFiltroDdaPorVencimento, FiltroDdaPorVencimento>();
            serviceCollection.AddScoped<IFiltroDdaPorFilial, FiltroDdaPorFilial>();
            
            ///Forma Pagto Banco Com Meio De Pagto
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento, FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>();
            // Each interface in this group pairs with the class of the same name minus the leading
            // I, covering payment means, boleto segment, transfer type and payment method.
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto, FiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>();
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia, FiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia>();
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento, FiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento>();
            
            ///Ordem De Pagto
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorContrato, FiltraOrdemDePagamentoPorContrato>();
            // Payment order filters cover contract, status, date and codes. Their interfaces share
            // the "Filtra" prefix with the return and transfer groups, not the "Filtro" prefix of
            // the installment and boleto groups.
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorStatus, FiltraOrdemDePagamentoPorStatus>();
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorData, FiltraOrdemDePagamentoPorData>();
            // The interface and class names both use the plural "OrdemDePagamentos", unlike the
            // other three lines of this group.
            serviceCollection.AddScoped<IFiltraOrdemDePagamentosPorCodigos, FiltraOrdemDePagamentosPorCodigos>();
            
            ///Retorno De Ordem De Pagto
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorContrato, FiltraRetornoDeOrdemDePagamentoPorContrato>();
            // Return filters by contract, status and date follow the same naming pattern as the
            // payment order filters just above. They are separate interfaces, so a consumer of one
            // group never receives the other's filter.
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorStatus, FiltraRetornoDeOrdemDePagamentoPorStatus>();
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorData, FiltraRetornoDeOrdemDePagamentoPorData>();

            ///Pagamentos
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorIds, FiltraTransferenciaEntreContaPorIds>();
            // This is the first of seven filters for transfers between accounts, in the same
            // "Filtra" family as the payment order filters. The ids filter is registered just
            // above, under the Pagamentos heading.
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorContrato, FiltraTransferenciaEntreContaPorContrato>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorLancamento, FiltraTransferenciaEntreContaPorLancamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorVencimento, FiltraTransferenciaEntreContaPorVencimento>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorStatus, FiltraTransferenciaEntreContaPorStatus>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorSituacao, FiltraTransferenciaEntreContaPorSituacao>();
            // The online payment protocol filter has a counterpart in the customer transfer,
            // boleto and payment groups. Each is a distinct interface with its own implementation.
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline, FiltraTransferenciaEntreContaPorProtocoloPagamentoOnline>();
            
            // Customer transfer filters start here, with nine entries ending at the online payment
            // protocol filter. Several mirror the account transfer filters above, with added
            // filters for entry date, customer code and payment date.
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorIds, FiltraTransferenciaParaClientePorIds>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorContrato, FiltraTransferenciaParaClientePorContrato>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorSituacao, FiltraTransferenciaParaClientePorSituacao>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorStatus, FiltraTransferenciaParaClientePorStatus>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorVencimento, FiltraTransferenciaParaClientePorVencimento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorDataDeLancamento, FiltraTransferenciaParaClientePorDataDeLancamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorCodigoCliente, FiltraTransferenciaParaClientePorCodigoCliente>();
            // The payment date filter has a same-suffix counterpart, IFiltroPorDataPagamento, in
            // the installment group. The prefixes make them different types, so both registrations
            // coexist.
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorDataPagamento, FiltraTransferenciaParaClientePorDataPagamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline, FiltraTransferenciaParaClientePorProtocoloPagamentoOnline>();

            /// Parcela Cliente
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataLancamento, FiltroParcelasClientePorDataLancamento>();
            // The customer installment group covers entry, document and due dates, document
            // number, branch, customer code, document type, positive balance and payment block.
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataDocumento, FiltroParcelasClientePorDataDocumento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataVencimento, FiltroParcelasClientePorDataVencimento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorNumeroDoDocumento, FiltroParcelasClientePorNumeroDoDocumento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorFilial, FiltroParcelasClientePorFilial>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorCodigoCliente, FiltroParcelasClientePorCodigoCliente>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorTipoDeDocumento, FiltroParcelasClientePorTipoDeDocumento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorSaldoPositivo, FiltroParcelasClientePorSaldoPositivo>();
            // IFiltroParcelasClientePorNumeroDoDocumentos (plural) is a different interface from
            // the singular one registered a few lines above. Both are needed if consumers ask for
            // both.
            serviceCollection.AddScoped<IFiltroParcelasClientePorNumeroDoDocumentos, FiltroParcelasClientePorNumeroDoDocumentos>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorBloqueioDePagamento, FiltroParcelasClientePorBloqueioDePagamento>();

            /// Ordem de pagamento
            serviceCollection.AddScoped<IFiltroPagamentoPorContrato, FiltroPagamentoPorContrato>();
            // The payment group mirrors the boleto group's sixteen filters one for one, but uses a
            // partner filter where the boleto group has a supplier filter.
            serviceCollection.AddScoped<IFiltroPagamentoPorParceiro, FiltroPagamentoPorParceiro>();
            serviceCollection.AddScoped<IFiltroPagamentoPorNumero, FiltroPagamentoPorNumero>();
            serviceCollection.AddScoped<IFiltroPagamentoPorSituacao, FiltroPagamentoPorSituacao>();
            serviceCollection.AddScoped<IFiltroPagamentoPorStatus, FiltroPagamentoPorStatus>();
            // As in the boleto group, the class name here has "TipoDePagamento" while the
            // interface has "TipoPagamento".
            serviceCollection.AddScoped<IFiltroPagamentoPorTipoPagamento, FiltroPagamentoPorTipoDePagamento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorFormaDePagamentoBanco, FiltroPagamentoPorFormaDePagamentoBanco>();
            serviceCollection.AddScoped<IFiltroPagamentoPorVencimento, FiltroPagamentoPorVencimento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorCodigoDeBarras, FiltroPagamentoPorCodigoDeBarras>();
            serviceCollection.AddScoped<IFiltroPagamentoPorIds, FiltroPagamentoPorIds>();
            serviceCollection.AddScoped<IFiltroPagamentoPorGeradoPeloAddOn, FiltroPagamentoPorGeradoPeloAddOn>();
            serviceCollection.AddScoped<IFiltroPagamentoPorFilial, FiltroPagamentoPorFilial>();
            serviceCollection.AddScoped<IFiltroPagamentoPorMeiosDePagamento, FiltroPagamentoPorMeiosDePagamento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorProjeto, FiltroPagamentoPorProjeto>();
            serviceCollection.AddScoped<IFiltroPagamentoPorProtocoloPagamentoOnline, FiltroPagamentoPorProtocoloPagamentoOnline>();
            // This closes the payment group. The group-by-partner filter appears in the
            // installment, boleto and payment groups, each as its own interface.
            serviceCollection.AddScoped<IFiltroPagamentoPorGrupoParceiro, FiltroPagamentoPorGrupoParceiro>();

            /// Contratos par pagamento
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorFilial, FiltraContratoBancarioDePagamentoPorFilial>();
            // Bank contract filters cover branch, webhook enablement, online payment API, bank
            // codes, description, status and automatic remittance processing. Like every line
            // here, they are registered scoped.
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorHabilitarWebHook, FiltraContratoBancarioDePagamentoPorHabilitarWebHook>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorPagamentoOnlineApi, FiltraContratoBancarioDePagamentoPorPagamentoOnlineApi>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorCodigosBancos, FiltraContratoBancarioDePagamentoPorCodigosBancos>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorDescricao, FiltraContratoBancarioDePagamentoPorDescricao>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorStatus, FiltraContratoBancarioDePagamentoPorStatus>();
            // This is the last contract filter. After it comes the DDA filter for the automatic
            // linking service, added alone outside the earlier DDA group but with the same scoped
            // lifetime.
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico, FiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico>();

            /// DDA
            serviceCollection.AddScoped<IFiltroDdaPorServicoVinculoAutomatico, FiltroDdaPorServicoVinculoAutomatico>();     

            #endregion

            #endregion
        }
    }
}
