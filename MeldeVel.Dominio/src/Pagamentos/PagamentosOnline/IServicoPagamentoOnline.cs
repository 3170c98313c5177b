/*
 * Declares online payment operations over lists of selected payments. Send, query, simulated
 * query, release and cancel each return a list of PagamentoExcessao and accept an optional
 * progress callback taking two ints and a string. VisualizarJson instead returns a string and
 * takes no callback. Contract-level operations test communication, register credentials and query
 * a webhook.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline;
public interface IServicoPagamentoOnline
{
    List<PagamentoExcessao> EnviarPagamento(List<PagamentoSelecao> pagamentos, bool ehOrdemDePagmento = false, Action<int, int, string>? barraProgresso = null);

    List<PagamentoExcessao> ConsultarPagamento(List<PagamentoSelecao> pagamentos, Action<int, int, string>? barraProgresso = null);

    /// <summary>
    /// Same parameters as ConsultarPagamento plus a list of simulated return strings.
    /// </summary>
    List<PagamentoExcessao> ConsultarPagamentoComRetornoSimulado(List<PagamentoSelecao> pagamentos, List<string> retornosSimulados, Action<int, int, string>? barraProgresso = null);

    string VisualizarJson(List<PagamentoSelecao> pagamentos);

    List<PagamentoExcessao> LiberarPagamento(List<PagamentoSelecao> pagamentos, Action<int, int, string>? barraProgresso = null);

    List<PagamentoExcessao> CancelarPagamento(List<PagamentoSelecao> pagamentos, bool ehOrdemDePagmento = false, Action<int, int, string>? barraProgresso = null);

    string TestarComunicacaoPagamentoOnlineApi(ContratoBancarioDePagamento contratoBancario);

    /// <summary>
    /// Returns nothing; the optional callback takes a message and an optional object and defaults
    /// to null.
    /// </summary>
    void ConsultarWebHook(ContratoBancarioDePagamento contratoBancario, Action<string, object?>? logDeErroServico = null);

    string CredenciamentoPagamentoOnlineApi(ContratoBancarioDePagamento contratoBancario);
}
