/*
 * Declares storage for payment entries. They are read all at once, by installment code, by code,
 * or by payment number together with return code. Inserts take a single entry despite the
 * list-style name, and updates work singly or on a list. Removal works by code or for an array of
 * return codes.
 */
using MeldeVel.Dominio.Parceiros;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

public interface ITodosOsLancamentoPagamento
{
    List<LancamentoPagamento> ObterTodos();

    List<LancamentoPagamento> ObterTodosPorCodigoParcela(int codigoParcela);

    LancamentoPagamento ObterPeloCodigo(int codigo);

    void IncluirListaDeLancamento(LancamentoPagamento lancamentoPagamento);

    void Remover(int codigo);

    void RemoverTodos(int[] codigoRetornoDePagamento);

    void Atualizar(LancamentoPagamento lancamentoPagamento);

    void AtualizarLista(List<LancamentoPagamento> listaDeLancamentoPagamento);

    List<LancamentoPagamento> ObterTodosNumeroPagamentoECodigoRetorno(int numeroPagamento, int codigoDoRetorno);
}
