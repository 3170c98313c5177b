/*
 * Repository for payment installments: lookup by an int payment code, plus batch insert, remove
 * and update.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsPagamentoParcela
    {
        List<PagamentoParcela> ObterPor(int pagamentoCodigo);
        void Incluir(List<PagamentoParcela> pagamentoParcelas);
        void Remover(List<PagamentoParcela> pagamentoParcelas);
        void Atualizar(List<PagamentoParcela> pagamentoParcelas);
    }
}
