/*
 * Declares the payment service, from installments to generated, processed or cancelled payments.
 * Preview builders turn installments plus a type-specific parameter object into Boleto lists, and
 * the Gera...EmLote methods take those lists and return installments. PagamentoSelecao is a shared
 * shape: overloads build it from boletos, transfers between accounts or transfers to clients, and
 * converters go back.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface IServicoDePagamento
    {
        bool ChamadoPeloServico { get; set; }
        /// <summary>
        /// The progress callback takes a ProgressoServicoPagamento and defaults to null, so callers
        /// may omit it.
        /// </summary>
        void Cancelar(List<Boleto> listaDePagamento, Action<ProgressoServicoPagamento> acaoProgresso = null);
        /// <summary>
        /// Both overloads return void, so a conversion can only show up in the passed preview, in
        /// the payment method, or in other state.
        /// </summary>
        void ConverteParaTipoDePagamento(Boleto previsao, MeioDePagamentoBoleto meioPgtoBoleto);
        void ConverteParaTipoDePagamento(Boleto previsao, MeioDePagamentoTransferencia meioPgtoTransf);
        /// <summary>
        /// Batch generators take previews and return installments; their optional progress callback
        /// gets a plain int rather than Cancelar's progress object.
        /// </summary>
        List<Pagamentos.Parcelas.Parcela> GeraBoletoEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null);
        List<Pagamentos.Parcelas.Parcela> GeraPixQrCodeEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null);
        List<Pagamentos.Parcelas.Parcela> GeraTransferenciaEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null);
        List<Pagamentos.Parcelas.Parcela> GeraTributosSemCodigoDeBarrasEmEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null);
        int Incluir(Boleto previsaoPagamento);
        /// <summary>
        /// Overloaded by list type: boletos, transfers between accounts and transfers to clients
        /// each get their own occurrence recording.
        /// </summary>
        void IncluirOcorreciaNoPagamento(List<Boleto> listaDeBoleto);
        void IncluirOcorreciaNoPagamento(List<TransferenciaEntreConta> transferenciaEntreContas);
        void IncluirOcorreciaNoPagamento(List<TransferenciaParaCliente> transferenciaParaClientes);
        /// <summary>
        /// Each preview builder pairs installments with its own parameter type, and its Boleto
        /// result fits the input of the matching Gera...EmLote method.
        /// </summary>
        List<Boleto> ObterListaDePrevisaoPorTransferenciaEmLote(List<Parcelas.Parcela> parcelas, ParametroDaTransferenciaEmLote parametroDaTransferenciaEmLote);
        List<Boleto> ObterListaDePrevisaoPorPixQrCodeEmLote(List<Parcelas.Parcela> parcelas, PixQrCodes.ParametroParaPixQrCodeEmLote parametroParaPixQrCodeEmLote);
        List<Boleto> ObterListaDePrevisaoPorTributosSemCodigoDeBarrasEmLote(List<Parcelas.Parcela> parcelas, Administracoes.TributosSemCodigoDeBarras.ParametroDaTributoSemCodigoDeBarraEmLote parametroParaTributoSemCodigoDeBarraEmLote);
        /// <summary>
        /// Moving payments to another contract returns LogErroProcessoPagamento entries instead of
        /// void, and takes the same optional progress callback as Cancelar.
        /// </summary>
        List<LogErroProcessoPagamento> TransferirPagamentoDeContrato(List<Boleto> listaDeBoleto, ContratoBancarioDePagamento novoContrato, Action<ProgressoServicoPagamento> acaoProgresso = null);
        /// <summary>
        /// These validators return void, so a rejection has to surface as an exception or as a
        /// change in state.
        /// </summary>
        void ValidarValorDasParcelasDoBoleto(List<Parcelas.Parcela> parcelas,  MeioDePagamentoBoleto meioPgtoBoleto);
        void ValidarValorDasParcelasDoPixQrCode(List<Parcelas.Parcela> parcelas, PixQrCodes.MeioDePagamentoPixQrCode meioPgtoPixQrCode);
        /// <summary>
        /// Takes the general IMeioDePagamento plus a Parametro, so it accepts any payment method,
        /// not just boleto or PIX QR code.
        /// </summary>
        void ValidaCreditoFornecedorNoMeioDePagamento(List<Parcelas.Parcela> parcelas, IMeioDePagamento meioDePagamento, Parametro parametro);
        /// <summary>
        /// Three filters, one per kind of payment, produce a single PagamentoSelecao list; the
        /// overload below takes one combined selection filter instead.
        /// </summary>
        List<PagamentoSelecao> ObterPagamentosParaOrdemDePagamento(FiltroBoletoPagamento filtrosParaBoletos, TransferenciasEntreConta.Filtros.FiltroTransferenciaEntreConta filtrosTransferenciaEntreContas, TransferenciasParaCliente.Filtros.FiltroTransferenciaParaCliente filtrosTransferenciaParaClientes);
        List<PagamentoSelecao> ObterPagamentosParaOrdemDePagamentoPor(Administracoes.Filtros.FiltroPagamentoSelecao filtroPagamentoSelecao);
        /// <summary>
        /// These converters reverse the selection shape, turning PagamentoSelecao back into
        /// transfers between accounts, transfers to clients or boletos.
        /// </summary>
        List<TransferenciaEntreConta> ConvertPagamentoSelecaoEmTransferenciaEntreContas(List<PagamentoSelecao> pagamentoSelecoes);
        List<TransferenciaParaCliente> ConvertPagamentoSelecaoEmTransferenciaParaClientes(List<PagamentoSelecao> pagamentoSelecoes);
        List<Boleto> ConvertPagamentoSelecaoEmBoleto(List<PagamentoSelecao> pagamentoSelecoes);
        void AlterarSituacaoPrevisaoPagamento(List<Boleto> listaDeBoletos, BoletoSituacao boletoSituacao);
        List<Boleto> ObterListaDePrevisaoPorBoletoEmLote(List<Parcelas.Parcela> parcelas, ParametroParaBoletoEmLote parametroParaBoletoEmLote);
        List<Boleto> ObterListaDePrevisaoPorOrdemDePagamentoADisposicaoEmLote(List<Parcelas.Parcela> parcelas, ParametroDaOrdemDePagamentoADisposicao parametroDaOrdemDePagamentoADisposicao);
        List<Pagamentos.Parcelas.Parcela> GeraOrdemDePagamentoADisposicaoEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null);
        List<KeyValuePair<int, string>> ObterTodasAsInscricaoContribuinte();
        /// <summary>
        /// Counterparts of the converters above: each concrete list becomes a PagamentoSelecao list
        /// for online processing.
        /// </summary>
        List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<Boleto> boletos);
        List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<TransferenciaEntreConta> tranferenciaEntreContas);
        List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<TransferenciaParaCliente> transferenciaCliente);
        void AtualizaTransferenciasComDadosDasContasDeOrigemEDestino(List<TransferenciaEntreConta> transferenciasEntreContas);
        void AtualizaDadosTransferenciasParaCliente(List<TransferenciaParaCliente> transfereneciaParaClientes);
        /// <summary>
        /// By default codigoRetorno is null and ehAntecipacao is false. dataRealVencimento defaults
        /// to new DateTime(), which equals DateTime.MinValue, because an optional struct parameter
        /// cannot default to a non-constant date. An omitted value therefore looks like MinValue.
        /// </summary>
        void ProcessarBoletoPagamento(ContratoBancarioDePagamento contrato, Boleto boleto, DateTime dataProcessamento, StatusDasTransacaosDeBaixa statusOrigem, StatusDasTransacaosDeBaixa statusDestino, Sbo.PeriodosContabeis.RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, string codigoRetorno = null, bool ehAntecipacao = false, DateTime dataRealVencimento = new DateTime());
        bool EhParaExibirPagamentoOnline();
        /// <summary>
        /// For manual payments, settlement returns installments and cheque generation returns
        /// cheques; the Preencher methods return void, so they act on the PagamentoManual passed
        /// in.
        /// </summary>
        List<Parcelas.Parcela> BaixarPorPagamentoManual(PagamentoManual pagamentoManual);
        List<PagamentoManualCheque> GerarPagamentosChequeDe(PagamentoManual pagamentoManual);
        void PreencherDadosDaEmpresaNoPagamentoManual(PagamentoManual pagamentoManual);
        void PreencherMoedaEPtaxSugeridasNoPagamentoManual(PagamentoManual pagamentoManual);
        decimal ObterPtaxSugerida(PagamentoManual pagamentoManual);
        void ValidarEPreencherLogParaContratoPadraoFilial(bool pagarNoContratoPadraoDaFilial, Boleto previsao);
        void ValidarEPreencherLogParaTributoSemCodigoDeBarras(Boleto previsao);
        /// <summary>
        /// Keys are strings and values are typed as object, so callers must cast each value.
        /// </summary>
        Dictionary<string, object> ObterCamposDaParcelaEValor(Parcelas.Parcela parcela);
        List<Boleto> ObterPor(FiltroBoletoPagamento filtro);
        List<Boleto> ObterPor(List<long> idsBoletos, bool incluirParcelas = false);
        Boleto ObterPor(long chaveBoleto);
        void PreencherCombosPrevisoes(List<Boleto> boletos, bool preencherCombos);
        void ConverterValorParaMoedaCorrenteSeNecessario(List<Parcelas.Parcela> parcelas, Boleto previsao, MeioDePagamentoTransferencia meioPgtoTransf);
        void PreencherDadosBeneficiarioPagamento(Boleto previsao, Parceiro parceiro = null);
        void RemoverIndicesDePagamento();
        void ValidarParcelasRestringidasPorFilialSeNecessario(Boleto previsao);
        /// <summary>
        /// The callback's string and object parameters match the first two parameters of
        /// IServicoProcessamentoLogs.GravarLogCasoNecessario.
        /// </summary>
        void ProcessamentoAutomatico(Action<string, Object> logServico);
        /// <summary>
        /// Has the same parameters as ProcessarBoletoPagamento up to codigoRetorno, without
        /// ehAntecipacao or dataRealVencimento.
        /// </summary>
        void BaixarLancamentoContabilDeRiscoSacado(ContratoBancarioDePagamento contrato, Boleto boleto, DateTime dataProcessamento, StatusDasTransacaosDeBaixa statusOrigem, StatusDasTransacaosDeBaixa statusDestino, Sbo.PeriodosContabeis.RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, string codigoRetorno = null);
    }
}
