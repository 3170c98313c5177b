/*
 * Maps each payment-module filter interface from the domain layer to its Linq2Db implementation in
 * the infrastructure layer, registering every pair with scoped lifetime in the collection passed
 * in. The single method makes only AddScoped calls, grouped by what the filters apply to:
 * installments, boletos, DDA, bank payment forms with payment means, payment orders and their
 * returns, transfers between accounts and to clients, client installments, administered payments
 * and payment bank contracts. Nothing is resolved here; the collection only records the pairs, and
 * instances are built later when a consumer asking for one of these interfaces is resolved inside
 * a scope. Because the method is private in a static partial class, only other parts of
 * InjecaoDependenciasParaInfraBanco can invoke it.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Inicializacao
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Adds registrations to the given collection and returns nothing; the only side effect is
        /// the appended service descriptors. Calling it twice appends every pair a second time, and
        /// a second registration of an interface wins when a single instance is requested, while
        /// IEnumerable consumers get both. Every registration is scoped, so each implementation is
        /// built at most once per scope and shared by all consumers resolved in that scope. Any
        /// state a filter holds therefore lives as long as that scope. A singleton that takes one
        /// of these filters in its constructor would keep a scoped instance past its scope.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloDoPagamento(IServiceCollection serviceCollection)
        {
            // Generic installment filters. Their implementations are written unqualified, so the
            // compiler finds them through the using directives above. If two imported namespaces
            // ever define a type with the same name, this line stops compiling with an ambiguity
            // error until the type is fully qualified.
            serviceCollection.AddScoped<IFiltroPorChave, FiltroPorChave>();
            serviceCollection.AddScoped<IFiltroPorChaveDeNfe, FiltroPorChaveDeNfe>();
            serviceCollection.AddScoped<IFiltroPorFilial, FiltroPorFilial>();
            serviceCollection.AddScoped<IFiltroPorFornecedor, FiltroPorFornecedor>();
            serviceCollection.AddScoped<IFiltroPorLancamento, FiltroPorLancamento>();
            serviceCollection.AddScoped<IFiltroPorNumeroDaNota, FiltroPorNumeroDaNota>();
            serviceCollection.AddScoped<IFiltroPorPagamento, FiltroPorPagamento>();
            serviceCollection.AddScoped<IFiltroPorPagamentoVinculado, FiltroPorPagamentoVinculado>();
            // The interface and implementation names match one to one in this group, so a consumer
            // that asks for IFiltroPorStatusDaParcela receives exactly the
            // FiltroPorStatusDaParcela type. Removing a line here compiles fine, but resolving any
            // consumer that needs that interface then throws when the consumer is created.
            serviceCollection.AddScoped<IFiltroPorStatusDaParcela, FiltroPorStatusDaParcela>();
            serviceCollection.AddScoped<IFiltroPorVencimento, FiltroPorVencimento>();
            serviceCollection.AddScoped<IFiltroPorNumeroDoDocumento, FiltroPorNumeroDoDocumento>();
            serviceCollection.AddScoped<IFiltroPorProjeto, FiltroPorProjeto>();
            serviceCollection.AddScoped<IFiltroPorFormaPagamento, FiltroPorFormaPagamento>();
            serviceCollection.AddScoped<IFiltroPorNumRefFornecedor, FiltroPorNumRefFornecedor>();
            serviceCollection.AddScoped<IFiltroPorBloqueioDePagamento, FiltroPorBloqueioDePagamento>();
            serviceCollection.AddScoped<IFiltroPorGrupoParceiro, FiltroPorGrupoParceiro>();

            // Boleto filters, resolved through the Boletos namespaces imported above. The group
            // parallels the administered-payment filters registered further down, with one
            // interface per criterion such as contract, supplier, status, due date, branch or
            // online payment protocol.
            serviceCollection.AddScoped<IFiltroBoletoPorContrato, FiltroBoletoPorContrato>();
            serviceCollection.AddScoped<IFiltroBoletoPorFornecedor, FiltroBoletoPorFornecedor>();
            serviceCollection.AddScoped<IFiltroBoletoPorNumero, FiltroBoletoPorNumero>();
            serviceCollection.AddScoped<IFiltroBoletoPorSituacao, FiltroBoletoPorSituacao>();
            serviceCollection.AddScoped<IFiltroBoletoPorStatus, FiltroBoletoPorStatus>();
            // The interface name says TipoPagamento while the implementation says TipoDePagamento.
            // The pair is bound only by this line, so renaming either type means editing this line
            // as well, and matching by name alone would miss it.
            serviceCollection.AddScoped<IFiltroBoletoPorTipoPagamento, FiltroBoletoPorTipoDePagamento>();
            serviceCollection.AddScoped<IFiltroBoletoPorFormaDePagamentoBanco, FiltroBoletoPorFormaDePagamentoBanco>();
            serviceCollection.AddScoped<IFiltroBoletoPorVencimento, FiltroBoletoPorVencimento>();
            serviceCollection.AddScoped<IFiltroBoletoPorCodigoDeBarras, FiltroBoletoPorCodigoDeBarras>();
            serviceCollection.AddScoped<IFiltroBoletoPorIds, FiltroBoletoPorIds>();
            serviceCollection.AddScoped<IFiltroBoletoPorGeradoPeloAddOn, FiltroBoletoPorGeradoPeloAddOn>();
            serviceCollection.AddScoped<IFiltroBoletoPorFilial, FiltroBoletoPorFilial>();
            serviceCollection.AddScoped<IFiltroBoletoPorMeiosDePagamento, FiltroBoletoPorMeiosDePagamento>();
            serviceCollection.AddScoped<IFiltroBoletoPorProjeto, FiltroBoletoPorProjeto>();
            serviceCollection.AddScoped<IFiltroBoletoPorProtocoloPagamentoOnline, FiltroBoletoPorProtocoloPagamentoOnline>();
            serviceCollection.AddScoped<IFiltroBoletoPorGrupoParceiro, FiltroBoletoPorGrupoParceiro>();

            // DDA filters. One more DDA filter, for the automatic-linking service, is registered
            // at the end of the method. Registration order only matters between entries for the
            // same interface, so its position there changes nothing.
            serviceCollection.AddScoped<IFiltroDdaPorContrato, FiltroDdaPorContrato>();
            serviceCollection.AddScoped<IFiltroDdaPorFornecedor, FiltroDdaPorFornecedor>();
            serviceCollection.AddScoped<IFiltroDdaPorStatus, FiltroDdaPorStatus>();
            serviceCollection.AddScoped<IFiltroDdaPorVencimento, FiltroDdaPorVencimento>();
            serviceCollection.AddScoped<IFiltroDdaPorFilial, FiltroDdaPorFilial>();

            // Filters for bank payment forms combined with payment means, one for each criterion:
            // payment means, boleto segment, transfer type and payment form. The long interface
            // and implementation names differ only by the leading I, which keeps the pairing easy
            // to check line by line.
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento, FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>();
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto, FiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>();
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia, FiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia>();
            serviceCollection.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento, FiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento>();

            // Payment-order implementations are fully qualified because their namespace
            // (OrdensDePagamento, plural) has no using directive here. The domain interfaces come
            // from the imported OrdemDePagamento namespace, singular. Full qualification also
            // rules out picking up a same-named type from another namespace.
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorContrato>();
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorStatus>();
            serviceCollection.AddScoped<IFiltraOrdemDePagamentoPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorData>();
            // This interface and its implementation use the plural OrdemDePagamentos in their
            // names, unlike the three entries before it. Any rename has to keep both sides of this
            // pair in step.
            serviceCollection.AddScoped<IFiltraOrdemDePagamentosPorCodigos, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentosPorCodigos>();

            // Payment-order return filters by contract, status and date. The implementations are
            // fully qualified, so the RetornoDePagamento domain namespace imported above supplies
            // only the interfaces.
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros.FiltraRetornoDeOrdemDePagamentoPorContrato>();
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros.FiltraRetornoDeOrdemDePagamentoPorStatus>();
            serviceCollection.AddScoped<IFiltraRetornoDeOrdemDePagamentoPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros.FiltraRetornoDeOrdemDePagamentoPorData>();

            // Filters for transfers between accounts. The Linq2Db namespace is the plural
            // TransferenciasEntreContas, while the imported domain namespace is the singular
            // TransferenciasEntreConta. That mismatch is why each implementation here is spelled
            // out in full.
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorIds>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorContrato>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorLancamento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorLancamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorVencimento>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorStatus>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorSituacao, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorSituacao>();
            serviceCollection.AddScoped<IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros.FiltraTransferenciaEntreContaPorProtocoloPagamentoOnline>();

            // Filters for transfers to clients, qualified in full for the same reason. This group
            // is the only one with both a due-date filter and separate entry-date and payment-date
            // filters.
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorIds>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorContrato>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorSituacao, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorSituacao>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorStatus>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorVencimento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorDataDeLancamento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorDataDeLancamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorCodigoCliente, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorCodigoCliente>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorDataPagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorDataPagamento>();
            serviceCollection.AddScoped<IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros.FiltraTransferenciaParaClientePorProtocoloPagamentoOnline>();

            // Client-installment filters, resolved through the imported ParcelaClientes
            // namespaces. Two criteria exist in both singular and plural form, NumeroDoDocumento
            // and NumeroDoDocumentos, registered as distinct interfaces. A consumer gets whichever
            // one its constructor names.
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataLancamento, FiltroParcelasClientePorDataLancamento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataDocumento, FiltroParcelasClientePorDataDocumento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorDataVencimento, FiltroParcelasClientePorDataVencimento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorNumeroDoDocumento, FiltroParcelasClientePorNumeroDoDocumento>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorFilial, FiltroParcelasClientePorFilial>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorCodigoCliente, FiltroParcelasClientePorCodigoCliente>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorTipoDeDocumento, FiltroParcelasClientePorTipoDeDocumento>();
            // The name points to a positive-balance criterion, but what counts as positive is
            // decided inside the implementation. Nothing on this line checks or enforces it.
            serviceCollection.AddScoped<IFiltroParcelasClientePorSaldoPositivo, FiltroParcelasClientePorSaldoPositivo>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorNumeroDoDocumentos, FiltroParcelasClientePorNumeroDoDocumentos>();
            serviceCollection.AddScoped<IFiltroParcelasClientePorBloqueioDePagamento, FiltroParcelasClientePorBloqueioDePagamento>();

            // Administered-payment filters, fully qualified into the Linq2Db
            // Administracoes.Filtros namespace, which has no using directive. The domain
            // interfaces come from the imported Administracoes.Filtros namespace.
            serviceCollection.AddScoped<IFiltroPagamentoPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorContrato>();
            serviceCollection.AddScoped<IFiltroPagamentoPorParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorParceiro>();
            serviceCollection.AddScoped<IFiltroPagamentoPorNumero, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorNumero>();
            serviceCollection.AddScoped<IFiltroPagamentoPorSituacao, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorSituacao>();
            serviceCollection.AddScoped<IFiltroPagamentoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorStatus>();
            // As with boletos, the interface says TipoPagamento and the implementation says
            // TipoDePagamento. The pairing exists only through this explicit mapping.
            serviceCollection.AddScoped<IFiltroPagamentoPorTipoPagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorTipoDePagamento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorFormaDePagamentoBanco, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorFormaDePagamentoBanco>();
            serviceCollection.AddScoped<IFiltroPagamentoPorVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorVencimento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorCodigoDeBarras, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorCodigoDeBarras>();
            serviceCollection.AddScoped<IFiltroPagamentoPorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorIds>();
            serviceCollection.AddScoped<IFiltroPagamentoPorGeradoPeloAddOn, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorGeradoPeloAddOn>();
            serviceCollection.AddScoped<IFiltroPagamentoPorFilial, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorFilial>();
            serviceCollection.AddScoped<IFiltroPagamentoPorMeiosDePagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorMeiosDePagamento>();
            serviceCollection.AddScoped<IFiltroPagamentoPorProjeto, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorProjeto>();
            serviceCollection.AddScoped<IFiltroPagamentoPorProtocoloPagamentoOnline, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorProtocoloPagamentoOnline>();
            serviceCollection.AddScoped<IFiltroPagamentoPorGrupoParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros.FiltroPagamentoPorGrupoParceiro>();

            // Filters for payment bank contracts: branch, webhook enabling, online payment API,
            // bank codes and description. They are fully qualified into the Linq2Db
            // Contratos.Filtros namespace.
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorFilial, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros.FiltraContratoBancarioDePagamentoPorFilial>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorHabilitarWebHook, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros.FiltraContratoBancarioDePagamentoPorHabilitarWebHook>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorPagamentoOnlineApi, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros.FiltraContratoBancarioDePagamentoPorPagamentoOnlineApi>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorCodigosBancos, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros.FiltraContratoBancarioDePagamentoPorCodigosBancos>();
            serviceCollection.AddScoped<IFiltraContratoBancarioDePagamentoPorDescricao, MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros.FiltraContratoBancarioDePagamentoPorDescricao>();

            // Comes from the imported Linq2Db DDAs.Filtros namespace like the other DDA filters.
            // It is scoped like every entry above, so it shares a scope's lifetime with the rest.
            serviceCollection.AddScoped<IFiltroDdaPorServicoVinculoAutomatico, FiltroDdaPorServicoVinculoAutomatico>();
        }
    }
}
