/*
 * Defines the store for a payment contract's forms of payment: read all, by code or by contract,
 * with single insert and update and removal by code.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface ITodasAsFormasDePagamentoDoContratoDePagamento
    {
        IEnumerable<FormaDePagamentoDoContratoDePagamento> ObterTodos();
        FormaDePagamentoDoContratoDePagamento ObterPor(int codigo); 
        IEnumerable<FormaDePagamentoDoContratoDePagamento> ObterPorContrato(int codigoDoContrato);
        void Incluir(FormaDePagamentoDoContratoDePagamento formaDePagamento); 
        void Atualizar(FormaDePagamentoDoContratoDePagamento formaDePagamento); 
        void Remover(int codigo);
    }
}
