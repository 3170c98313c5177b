/*
 * Declares the service surface for payment orders. It creates an order for a contract and adds or
 * removes bank-slip, inter-account and customer-transfer payments. It queries orders and their
 * payments by filters, and takes orders through processing into remittance files, online
 * submission, cancellation and value updates. Partner address and fiscal-data checks are exposed
 * as separate calls that report partners with problems. An automatic-processing entry point takes
 * a list of contracts and an optional logging callback.
 */
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using System;
using System.Collections.Generic;
using B1SLayer;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;

#nullable enable
namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
public interface IServicoDeOrdemDePagamento
{
    /// <summary>
    /// Settable flag on the service instance: a value set here stays on that instance and is seen
    /// by every later call to it.
    /// </summary>
    bool ChamadoPeloServico
    {
        get;
        set;
    }

    /// <summary>
    /// Takes the three payment kinds in separate lists plus a target order. idsOrdensGeradas is
    /// passed by ref, so the call can replace the caller's string. The order type defaults to
    /// InclusaoDePagamento when omitted.
    /// </summary>
    string GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada(bool somenteItens, List<Boleto> boletos, List<TransferenciaEntreConta> transferenciasEntreContas, List<TransferenciaParaCliente> transferenciasParaClientes, OrdemDePagamento ordemDePagamento, ref string idsOrdensGeradas, TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento);

    List<Parceiro> IncluirPagamento(OrdemDePagamento ordemDePagamento, List<Boleto> previsaoDePagamentos, List<TransferenciaEntreConta> transferenciasEntreContas, List<TransferenciaParaCliente> transferenciasParaClientes);

    /// <summary>
    /// The order type defaults to InclusaoDePagamento when the caller omits it.
    /// </summary>
    OrdemDePagamento NovaOrdem(ContratoBancarioDePagamento contratoCorrente, TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento);

    List<Parceiro> ObtenhaListaDeParceirosComEnderecosInvalidos(List<Boleto> previsaoDePagamentos);

    /// <summary>
    /// Accepts an array of filters; preencherPagamentos defaults to false, so filling in payments
    /// has to be requested explicitly.
    /// </summary>
    List<OrdemDePagamento> ObterPor(IFiltraOrdemDePagamento[] filtros, bool preencherPagamentos = false);

    int ObterSequenciaDiariaDoArquivoDeRemessa(ContratoBancarioDePagamento contrato);

    /// <summary>
    /// caminhoDoArquivo is optional and nullable, defaulting to null.
    /// </summary>
    List<string> Processar(List<OrdemDePagamento> ordensDePagamento, string? caminhoDoArquivo = null);

    List<PagamentoExcessao> ProcessarOnline(List<OrdemDePagamento> ordensDePagamento);

    void Remover(List<OrdemDePagamento> ordensAbertasSelecionadas);

    void RemoverPagamentos(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos);

    /// <summary>
    /// Overload of RemoverPagamentos that also receives the order the payments belong to.
    /// </summary>
    void RemoverPagamentos(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos, OrdemDePagamento ordemDePagamento);

    /// <summary>
    /// The entries of the returned list may be null; caminhoDoArquivo defaults to null.
    /// </summary>
    List<string?> SalveUltimoArquivoGeradoEm(List<OrdemDePagamento> ordensDePagamento, string? caminhoDoArquivo = null);

    List<OrdemDePagamento> TodasAsOrdens(int codigoDoContrato);

    List<OrdemDePagamento> TodasAsOrdens(int codigoDoContrato, StatusDaOrdemDePagamentoEnum statusDaOrdemDePagamentoEnum);

    /// <summary>
    /// Returns a nullable list plus two out values: the partners with address or fiscal-data
    /// problems and an optional message. Any implementation must assign both before returning.
    /// </summary>
    List<Boleto>? ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(List<Boleto> boletosSelecionados, out List<Parceiro> listaDeParceirosComProblemasDeEderecoEDadosFiscais, out string? mensagem);

    void Cancelar(List<OrdemDePagamento> ordensDePagamento);

    void PreencherEnderecoEDadosFiscaisBoletos(List<Boleto> boletos);

    void AtualizarValorDasOrdens(List<OrdemDePagamento> ordensDePagamento);

    void PreecherContaDestinoPagamentoOrdemPagamento(List<PagamentoDaOrdemDePagamento> previoesDaOrdem);

    /// <summary>
    /// Overload of ObterPor that takes a single FiltroOrdemDePagamento object instead of an array
    /// of IFiltraOrdemDePagamento.
    /// </summary>
    List<OrdemDePagamento> ObterPor(FiltroOrdemDePagamento filtros);

    /// <summary>
    /// preencherCombo defaults to false.
    /// </summary>
    List<PagamentoDaOrdemDePagamento> ObterPagamentosPor(List<int> codigosDasOrdens, bool preencherCombo = false);

    /// <summary>
    /// logServico is a nullable callback taking a message string and an optional object.
    /// </summary>
    void ProcessamentoAutomatico(List<ContratoBancarioDePagamento> contratoBancarioDePagamentos, Action<string, object?>? logServico);

    List<Filial> ValidarDadosDoSacado(List<OrdemDePagamento> ordensDePagamento);
}
