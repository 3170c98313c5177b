/*
 * Declares storage for the individual payments inside payment orders. Payments are read by one
 * order code, by many order codes or by transfer numbers, and removed by payment ids. Bank slips,
 * inter-account transfers and customer transfers are inserted together under one order code in a
 * single call.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;

#nullable enable
namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
public interface ITodasOsPagamentosDaOrdemDePagamento
{
    List<PagamentoDaOrdemDePagamento> ObterPor(int codigoDaOrdemDePagamento);

    List<PagamentoDaOrdemDePagamento> ObterPor(List<int> codigosDaOrdensDePagamentos);

    List<PagamentoDaOrdemDePagamento> ObterPorNumerosDeTransferencia(List<string> numerosDasTransferencias);

    void Remover(List<int> pagamentosIds);

    void Incluir(int codigoDaOrdem, List<Boleto> listaDePrevisoes, List<TransferenciaEntreConta> transferenciaEntreContas, List<TransferenciaParaCliente> transferenciaParaClientes);
}
