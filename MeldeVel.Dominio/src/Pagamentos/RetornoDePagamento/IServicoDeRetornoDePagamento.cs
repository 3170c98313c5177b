/*
 * Declares the service for payment return records. It opens a return file for a contract,
 * validates, processes, cancels and removes records, and marks them as failed in validation or in
 * processing. It queries records by filters, and reads a record's occurrences and its payment
 * entries. An automatic entry point takes an optional contract, log callback and line limit.
 * ChamadoPeloServico is a settable flag on the instance.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

public interface IServicoDeRetornoDePagamento
{

    bool ChamadoPeloServico
    {
        get;
        set;
    }

    void Aberto(ContratoBancarioDePagamento contrato, string fileName);

    void Cancelar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento);

    List<RetornoDeOrdemDePagamento> ObterPor(params IFiltraRetornoDeOrdemDePagamento[] filtros);

    void Remover(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento);

    /// <summary>
    /// logDeErro is an optional callback taking a message and an optional object; it defaults to
    /// null.
    /// </summary>
    void Validar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento, Action<string, object?>? logDeErro = null);

    void Processar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento, Action<string, object?>? logDeErro = null);
    /// <summary>
    /// All three parameters are optional: the contract and the log callback default to null, and
    /// limiteDeLinhas defaults to 0.
    /// </summary>
    void ProcessarRetornoAutomatico(ContratoBancarioDePagamento? contratoBancario = null, Action<string, object?>? logDeErro = null, int limiteDeLinhas = 0);

    void AtualizarStatusRetornoComoErroNoProcessamento(List<RetornoDeOrdemDePagamento> retornos);

    void AtualizarStatusRetornoComoErroNaValidacao(List<RetornoDeOrdemDePagamento> retornos);

    List<RetornoDeOrdemDePagamento> ObterPor(FiltroRetornoDePagamento filtrosRetornoDePagamento);

    /// <summary>
    /// preencherCombo defaults to false.
    /// </summary>
    List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterOcorrenciaDoRetornoDePagamento(int codigoDoRetorno, bool preencherCombo = false);

    /// <summary>
    /// Looks up by bank slip number and return code together; preencherCombo defaults to false.
    /// </summary>
    List<LancamentoPagamento> ObterLancamentoPagamento(int numeroDoBoleto, int codigoDoRetorno, bool preencherCombo = false);
}
